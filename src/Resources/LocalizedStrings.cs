/*
 * Looks up the localized strings by key, for code that names the key as text; an unknown key gives
 * the key itself.
 */
namespace WelneZa.Resources
{
    public sealed class LocalizedStrings
    {
        public static LocalizedStrings Instance { get; } = new LocalizedStrings();

        private LocalizedStrings() { }

        public string this[string key] => Strings.ResourceManager.GetString(key, Strings.Culture) ?? key;
    }
}
