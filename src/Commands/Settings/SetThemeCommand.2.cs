using WelneZa.Stores;
using WelneZa.Themes;
using WelneZa.Util;

namespace WelneZa.Commands.Settings
{
    /// <summary>
    /// Applies the Theme passed as the parameter. Other parameter types are ignored.
    /// </summary>
    public class SetThemeCommand : CommandBase
    {
        private readonly ThemeService _themeService;

        public SetThemeCommand(ThemeService themeService)
        {
            _themeService = themeService;
        }

        public override void Execute(object parameter)
        {
            if (parameter is not Theme theme) 
                return;

            _themeService.ApplyTheme(theme);
        }
    }
}
