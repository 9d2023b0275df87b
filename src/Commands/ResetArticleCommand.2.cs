using System.ComponentModel;
using WelneZa.ViewModels;

namespace WelneZa.Commands;

/// <summary>
/// Stops speech and leaves the synthesizer ready to speak again from the start.
/// </summary>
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
        // Enabled only while the synthesizer is active.
        return _articleBrowserViewModel.SynthIsActive && base.CanExecute(parameter);
    }

    public override void Execute(object parameter)
    {
        _articleBrowserViewModel.Synthesizer.SpeakAsyncCancelAll();
        // Resume clears a paused state left behind after the cancel, so the next Speak starts
        // instead of staying paused.
        _articleBrowserViewModel.Synthesizer.Resume();
    }

    private void OnArticlePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(ArticleBrowserViewModel.SynthIsActive))
        {
            OnCanExecuteChanged();
        }
    }
}
