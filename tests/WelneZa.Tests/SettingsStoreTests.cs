/*
 * Checks that SettingsStore setters write into Settings.Default and raise their change events. The
 * original values are saved first and restored in finally, because the settings are shared
 * persistent state.
 */
using WelneZa.Properties;
using WelneZa.Stores;

namespace WelneZa.Tests;

public class SettingsStoreTests
{
    [Fact]
    public void SettersWriteThroughAndRaiseTheirEvents()
    {
        double zoom = Settings.Default.ArticleZoom;
        string font = Settings.Default.ArticleFont;
        int volume = Settings.Default.SpeechVoiceVolume;
        // Assumes the stored volume is still at its default of 100.
        Assert.Equal(100, volume);
        var store = new SettingsStore();
        var raised = new List<string>();
        store.ArticleFontChanged += () => raised.Add("font");
        store.ArticleZoomChanged += () => raised.Add("zoom");
        store.VoiceChanged += () => raised.Add("voice");
        try
        {
            store.ArticleZoom = 1.4;
            store.ArticleFont = "Verdana";
            store.VoiceVolume = 60;

            // Three setters produce four events, with "font" twice, in this exact order.
            Assert.Equal(["zoom", "font", "font", "voice"], raised);
            Assert.Equal(1.4, Settings.Default.ArticleZoom);
            Assert.Equal("Verdana", Settings.Default.ArticleFont);
            // A new store reads the same value back, so it comes from the shared settings and not
            // from per-instance state.
            Assert.Equal(60, new SettingsStore().VoiceVolume);
        }
        finally
        {
            // Restoring through the store raises the events again, which only adds entries to the
            // discarded list.
            store.ArticleZoom = zoom;
            store.ArticleFont = font;
            store.VoiceVolume = volume;
        }
    }
}
