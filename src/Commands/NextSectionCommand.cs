/*
 * Selects the section after the current one and asks for focus on the browser and its heading. It
 * is enabled only while a section is selected and that section is not the last one. This is
 * re-evaluated when the selected section, the selected article or the section list changes.
 */
using WelneZa.ViewModels;
using System.ComponentModel;
using System.Linq;

namespace WelneZa.Commands
{
    public class NextSectionCommand : CommandBase
    {
        private readonly ArticleBrowserViewModel _articleBrowserViewModel;

        public NextSectionCommand(ArticleBrowserViewModel articleBrowserViewModel)
        {
            _articleBrowserViewModel = articleBrowserViewModel;

            _articleBrowserViewModel.PropertyChanged += OnArticlePropertyChanged;
        }

        public override bool CanExecute(object parameter)
        {
            var sections = _articleBrowserViewModel.Sections.ToList();
            var currentSectionIndex = sections.IndexOf(_articleBrowserViewModel.SelectedSection);

            // With 4 sections, indexes 0 to 2 enable the command. Index 3 (the last) and -1 (no
            // selection, or a section not in the list) disable it.
            return currentSectionIndex >= 0 && currentSectionIndex < sections.Count - 1 && base.CanExecute(parameter);
        }

        public override void Execute(object parameter)
        {
            var sections = _articleBrowserViewModel.Sections.ToList();
            int currentSectionIndex = sections.IndexOf(_articleBrowserViewModel.SelectedSection);

            // This check also applies when Execute is called directly. An index of -1 passes it
            // and selects the first section, since -1 + 1 = 0.
            if (currentSectionIndex + 1 < sections.Count)
            {
                _articleBrowserViewModel.SelectedSection = sections[currentSectionIndex + 1];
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
