/*
 * Runs a foreground service while a modal progress dialog shows its state. StartService builds a
 * new dialog view model and a new service from the factories, hooks up their events, and starts
 * the service. When the service reports that it has started, the modal opens. Progress and process
 * events update the dialog, and cancelling the dialog stops the service. On completion every
 * handler is detached and the modal closes.
 */
using WelneZa.Services.Navigation;
using WelneZa.Stores;
using WelneZa.ViewModels;
using System;

namespace WelneZa.Services.Display
{
    public class ModalDisplayForegroundService<TService> : IDisplayForegroundService where TService : ForegroundServiceBase
    {
        private readonly Func<ProgressDialogViewModel> _createProgressDialogViewModel;
        private readonly Func<TService> _createForegroundService;
        private readonly ModalNavigationService<ProgressDialogViewModel> _modalNavigationService;
        private readonly CloseModalNavigationService _closeModalNavigationService;

        private ProgressDialogViewModel ProgressDialogViewModel { get; set; }
        private TService ForegroundService { get; set; }
        /// <summary>
        /// False until StartService has created a service; after that it reports the service's own
        /// flag.
        /// </summary>
        public bool IsExecuting => ForegroundService != null && ForegroundService.IsExecuting;

        public ModalDisplayForegroundService(ModalNavigationStore modalNavigationStore,
                                             Func<ProgressDialogViewModel> createProgressDialogViewModel,
                                             Func<TService> createForegroundService)
        {
            _createProgressDialogViewModel = createProgressDialogViewModel;
            _createForegroundService = createForegroundService;

            // The lambda reads the property when Navigate runs, not here, so the modal shows
            // whichever dialog view model StartService created most recently; before StartService
            // runs, it would return null.
            _modalNavigationService = new ModalNavigationService<ProgressDialogViewModel>(modalNavigationStore, () => ProgressDialogViewModel);
            _closeModalNavigationService = new CloseModalNavigationService(modalNavigationStore);
        }

        public void StartService()
        {
            ProgressDialogViewModel = _createProgressDialogViewModel();
            ProgressDialogViewModel.OperationCancelled += OnProgressDialogCancelled;

            // Handlers are attached before Start so events raised from inside Start still reach
            // them.
            ForegroundService = _createForegroundService();
            ForegroundService.ServiceStarted += OnServiceStarted;
            ForegroundService.ServiceCompleted += OnServiceCompleted;
            ForegroundService.ServiceProgressChanged += OnServiceProgressChanged;
            ForegroundService.ServiceProcessChanged += OnServiceProcessChanged;
            ForegroundService.Start();
        }

        public void StopService()
        {
        }

        private void OnProgressDialogCancelled()
        {
            ForegroundService.Stop();
        }

        private void OnServiceProgressChanged(int value)
        {
            ProgressDialogViewModel.Percentage = value;
        }

        private void OnServiceProcessChanged(string description)
        {
            ProgressDialogViewModel.Description = description;
        }

        private void OnServiceStarted()
        {
            // The modal opens only once the service signals that it has started, not when
            // StartService is called.
            _modalNavigationService.Navigate();
            ProgressDialogViewModel.ButtonCancelIsFocused = true;
            ProgressDialogViewModel.Title = ForegroundService.Title;
        }

        private void OnServiceCompleted()
        {
            // Detaching every handler stops later events from this service or dialog from reaching
            // this object; both stay in the properties until the next StartService replaces them.
            ProgressDialogViewModel.OperationCancelled -= OnProgressDialogCancelled;
            ForegroundService.ServiceStarted -= OnServiceStarted;
            ForegroundService.ServiceCompleted -= OnServiceCompleted;
            ForegroundService.ServiceProgressChanged -= OnServiceProgressChanged;
            ForegroundService.ServiceProcessChanged -= OnServiceProcessChanged;

            _closeModalNavigationService.Navigate();
        }
    }
}
