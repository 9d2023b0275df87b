/*
 * Downloads the selected issue of a paper and makes it the current issue. The paper and issue come
 * from either the offer tab or the favourites tab, chosen by the selected tab index. The fetched
 * issue is stored in KioskStore and added to the kiosk view model, and then KioskStore is told the
 * download finished. A duplicate is announced by speech first. A confirmation sound plays at the
 * end whether the download worked or not.
 */
using WelneZa.Models;
using WelneZa.Resources;
using WelneZa.Services;
using WelneZa.Stores;
using WelneZa.Util;
using WelneZa.ViewModels;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;

namespace WelneZa.Commands
{
    public class GetIssueCommand : AsyncComandBase
    {
        private readonly KioskBrowserViewModel _kioskBrowserViewModel;
        private readonly KioskStore _kioskStore;
        private readonly SettingsStore _settingsStore;
        private readonly IApiService _apiService;
        /// <summary>
        /// Tab index 0 is the offer tab; every other index means the favourites tab.
        /// </summary>
        private const int OfferTabIndex = 0;

        public GetIssueCommand(
            KioskBrowserViewModel kioskBrowserViewModel,
            KioskStore kioskStore,
            SettingsStore settingsStore,
            IApiService apiService)
        {
            _kioskBrowserViewModel = kioskBrowserViewModel;
            _kioskStore = kioskStore;
            _settingsStore = settingsStore;
            _apiService = apiService;

            _kioskBrowserViewModel.PropertyChanged += OnKioskBrowserPropertyChanged;
        }

        public override bool CanExecute(object parameter)
        {
            bool isValidPaperIssue;

            // For example, SelectedTabIndex 0 checks SelectedPaperIssue, while 1 or 2 check
            // SelectedFavoritePaperIssue. The command is also disabled while IsLoading is true or
            // a run is in progress.
            if (_kioskBrowserViewModel.SelectedTabIndex == OfferTabIndex)
            {
                isValidPaperIssue = _kioskBrowserViewModel.SelectedPaperIssue != null;
            }
            else
            {
                isValidPaperIssue = _kioskBrowserViewModel.SelectedFavoritePaperIssue != null;
            }

            return isValidPaperIssue && !_kioskBrowserViewModel.IsLoading && base.CanExecute(parameter);
        }

        public override async Task ExecuteAsync(object parameter)
        {
            // The favourites values are read first and replaced when the offer tab is active,
            // which matches the choice made in CanExecute.
            PaperViewModel selectedPaper = _kioskBrowserViewModel.SelectedFavoritePaper;
            PaperIssue selectedIssue = _kioskBrowserViewModel.SelectedFavoritePaperIssue;

            if (_kioskBrowserViewModel.SelectedTabIndex == OfferTabIndex)
            {
                selectedPaper = _kioskBrowserViewModel.SelectedPaper;
                selectedIssue = _kioskBrowserViewModel.SelectedPaperIssue;
            }

            string code = selectedPaper.Code;
            string name = selectedPaper.Name;
            string lang = selectedPaper.Lang;
            DateTime date = selectedIssue.Date;
            string description = selectedIssue.Description;

            try
            {
                Issue issue = await _apiService.GetIssue(name, code, lang, date, description);

                // The lookup by paper code and date runs before AddIssue, so it only sees earlier
                // downloads. The issue is still added and made current afterwards.
                if (_kioskStore.GetIssue(issue.PaperCode, issue.Date) != null && _settingsStore.SpeechAnnouncements)
                {
                    SpeechAnnouncer.Instance.AnnounceTextAccessible(new SpeechAnnouncement
                    {
                        Text = LocalizedStrings.Instance["MessageIssueAlreadyExists"],
                    });
                }

                // CurrentIssue is set before AddIssue and before InvokeGetIssueExecuted, so code
                // reacting to that call can already read it.
                _kioskStore.CurrentIssue = issue;
                _kioskStore.AddIssue(issue);
                _kioskBrowserViewModel.AddIssue(issue);
                _kioskStore.InvokeGetIssueExecuted();
            }
            catch (Exception)
            {
                // Any failure in the request or in the steps after it ends here with one warning;
                // steps that already ran are not undone.
                MessageBox.Show(LocalizedStrings.Instance["ExceptionHttpGetIssue"], LocalizedStrings.Instance["MessageBoxTitleWarning"]);
            }

            try
            {
                // This call sits outside the first try, so the sound plays after a success and
                // after the warning alike. A failure while playing it is ignored.
                SoundEffectPlayer.Instance.PlaySound(Sound.Confirm);
            }
            catch (Exception) { }
        }

        private void OnKioskBrowserPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.Equals(e.PropertyName, nameof(KioskBrowserViewModel.SelectedPaperIssue)) ||
                string.Equals(e.PropertyName, nameof(KioskBrowserViewModel.SelectedFavoritePaperIssue)) ||
                string.Equals(e.PropertyName, nameof(KioskBrowserViewModel.SelectedTabIndex)) ||
                string.Equals(e.PropertyName, nameof(KioskBrowserViewModel.IsLoading)))
            {
                OnCanExecuteChanged();
            }
        }
    }
}
