using WelneZa.Services.Firebase;
using WelneZa.Stores;
using WelneZa.Util;
using WelneZa.ViewModels;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Timers;

namespace WelneZa.Commands.Kiosk
{
    /// <summary>
    /// Signs in, fetches announcements, then reapplies the read marks kept in the store.
    /// </summary>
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

        public async override Task ExecuteAsync(object parameter)
        {
            try
            {
                // Sign-in has to come before reading the collection.
                await _announcementService.EnsureSignedIn();
                var announcements = await _announcementService.ReadCollection();
                _announcementsListViewModel.SetAnnouncements(announcements);

                // Read marks are applied after the list is replaced, because SetAnnouncements may
                // rebuild the items.
                var readAnnouncements = _kioskStore.ReadAnnouncements;
                _announcementsListViewModel.MarkReadAnnouncements(readAnnouncements);
            }
            catch (HttpRequestException)
            {
            }
        }
    }
}
