using System.ComponentModel;
using System.Speech.Synthesis;
using WelneZa.Stores;
using WelneZa.ViewModels;

namespace WelneZa.Commands;

/// <summary>
/// Toggles reading the article aloud: start when ready, pause while speaking, resume when paused.
/// </summary>
public class SpeakArticleCommand : CommandBase
{
    private readonly ArticleBrowserViewModel _articleBrowserViewModel;
    private readonly SettingsStore _settingsStore;
    private readonly SpeechSynthesizer _synthesizer;

    public SpeakArticleCommand(ArticleBrowserViewModel articleBrowserViewModel, SettingsStore settingsStore)
    {
        _articleBrowserViewModel = articleBrowserViewModel;
        _settingsStore = settingsStore;
        // Uses the view model's synthesizer, so ResetArticleCommand controls the same speech.
        _synthesizer = articleBrowserViewModel.Synthesizer;

        _articleBrowserViewModel.PropertyChanged += OnArticlePropertyChanged;
        _settingsStore.VoiceEnabledChanged += OnVoiceEnabledChanged;
    }

    public override bool CanExecute(object parameter)
    {
        return !string.IsNullOrEmpty(_articleBrowserViewModel.WebBrowserBody) &&
            !_settingsStore.VoiceDisabled && base.CanExecute(parameter);
    }

    public override void Execute(object parameter)
    {
        // Checked again because Execute can be invoked directly, not only through a bound control.
        if (CanExecute(parameter))
        {
            if (_synthesizer.State == SynthesizerState.Ready)
            {
                PromptBuilder builder = new PromptBuilder();
                // The prompt is wrapped in the synthesizer's current voice so the selected voice
                // is used for the article.
                builder.StartVoice(_synthesizer.Voice);
                builder.AppendText(_articleBrowserViewModel.WebBrowserBodyRaw);
                builder.EndVoice();

                _synthesizer.SpeakAsync(builder);
            }
            else if (_synthesizer.State == SynthesizerState.Speaking)
            {
                _synthesizer.Pause();
            }
            else if (_synthesizer.State == SynthesizerState.Paused)
            {
                _synthesizer.Resume();
            }
        }
    }

    private void OnArticlePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(ArticleBrowserViewModel.WebBrowserBody))
        {
            OnCanExecuteChanged();
        }
    }

    /// <summary>
    /// Turning voice on or off changes CanExecute without any view-model property change.
    /// </summary>
    private void OnVoiceEnabledChanged()
    {
        OnCanExecuteChanged();
    }
}
