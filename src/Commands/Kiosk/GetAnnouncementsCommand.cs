/*
 * Loads the announcements into the list view model, then marks those that the kiosk store records
 * as read.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using WelneZa.Models;
using WelneZa.Services.Firebase;
using WelneZa.Stores;
using WelneZa.ViewModels;

namespace WelneZa.Commands.Kiosk
{
    public class GetAnnouncementsCommand : AsyncComandBase
    {
        private readonly AnnouncementsListViewModel _announcementsListViewModel;
        private readonly IAnnouncementService _announcementService;
        private readonly KioskStore _kioskStore;

        public GetAnnouncementsCommand(AnnouncementsListViewModel announcementsListViewModel, IAnnouncementService announcementService, KioskStore kioskStore)
        {
            _announcementsListViewModel = announcementsListViewModel;
            _announcementService = announcementService;
            _kioskStore = kioskStore;
        }

        public override async Task ExecuteAsync(object parameter)
        {
            // Only HttpRequestException is swallowed, which leaves the list as it was; other
            // exceptions reach the caller.
            try
            {
                // Sign-in is ensured before reading the collection. The list is set before
                // marking, so the read marks apply to the freshly loaded entries.
                await _announcementService.EnsureSignedIn();
                var announcements = await _announcementService.ReadCollection();
                _announcementsListViewModel.SetAnnouncements(announcements);
                var readAnnouncements = _kioskStore.ReadAnnouncements;
                _announcementsListViewModel.MarkReadAnnouncements(readAnnouncements);
            }
            catch (HttpRequestException) { }
        }
    }
}
