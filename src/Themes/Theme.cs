namespace WelneZa.Themes
{
    public enum Theme
    {
        /// <summary>
        /// System follows the operating system setting rather than fixing a palette.
        /// </summary>
        System, // Automatically use the system theme
        Light,
        Dark,
        HighContrast
    }
}
