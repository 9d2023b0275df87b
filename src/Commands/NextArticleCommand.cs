/*
 * Moves reading forward one step. Normally it goes to the next article in the current section.
 * From the last article it goes to the next section instead, and speaks the new section's name
 * when announcements are on and nothing is being spoken. In both cases it asks for focus on the
 * browser and its heading. CanExecute is recomputed whenever the selected section, the selected
 * article or the article list changes.
 */
using WelneZa.Models;
using WelneZa.Resources;
using WelneZa.Stores;
using WelneZa.Util;
using WelneZa.ViewModels;
using System;
using System.ComponentModel;
using System.Linq;

namespace WelneZa.Commands
{
    public class NextArticleCommand : CommandBase
    {
        private readonly ArticleBrowserViewModel _articleBrowserViewModel;
        private readonly SettingsStore _settingsStore;

        public NextArticleCommand(ArticleBrowserViewModel articleBrowserViewModel, SettingsStore settingsStore)
        {
            _articleBrowserViewModel = articleBrowserViewModel;
            _settingsStore = settingsStore;

            _articleBrowserViewModel.PropertyChanged += OnArticlePropertyChanged;
        }

        public override bool CanExecute(object parameter)
        {
            // The lists are copied so IndexOf can be used on them; an item that is not in its list
            // gives -1.
            var articles = _articleBrowserViewModel.Articles.ToList();
            var sections = _articleBrowserViewModel.Sections.ToList();
            var currentArticleIndex = articles.IndexOf(_articleBrowserViewModel.SelectedArticle);
            var currentSectionIndex = sections.IndexOf(_articleBrowserViewModel.SelectedSection);

            // The command is disabled only at the last article of the last section. For example,
            // with 3 articles and 2 sections, indexes 2 and 1 disable it, while indexes 2 and 0
            // still allow the jump to section 1.
            return !(currentArticleIndex == articles.Count - 1 &&
                currentSectionIndex == sections.Count - 1) && base.CanExecute(parameter);
        }

        public override void Execute(object parameter)
        {
            var articles = _articleBrowserViewModel.Articles.ToList();
            var sections = _articleBrowserViewModel.Sections.ToList();
            int currentArticleIndex = articles.IndexOf(_articleBrowserViewModel.SelectedArticle);
            int currentSectionIndex = sections.IndexOf(_articleBrowserViewModel.SelectedSection);

            if (currentArticleIndex + 1 < articles.Count)
            {
                _articleBrowserViewModel.SelectedArticle = articles[currentArticleIndex + 1];
            }
            else if (currentArticleIndex + 1 >= articles.Count && currentSectionIndex + 1 < sections.Count)
            {
                // Only the section is changed here; this command does not set SelectedArticle.
                _articleBrowserViewModel.SelectedSection = sections[currentSectionIndex + 1];

                if (!_articleBrowserViewModel.SynthIsSpeaking && _settingsStore.SpeechAnnouncements)
                {
                    // The spoken text is the localized section label followed directly by the
                    // section name.
                    SpeechAnnouncer.Instance.AnnounceTextAccessible(new SpeechAnnouncement
                    {
                        Text = LocalizedStrings.Instance["LabelComboBoxSection"] + _articleBrowserViewModel.SelectedSection.SectionName,
                    });
                }
            }

            // Focus is requested even when neither branch above ran.
            _articleBrowserViewModel.WebBrowserIsFocused = true;
            _articleBrowserViewModel.WebBrowserHeadingIsFocused = true;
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
