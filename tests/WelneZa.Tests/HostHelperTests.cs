/*
 * Calls the Windows-only helpers on a host without them, checking that they answer false or do
 * nothing instead of throwing. Tests that change Settings.Default keep the old value and restore
 * it in finally.
 */
using WelneZa.Models;
using WelneZa.Properties;
using WelneZa.Stores;
using WelneZa.Themes;
using WelneZa.Util;

namespace WelneZa.Tests;

/// <summary>
/// The Windows helpers that constructors and uncaught paths call, on a host without SAPI, registry,
/// sound or WPF: they answer "no" and throw nothing.
/// </summary>
public class HostHelperTests
{
    [Fact]
    public void WindowsQueriesAnswerNoWithoutThrowing()
    {
        Assert.False(ScreenReaderDetector.IsJawsInstalled() || ScreenReaderDetector.IsNvdaInstalled());
        Assert.False(ScreenReaderDetector.IsScreenReaderActive());
        Assert.False(ThemeService.IsSystemDarkMode());
        // A null synthesizer is accepted as well as a real one.
        SpeechApiReflectionHelper.InjectOneCoreVoices(null);
        SpeechApiReflectionHelper.InjectOneCoreVoices(new ArticleSpeechService(new SettingsStore()).Synthesizer);
        foreach (Sound sound in Enum.GetValues<Sound>())
        {
            SoundEffectPlayer.Instance.PlaySound(sound);
        }
    }

    [Fact]
    public async Task AnnouncementsReachScreenReadersWithoutASynthesizer()
    {
        bool narrator = Settings.Default.EnableInternalNarrator;
        var shown = new List<string>();
        void OnAnnouncement(object sender, string text) => shown.Add(text);
        SpeechAnnouncer.Instance.AccessibleAnnouncement += OnAnnouncement;
        try
        {
            Settings.Default.EnableInternalNarrator = true;
            SpeechAnnouncer.Instance.AnnounceTextAccessible(new SpeechAnnouncement { Text = "Neue Nachricht", Sound = Sound.NewAnnouncement, IsVeryImportant = true });
            // Only the first announcement is raised; one with empty text reaches no handler.
            SpeechAnnouncer.Instance.AnnounceTextAccessible(new SpeechAnnouncement { Text = "" });
            // The synthesizer task is awaited only after the assertion and still has to finish,
            // though nothing can be spoken.
            Task spoken = SpeechAnnouncer.Instance.AnnounceTextWithSynthesizer(new SpeechAnnouncement { Text = "Hallo" }, interrupt: true);

            Assert.Equal(["Neue Nachricht"], shown);
            await spoken;
        }
        finally
        {
            SpeechAnnouncer.Instance.AccessibleAnnouncement -= OnAnnouncement;
            Settings.Default.EnableInternalNarrator = narrator;
        }
    }

    [Fact]
    public void ApplyThemeStoresTheChoiceWithoutWpf()
    {
        var settingsStore = new SettingsStore();
        int selected = settingsStore.SelectedTheme;
        int raised = 0;
        settingsStore.SelectedThemeChanged += () => raised++;
        try
        {
            // ApplyTheme writes the number to the store before touching brushes, and ApplyBrushes
            // returns at once when there is no WPF Application, so only the stored choice changes.
            new ThemeService(settingsStore).ApplyTheme(Theme.HighContrast);

            Assert.Equal(1, raised);
            Assert.Equal((int)Theme.HighContrast, Settings.Default.SelectedTheme);
        }
        finally
        {
            settingsStore.SelectedTheme = selected;
        }
    }
}
