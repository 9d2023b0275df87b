/*
 * Reapplies the article browser's current font by briefly setting it to another value and then
 * restoring the saved one.
 */
namespace WelneZa.Commands
{
    using ViewModels;

    public class LoadArticleFontCommand : CommandBase
    {
        private readonly ArticleBrowserViewModel _articleBrowserViewModel;

        public LoadArticleFontCommand(ArticleBrowserViewModel articleBrowserViewModel)
        {
            _articleBrowserViewModel = articleBrowserViewModel;
        }

        public override void Execute(object parameter)
        {
            var font = _articleBrowserViewModel.WebBrowserFont;
            // The interim value makes the second assignment a change; if the font is already
            // "Arial", both assignments set the same value.
            _articleBrowserViewModel.WebBrowserFont = "Arial";
            _articleBrowserViewModel.WebBrowserFont = font;
        }
    }
}
