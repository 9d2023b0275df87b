/*
 * Shows the article zoom as a whole percentage and exposes zoom-in and zoom-out commands that act
 * on the article browser and settings store. The label is recomputed from the store whenever it
 * raises ArticleFontChanged, and Dispose removes that subscription.
 */
using WelneZa.Commands;
using WelneZa.Stores;
using System.Windows.Input;

namespace WelneZa.ViewModels
{
    public class ZoomInOutViewModel : ViewModelBase
    {
        private string _zoomValue;
        public string ZoomValue
        {
            get
            {
                return _zoomValue;
            }
            set
            {
                _zoomValue = value;
                OnPropertyChanged(nameof(ZoomValue));
            }
        }

        private readonly SettingsStore _settingsStore;

        // Button commands
        public ICommand ZoomInCommand { get; }
        public ICommand ZoomOutCommand { get; }

        public ZoomInOutViewModel(ArticleBrowserViewModel articleBrowserViewModel, SettingsStore settingsStore)
        {
            _settingsStore = settingsStore;
            ZoomInCommand = new FontSizeUpCommand(articleBrowserViewModel, settingsStore);
            ZoomOutCommand = new FontSizeDownCommand(articleBrowserViewModel, settingsStore);

            // The stored zoom shows from the start. ArticleFontChanged also fires on font changes,
            // which then reformat the same zoom.
            _settingsStore.ArticleFontChanged += OnZoomChanged;
            OnZoomChanged();
        }

        public override void Dispose()
        {
            // Without this, the store would keep the view model reachable and keep updating its
            // label after it is gone.
            _settingsStore.ArticleFontChanged -= OnZoomChanged;
            base.Dispose();
        }

        private void OnZoomChanged()
        {
            double zoom = _settingsStore.ArticleZoom;
            // The cast truncates: 1.25 gives "125%", but 1.15 gives "114%", because 1.15 × 100 in
            // double arithmetic is just under 115.
            ZoomValue = string.Format("{0}%", (int)(zoom * 100));
        }
    }
}
