using WelneZa.Models;
using WelneZa.Stores;
using WelneZa.ViewModels;
using System.Linq;

namespace WelneZa.Commands.Kiosk
{
    /// <summary>
    /// Marks every listed announcement as read, both in the view and in the store.
    /// </summary>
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
            // The list is copied first, so the same snapshot goes to the view and to the store.
            var announcements = _announcementsListViewModel.Announcements.Select(a => a.GetAnnouncement()).ToList();
            _announcementsListViewModel.MarkReadAnnouncements(announcements);
            _kioskStore.MarkAllAnnouncementAsRead(announcements);

            // The event fires after the store has been updated.
            _kioskStore.InvokeMarkedAllAnnouncementsAsReadExecuted();
        }
    }
}
