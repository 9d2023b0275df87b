/*
 * Marks every announcement shown as read, in both the list view model and the kiosk store, then
 * raises the store's event for it.
 */
using System.Linq;
using WelneZa.Models;
using WelneZa.Stores;
using WelneZa.ViewModels;

namespace WelneZa.Commands.Kiosk
{
    public class MarkAnnouncementsAsReadCommand : CommandBase
    {
        private readonly AnnouncementsListViewModel _announcementsListViewModel;
        private readonly KioskStore _kioskStore;

        public MarkAnnouncementsAsReadCommand(AnnouncementsListViewModel announcementsListViewModel, KioskStore kioskStore)
        {
            _announcementsListViewModel = announcementsListViewModel;
            _kioskStore = kioskStore;
        }

        public override void Execute(object parameter)
        {
            // The list is built once with ToList, so the view model and the store receive the same
            // list of announcement models.
            var announcements = _announcementsListViewModel.Announcements.Select(a => a.GetAnnouncement()).ToList();
            _announcementsListViewModel.MarkReadAnnouncements(announcements);
            _kioskStore.MarkAllAnnouncementAsRead(announcements);
            _kioskStore.InvokeMarkedAllAnnouncementsAsReadExecuted();
        }
    }
}
