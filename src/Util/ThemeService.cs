using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Microsoft.Win32;
using WelneZa.Stores;
using WelneZa.Themes;

namespace WelneZa.Util
{
    /// <summary>
    /// Applies the colour theme: it stores the choice, which the menu and the article page follow,
    /// and swaps the program's brushes (Themes/Light, Dark or HighContrast.xaml). The System theme
    /// follows Windows, also when Windows changes it.
    /// </summary>
    public class ThemeService
    {
        private const string PersonalizeKey = @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Themes\Personalize";
        private readonly SettingsStore _settingsStore;

        /// <summary>
        /// Raised on the UI thread when Windows switches between light, dark and high contrast.
        /// </summary>
        public event Action SystemThemeChanged;

        public ThemeService(SettingsStore settingsStore)
        {
            _settingsStore = settingsStore;
            if (OperatingSystem.IsWindows()) ListenToSystem();
        }

        public void ApplyTheme(Theme theme)
        {
            _settingsStore.SelectedTheme = (int)theme;
            try
            {
                ApplyBrushes(theme);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Whether Windows shows apps dark; false when it can't be told.
        /// </summary>
        public static bool IsSystemDarkMode()
        {
            if (!OperatingSystem.IsWindows()) return false;
            try
            {
                return Registry.GetValue(PersonalizeKey, "AppsUseLightTheme", 1) is int light && light == 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ListenToSystem()
        {
            SystemEvents.UserPreferenceChanged += (sender, e) =>
            {
                if (e.Category is UserPreferenceCategory.General or UserPreferenceCategory.Color or UserPreferenceCategory.Accessibility)
                {
                    Application.Current?.Dispatcher.BeginInvoke(() =>
                    {
                        if (_settingsStore.SelectedTheme == (int)Theme.System) ApplyTheme(Theme.System);
                        SystemThemeChanged?.Invoke();
                    });
                }
            };
        }

        private static void ApplyBrushes(Theme theme)
        {
            if (Application.Current == null) return;
            if (theme == Theme.System)
            {
                theme = SystemParameters.HighContrast ? Theme.HighContrast : IsSystemDarkMode() ? Theme.Dark : Theme.Light;
            }

            var dictionaries = Application.Current.Resources.MergedDictionaries;
            foreach (ResourceDictionary old in dictionaries.Where(d => d.Source?.OriginalString.Contains("/Themes/") == true).ToList())
            {
                dictionaries.Remove(old);
            }
            dictionaries.Add(new ResourceDictionary { Source = new Uri($"pack://application:,,,/Themes/{theme}.xaml") });
        }
    }
}
