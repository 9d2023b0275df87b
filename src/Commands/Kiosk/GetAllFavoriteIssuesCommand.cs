/*
 * Fetches the newest issue of every favourite paper, adding each issue to the kiosk store and the
 * view model. The last issue fetched becomes the current issue.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using WelneZa.Models;
using WelneZa.Resources;
using WelneZa.Services;
using WelneZa.Stores;
using WelneZa.Util;
using WelneZa.ViewModels;

namespace WelneZa.Commands.Kiosk
{
    public class GetAllFavoriteIssuesCommand : AsyncComandBase
    {
        /// <summary>
        /// This flag is set in finally, so after the first run, even a failed one, later executions
        /// of this instance return at once.
        /// </summary>
        private bool isExecuted = false;
        private readonly KioskBrowserViewModel _kioskBrowserViewModel;
        private readonly KioskStore _kioskStore;
        private readonly IApiService _apiService;

        public GetAllFavoriteIssuesCommand(KioskBrowserViewModel kioskBrowserViewModel, KioskStore kioskStore, IApiService apiService)
        {
            _kioskBrowserViewModel = kioskBrowserViewModel;
            _kioskStore = kioskStore;
            _apiService = apiService;
        }

        public override async Task ExecuteAsync(object parameter)
        {
            if (isExecuted)
                return;

            _kioskBrowserViewModel.IsLoading = true;
            try
            {
                Issue lastIssue = null;
                foreach (PaperViewModel paper in _kioskBrowserViewModel.Favorites)
                {
                    // Picks the latest of the paper's issue dates; a paper with no dates gives
                    // null and is skipped. For example, with favourites A having dates d1 < d2, B
                    // having none and C having d3, the issues A at d2 and C at d3 are fetched, and
                    // C's becomes current.
                    PaperIssue lastPaperIssue = paper.IssueDates.OrderByDescending(d => d.Date).FirstOrDefault();
                    if (lastPaperIssue != null)
                    {
                        Issue issue = await _apiService.GetIssue(paper.Name, paper.Code, paper.Lang, lastPaperIssue.Date, lastPaperIssue.Description);
                        _kioskStore.AddIssue(issue);
                        _kioskBrowserViewModel.AddIssue(issue);
                        lastIssue = issue;
                    }
                }

                // Reached only when the loop completes. An exception mid-loop shows the warning
                // below, keeps the issues already added but sets no current issue and plays no
                // sound.
                if (lastIssue is not null)
                {
                    _kioskStore.CurrentIssue = lastIssue;
                    _kioskStore.InvokeGetIssueExecuted();
                    SoundEffectPlayer.Instance.PlaySound(Sound.Confirm);
                }
            }
            catch (Exception)
            {
                MessageBox.Show(LocalizedStrings.Instance["ExceptionHttpGetIssue"], LocalizedStrings.Instance["MessageBoxTitleWarning"]);
            }
            finally
            {
                _kioskBrowserViewModel.IsLoading = false;
                isExecuted = true;
            }
        }
    }
}
