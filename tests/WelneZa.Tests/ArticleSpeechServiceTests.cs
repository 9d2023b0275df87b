/*
 * Checks the cursor of ArticleSpeechService over a loaded text through the WordProgress and
 * SynthStateChanged events, which Loaded subscribes only after LoadText.
 */
using System.Speech.Synthesis;
using WelneZa.Stores;
using WelneZa.Util;

namespace WelneZa.Tests;

/// <summary>
/// The reader's text, cursor and states; this host has no speech, so nothing is spoken.
/// </summary>
public class ArticleSpeechServiceTests
{
    private const string Text = "Title. Section.\nFirst sentence here. Second one &amp; more!";

    private static (ArticleSpeechService, List<int>, List<SynthesizerState>) Loaded()
    {
        var service = new ArticleSpeechService(new SettingsStore());
        var progress = new List<int>();
        var states = new List<SynthesizerState>();
        service.LoadText(Text, "de");
        service.WordProgress += (_, position) => progress.Add(position);
        service.SynthStateChanged += (_, state) => states.Add(state);
        return (service, progress, states);
    }

    [Fact]
    public void WordStepsMoveOverTheDecodedTextAndStopAtItsEnds()
    {
        var (service, progress, _) = Loaded();
        Assert.True(service.IsTextLoaded);

        service.PreviousWord();
        for (int i = 0; i < 9; i++) service.SkipWord();
        service.PreviousWord();

        // "Second one & more!": the entity is read as one character.
        Assert.Equal([7, 16, 22, 31, 37, 44, 48, 50, 48], progress);
        Assert.Equal(SynthesizerState.Ready, service.SynthState);
    }

    [Fact]
    public void SentenceStepsReadFromSentenceStarts()
    {
        var (service, progress, states) = Loaded();

        service.SkipSentence();
        service.SkipSentence();
        service.SkipSentence();
        service.SkipSentence();
        service.SkipWord();
        service.RepeatSentence();
        service.RepeatSentence();

        // Sentences start at 0, 7, 16 and 37, so the fourth skip finds none; from 44 the first
        // repeat goes back to 37 and the second, already at a sentence start, to 16. Sentence
        // steps start speaking, word steps do not.
        Assert.Equal([7, 16, 37, 44, 37, 16], progress);
        Assert.Equal([SynthesizerState.Speaking], states);
    }

    [Fact]
    public void PlayPauseResumeAndResetClearsTextAndMarking()
    {
        var (service, progress, states) = Loaded();
        // Resume before any Play changes nothing, so the first state reported is Speaking from
        // Play.
        service.Resume();
        service.Play();
        service.Pause();
        service.Resume();
        service.SkipWord();

        service.Reset();

        // Reset reports Ready and position 0 and unloads the text; after it, steps and Play report
        // nothing, and whitespace-only text does not load either.
        Assert.Equal([SynthesizerState.Speaking, SynthesizerState.Paused, SynthesizerState.Speaking, SynthesizerState.Ready], states);
        Assert.Equal([7, 0], progress);
        Assert.False(service.IsTextLoaded);
        service.SkipWord();
        service.Play();
        Assert.Equal(SynthesizerState.Ready, service.SynthState);

        service.LoadText(" \n ", "de");
        Assert.False(service.IsTextLoaded);
    }
}
