/*
 * Moves reading back one step. Normally it goes to the previous article in the section. From the
 * first article of a section it goes to the previous section by running the view model's
 * PreviousSectionCommand. It is enabled when either the article index or the section index is
 * above zero. This is re-evaluated on changes to the selected section, the selected article or the
 * article list.
 */
using WelneZa.ViewModels;
using System.ComponentModel;
using System.Linq;

namespace WelneZa.Commands
{
    public class PreviousArticleCommand : CommandBase
    {
        private readonly ArticleBrowserViewModel _articleBrowserViewModel;

        public PreviousArticleCommand(ArticleBrowserViewModel articleBrowserViewModel)
        {
            _articleBrowserViewModel = articleBrowserViewModel;

            _articleBrowserViewModel.PropertyChanged += OnArticlePropertyChanged;
        }

        public override bool CanExecute(object parameter)
        {
            var articles = _articleBrowserViewModel.Articles.ToList();
            var sections = _articleBrowserViewModel.Sections.ToList();
            var currentArticleIndex = articles.IndexOf(_articleBrowserViewModel.SelectedArticle);
            var currentSectionIndex = sections.IndexOf(_articleBrowserViewModel.SelectedSection);

            // For example, the command is enabled at the first article of section 2; Execute then
            // falls back to the section step.
            return (currentArticleIndex > 0 || currentSectionIndex > 0) && base.CanExecute(parameter);
        }

        public override void Execute(object parameter)
        {
            var articles = _articleBrowserViewModel.Articles.ToList();
            var sections = _articleBrowserViewModel.Sections.ToList();
            int currentArticleIndex = articles.IndexOf(_articleBrowserViewModel.SelectedArticle);
            int currentSectionIndex = sections.IndexOf(_articleBrowserViewModel.SelectedSection);

            // An article index of -1 (the selected article is not in the list, or the list is
            // empty) steps back a section, as at the first article.
            if (currentArticleIndex > 0)
            {
                _articleBrowserViewModel.SelectedArticle = articles[currentArticleIndex - 1];
                _articleBrowserViewModel.WebBrowserIsFocused = true;
                _articleBrowserViewModel.WebBrowserHeadingIsFocused = true;
            }
            else if (currentArticleIndex <= 0 && currentSectionIndex > 0)
            {
                // Delegating reuses PreviousSectionCommand's own index check and its focus
                // requests.
                _articleBrowserViewModel.PreviousSectionCommand.Execute(null);
            }
        }

        private void OnArticlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.Equals(e.PropertyName, nameof(ArticleBrowserViewModel.SelectedSection)) ||
                string.Equals(e.PropertyName, nameof(ArticleBrowserViewModel.SelectedArticle)) ||
                string.Equals(e.PropertyName, nameof(ArticleBrowserViewModel.Articles)))
            {
                OnCanExecuteChanged();
            }
        }
    }
}
