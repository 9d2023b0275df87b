/*
 * Resets the article speech service owned by the article browser view model. The command is
 * enabled only while that view model reports SynthIsActive, and its handler re-raises
 * CanExecuteChanged whenever that property changes.
 */
using System.ComponentModel;
using System.Speech.Synthesis;
using WelneZa.Stores;
using WelneZa.Util;
using WelneZa.ViewModels;

namespace WelneZa.Commands
{
    public class ResetArticleCommand : CommandBase
    {
        private readonly ArticleBrowserViewModel _articleBrowserViewModel;

        public ResetArticleCommand(ArticleBrowserViewModel articleBrowserViewModel)
        {
            _articleBrowserViewModel = articleBrowserViewModel;
            _articleBrowserViewModel.PropertyChanged += OnArticlePropertyChanged;
        }

        public override bool CanExecute(object parameter)
        {
            return _articleBrowserViewModel.SynthIsActive && base.CanExecute(parameter);
        }

        public override void Execute(object parameter)
        {
            // The parameter is ignored; the reset acts on the service instance held by the view
            // model.
            _articleBrowserViewModel.ArticleSpeechService.Reset();
        }

        private void OnArticlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ArticleBrowserViewModel.SynthIsActive))
            {
                OnCanExecuteChanged();
            }
        }
    }
}
