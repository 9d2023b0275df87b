/*
 * Selects the section before the current one and asks for focus on the browser and its heading. It
 * is enabled only when the selected section has index 1 or higher, re-evaluated on changes to the
 * selected section, the selected article or the section list. PreviousArticleCommand also runs it,
 * through the view model, when stepping back past a section's first article.
 */
using WelneZa.ViewModels;
using System.ComponentModel;
using System.Linq;

namespace WelneZa.Commands
{
    public class PreviousSectionCommand : CommandBase
    {
        private readonly ArticleBrowserViewModel _articleBrowserViewModel;

        public PreviousSectionCommand(ArticleBrowserViewModel articleBrowserViewModel)
        {
            _articleBrowserViewModel = articleBrowserViewModel;

            _articleBrowserViewModel.PropertyChanged += OnArticlePropertyChanged;
        }

        public override bool CanExecute(object parameter)
        {
            var sections = _articleBrowserViewModel.Sections.ToList();
            var currentSectionIndex = sections.IndexOf(_articleBrowserViewModel.SelectedSection);

            // The command is disabled on the first section, and also at index -1, meaning no
            // selection or a section missing from the list.
            return currentSectionIndex > 0 && base.CanExecute(parameter);
        }

        public override void Execute(object parameter)
        {
            var sections = _articleBrowserViewModel.Sections.ToList();
            int currentSectionIndex = sections.IndexOf(_articleBrowserViewModel.SelectedSection);

            if (currentSectionIndex > 0)
            {
                _articleBrowserViewModel.SelectedSection = sections[currentSectionIndex - 1];
                _articleBrowserViewModel.WebBrowserIsFocused = true;
                _articleBrowserViewModel.WebBrowserHeadingIsFocused = true;
            }
        }

        private void OnArticlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.Equals(e.PropertyName, nameof(ArticleBrowserViewModel.SelectedSection)) ||
                string.Equals(e.PropertyName, nameof(ArticleBrowserViewModel.SelectedArticle)) ||
                string.Equals(e.PropertyName, nameof(ArticleBrowserViewModel.Sections)))
            {
                OnCanExecuteChanged();
            }
        }
    }
}
