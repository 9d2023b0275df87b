using WelneZa.Models;
using WelneZa.Services;
using WelneZa.Stores;
using WelneZa.Util;
using WelneZa.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace WelneZa.Commands.Kiosk
{
    /// <summary>
    /// Loads the newest issue of each favourite paper, and only once per command instance.
    /// </summary>
    public class GetAllFavoriteIssuesCommand : AsyncComandBase
    {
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

        public async override Task ExecuteAsync(object parameter)
        {
            if (isExecuted)
                return;

            _kioskBrowserViewModel.IsLoading = true;


            try
            {
                Issue lastIssue = null;
                foreach (PaperViewModel p in _kioskBrowserViewModel.Favorites)
                {
                    // Select latest Issuedate by paper
                    PaperIssue date = p.IssueDates.OrderByDescending(d => d.Date).FirstOrDefault();
                    if (date != null)
                    {
                        Issue issue = await _apiService.GetIssue(
                            name: p.Name,
                            code: p.Code,
                            lang: p.Lang,
                            date: date.Date,
                            description: date.Description);

                        // Each issue goes to the store and to the view model as it arrives, so
                        // earlier papers show before later ones finish.
                        _kioskStore.AddIssue(issue);
                        _kioskBrowserViewModel.AddIssue(issue);

                        lastIssue = issue;
                    }
                }

                // The last paper that had an issue becomes the current issue. With none, nothing
                // is selected and no sound plays.
                if (lastIssue != null)
                {
                    _kioskStore.CurrentIssue = lastIssue;
                    _kioskStore.InvokeGetIssueExecuted();

                    SoundEffectPlayer.Instance.PlaySound(Sound.Confirm);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                _kioskBrowserViewModel.IsLoading = false;

                // It is set in finally, so a failed load is not retried by this instance.
                isExecuted = true;
            }
        }
    }
}
