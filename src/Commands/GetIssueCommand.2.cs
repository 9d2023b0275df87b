using System;
using System.ComponentModel;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using WelneZa.Models;
using WelneZa.Resources;
using WelneZa.Services;
using WelneZa.Stores;
using WelneZa.Util;
using WelneZa.ViewModels;
namespace WelneZa.Commands;

/// <summary>
/// Downloads one issue and adds it to the saved list. A non-null parameter means the favourites tab
/// is the source, null means the offer tab.
/// </summary>
public class GetIssueCommand : AsyncComandBase
{
    private readonly KioskStore _kioskStore;
    private readonly KioskBrowserViewModel _kioskBrowserViewModel;
    private readonly IApiService _apiService;

    public GetIssueCommand(KioskBrowserViewModel kioskBrowserViewModel, KioskStore kioskStore, IApiService apiService)
    {
        _kioskBrowserViewModel = kioskBrowserViewModel;
        _kioskStore = kioskStore;
        _apiService = apiService;

        _kioskBrowserViewModel.PropertyChanged += OnHomePropertyChanged;
    }

    public override bool CanExecute(object parameter)
    {
        // The same parameter rule decides which selection must be present.
        bool canExecute = parameter == null ? _kioskBrowserViewModel.SelectedPaperIssue != null
                                            : _kioskBrowserViewModel.SelectedFavoritePaperIssue != null;

        return canExecute && base.CanExecute(parameter);
    }

    public override async Task ExecuteAsync(object parameter)
    {
        string paperCode;
        string paperName;

        DateTime paperIssueDate;
        string paperIssueDescription;

        // Any non-null parameter selects the favourites source; its value is not read.
        if (parameter != null)
        {
            paperCode = _kioskBrowserViewModel.SelectedFavoritePaper.Code;
            paperName = _kioskBrowserViewModel.SelectedFavoritePaper.Name;

            paperIssueDate = _kioskBrowserViewModel.SelectedFavoritePaperIssue.Date;
            paperIssueDescription = _kioskBrowserViewModel.SelectedFavoritePaperIssue.Description;
        }
        else
        {
            paperCode = _kioskBrowserViewModel.SelectedPaper.Code;
            paperName = _kioskBrowserViewModel.SelectedPaper.Name;

            paperIssueDate = _kioskBrowserViewModel.SelectedPaperIssue.Date;
            paperIssueDescription = _kioskBrowserViewModel.SelectedPaperIssue.Description;
        }

        try
        {
            Issue issue = await _apiService.GetIssue(paperName, paperCode, paperIssueDate, paperIssueDescription);

            // An issue already saved under the same paper code and date is announced, but the flow
            // still continues.
            if (_kioskStore.GetIssue(issue.PaperCode, issue.Date) != null)
            {
                SpeechAnnouncer.Instance.AnnounceText(LocalizedStrings.Instance["MessageIssueAlreadyExists"]);
            }

            // CurrentIssue is set before AddIssue and before the executed notification, so
            // listeners see the new issue.
            _kioskStore.CurrentIssue = issue;

            _kioskStore.AddIssue(issue);
            _kioskBrowserViewModel.AddIssue(issue);

            // Raised last, after the store and the view model both hold the issue.
            _kioskStore.OnGetIssueExecuted();
        }
        catch (HttpRequestException)
        {
            MessageBox.Show(LocalizedStrings.Instance["ExceptionHttpGetIssue"],
                LocalizedStrings.Instance["MessageBoxTitleWarning"]);
        }
    }

    private void OnHomePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(KioskBrowserViewModel.SelectedPaperIssue) ||
            e.PropertyName == nameof(KioskBrowserViewModel.SelectedFavoritePaperIssue))
        {
            OnCanExecuteChanged();
        }
    }
}
