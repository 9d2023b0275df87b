/*
 * Applies a theme through the theme service when the parameter is a Themes.Theme value; any other
 * parameter, null included, is ignored.
 */
using WelneZa.Util;

namespace WelneZa.Commands.Settings
{
    public class SetThemeCommand : CommandBase
    {
        private readonly ThemeService _themeService;

        public SetThemeCommand(ThemeService themeService)
        {
            _themeService = themeService;
        }

        public override void Execute(object parameter)
        {
            if (parameter is Themes.Theme theme)
                _themeService.ApplyTheme(theme);
        }
    }
}
