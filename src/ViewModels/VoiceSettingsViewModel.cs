/*
 * Backs the voice settings modal. It lists the voices with a "none" placeholder first and keeps
 * the chosen voice, rate, volume and announcement switch for binding. It also drives its own
 * SpeechSynthesizer, whose state changes re-evaluate the play button's icon and text. The commands
 * built in the constructor receive this instance, the synthesizer and the settings store.
 * UpdateVoices, UpdateVoiceRate and UpdateVoiceVolume are the public hooks that fill the values.
 * LoadViewModel builds an instance, runs LoadVoicesCommand and then copies the stored announcement
 * switch.
 */
using WelneZa.Commands;
using WelneZa.Models;
using WelneZa.Resources;
using WelneZa.Services;
using WelneZa.Stores;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Speech.Synthesis;
using System.Windows.Input;

namespace WelneZa.ViewModels
{
    public class VoiceSettingsViewModel : ViewModelBase
    {
        // The list shows each voice's name and culture; its Value, the bare name, is the SelectedVoice.
        private readonly ObservableCollection<Voice> _voices;
        public IEnumerable<Voice> Voices
        {
            get
            {
                return _voices;
            }
        }

        private string _selectedVoice;
        public string SelectedVoice
        {
            get
            {
                return _selectedVoice;
            }
            set
            {
                _selectedVoice = value;
                OnPropertyChanged(nameof(SelectedVoice));
                // VoiceIsSelected is derived from this value, so its change is raised too, letting
                // bound controls enable or disable.
                OnPropertyChanged(nameof(VoiceIsSelected));
            }
        }
        // Workaround to allow for enabling/disabling other controls based on whether a voice has been selected
        public bool VoiceIsSelected
        {
            get
            {
                // The placeholder's Value is the localized "none" text, so comparing against the
                // same resource string tells it apart from a real voice.
                return _selectedVoice != null &&
                    _selectedVoice != LocalizedStrings.Instance["SpeechNoVoice"];
            }
        }

        private int _selectedVoiceRate;
        public int SelectedVoiceRate
        {
            get
            {
                return _selectedVoiceRate;
            }
            set
            {
                _selectedVoiceRate = value;
                OnPropertyChanged(nameof(SelectedVoiceRate));
            }
        }

        private int _selectedVoiceVolume;
        public int SelectedVoiceVolume
        {
            get
            {
                return _selectedVoiceVolume;
            }
            set
            {
                _selectedVoiceVolume = value;
                OnPropertyChanged(nameof(SelectedVoiceVolume));
            }
        }

        private bool _speechAnnouncements;
        public bool SpeechAnnouncements
        {
            get
            {
                return _speechAnnouncements;
            }
            set
            {
                _speechAnnouncements = value;
                OnPropertyChanged(nameof(SpeechAnnouncements));
            }
        }

        private SettingsStore _settingsStore;
        /// <summary>
        /// Created and disposed by this view model and shared only with the commands it is handed
        /// to.
        /// </summary>
        private readonly SpeechSynthesizer _synthesizer;

        // Speech sample handling
        private string _sampleText = LocalizedStrings.Instance["TextBoxBoxSpeechText"];
        public string SampleText
        {
            get
            {
                return _sampleText;
            }
            set
            {
                _sampleText = value;
                OnPropertyChanged(nameof(SampleText));
            }
        }
        private readonly string playIcon = "VolumeUp";
        private readonly string stopIcon = "Stop";
        public string ButtonPlaySampleIcon
        {
            get
            {
                // Any state other than Ready, that is Speaking or Paused, shows the stop icon; the
                // alternative text below follows the same rule.
                switch (_synthesizer.State)
                {
                    case SynthesizerState.Ready:
                        return playIcon;

                    default:
                        return stopIcon;
                }
            }
        }
        public string ButtonPlaySampleAltText
        {
            get
            {
                switch (_synthesizer.State)
                {
                    case SynthesizerState.Ready:
                        return LocalizedStrings.Instance["ButtonSpeakArticle"];

                    default:
                        return LocalizedStrings.Instance["MenuItemResetSpeech"];
                }
            }
        }

        // Button commands
        public ICommand LoadVoicesCommand { get; }
        public ICommand SpeakSampleCommand { get; }
        public ICommand SaveVoiceSettingsCommand { get; }
        public ICommand CloseModalCommand { get; }

        public VoiceSettingsViewModel(SettingsStore settingsStore, INavigationService closeModalNavigationService)
        {
            _settingsStore = settingsStore;

            _synthesizer = new SpeechSynthesizer();
            // Subscribed before any command gets the synthesizer, so the button follows every
            // state change from the first sample.
            _synthesizer.StateChanged += OnSynthesizerStateChanged;

            LoadVoicesCommand = new LoadVoicesCommand(this, _synthesizer, settingsStore);
            SpeakSampleCommand = new SpeakVoiceSampleCommand(this, _synthesizer);
            SaveVoiceSettingsCommand = new SaveVoiceSettingsCommand(this, _synthesizer, _settingsStore, closeModalNavigationService);
            CloseModalCommand = new NavigateCommand(closeModalNavigationService);

            // UpdateVoices clears and refills this collection, so it must exist before any call to
            // that method.
            _voices = new ObservableCollection<Voice>();
        }

        public static VoiceSettingsViewModel LoadViewModel(SettingsStore settingsStore, INavigationService closeModalNavigationService)
        {
            VoiceSettingsViewModel voiceSettingsViewModel = new VoiceSettingsViewModel(settingsStore, closeModalNavigationService);

            // Executes synchronously with a null parameter; the announcement switch is copied from
            // the store afterwards.
            voiceSettingsViewModel.LoadVoicesCommand.Execute(null);
            voiceSettingsViewModel.SpeechAnnouncements = settingsStore.SpeechAnnouncements;

            return voiceSettingsViewModel;
        }

        public override void Dispose()
        {
            // The synthesizer belongs to this instance, so it is released here. The navigation
            // stores call Dispose whenever they replace their current view model.
            _synthesizer.Dispose();
            base.Dispose();
        }

        private void OnSynthesizerStateChanged(object sender, StateChangedEventArgs e)
        {
            OnPropertyChanged(nameof(ButtonPlaySampleAltText));
            OnPropertyChanged(nameof(ButtonPlaySampleIcon));
        }

        public void UpdateVoices(IEnumerable<Voice> voices)
        {
            // The placeholder uses the same localized text as display name and value, and
            // VoiceIsSelected compares against it.
            string voiceItemNone = LocalizedStrings.Instance["SpeechNoVoice"];
            // Read from the store rather than from the current selection, so each refill resets
            // the choice to the saved voice. An empty or null name becomes the placeholder; any
            // other name is selected as is, even if no listed voice has it.
            string selectedVoice = _settingsStore.VoiceName;

            // Clearing first keeps repeated calls from duplicating entries and keeps the
            // placeholder at the top.
            _voices.Clear();
            _voices.Add(new Voice { DisplayName = voiceItemNone, Value = voiceItemNone });
            foreach (var voice in voices) _voices.Add(voice);

            // Set selected voice
            SelectedVoice = string.IsNullOrEmpty(selectedVoice) ? voiceItemNone : selectedVoice;
        }

        /// <summary>
        /// The rate and volume hooks only store the value and notify; no range is checked here.
        /// </summary>
        public void UpdateVoiceRate(int rate)
        {
            SelectedVoiceRate = rate;
        }

        public void UpdateVoiceVolume(int volume)
        {
            SelectedVoiceVolume = volume;
        }
    }
}
