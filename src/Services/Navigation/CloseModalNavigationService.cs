using WelneZa.Stores;

namespace WelneZa.Services.Navigation
{
    /// <summary>
    /// Closes the open dialog; the modal store disposes its view model.
    /// </summary>
    public class CloseModalNavigationService : INavigationService
    {
        private readonly ModalNavigationStore _modalNavigationStore;
        public CloseModalNavigationService(ModalNavigationStore modalNavigationStore)
        {
            _modalNavigationStore = modalNavigationStore;
        }
        public void Navigate()
        {
            _modalNavigationStore.Close();
        }
    }
}
