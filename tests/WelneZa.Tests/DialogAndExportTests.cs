/*
 * Tests ModalNavigationStore with its open and close services, then the audio exports run as
 * ForegroundServiceBase jobs. The dialog test counts store changes and disposals of each view
 * model the factory makes; the export test points the output folder at a temporary one and checks
 * that failing or stopped exports finish once and leave it empty.
 */
using WelneZa.Models;
using WelneZa.Services;
using WelneZa.Services.Navigation;
using WelneZa.Stores;
using WelneZa.ViewModels;

namespace WelneZa.Tests;

public class DialogAndExportTests
{
    /// <summary>
    /// Counts its disposals, so the test can see that each dialog is disposed exactly once.
    /// </summary>
    private sealed class DialogViewModel : ViewModelBase
    {
        public int Disposed { get; private set; }
        public override void Dispose() => Disposed++;
    }

    [Fact]
    public void OpeningADialogReplacesAndDisposesThePreviousOneAndClosingEmptiesTheStore()
    {
        var store = new ModalNavigationStore();
        int changes = 0;
        store.CurrentViewModelChanged += () => changes++;
        var created = new List<DialogViewModel>();
        var open = new ModalNavigationService<DialogViewModel>(store, () => { created.Add(new DialogViewModel()); return created[^1]; });

        open.Navigate();
        Assert.True(store.IsOpen);
        Assert.Same(created[0], store.CurrentViewModel);
        open.Navigate();
        Assert.Equal(1, created[0].Disposed);
        Assert.Same(created[1], store.CurrentViewModel);

        new CloseModalNavigationService(store).Navigate();

        // Three changes: the first open, the replacement and the close, which also disposes the
        // second dialog.
        Assert.Equal(3, changes);
        Assert.False(store.IsOpen);
        Assert.Equal([1, 1], created.Select(d => d.Disposed));
    }

    /// <summary>
    /// Waits up to 30 seconds for ServiceCompleted, then 100 ms more so that a second completion
    /// would still be counted; IsExecuting is read inside the ServiceStarted handler.
    /// </summary>
    private static async Task<(int Completed, bool WasExecuting)> RunToCompletion(ForegroundServiceBase service, Action onStarted = null)
    {
        var done = new TaskCompletionSource();
        int completed = 0;
        bool wasExecuting = false;
        service.ServiceStarted += () => { wasExecuting = service.IsExecuting; onStarted?.Invoke(); };
        service.ServiceCompleted += () => { completed++; done.TrySetResult(); };
        service.Start();
        await done.Task.WaitAsync(TimeSpan.FromSeconds(30));
        await Task.Delay(100);
        return (completed, wasExecuting);
    }

    [Fact]
    public async Task AnExportThatFailsOrIsStoppedCompletesOnceAndStops()
    {
        string folder = Directory.CreateTempSubdirectory("welneza-audio").FullName;
        var settingsStore = new SettingsStore();
        // The old value is kept here and put back in finally, so the test leaves the output folder
        // setting as it found it.
        string outputFolder = settingsStore.AudioOutputFolder;
        var kioskStore = new KioskStore(new Kiosk(new Util.DataAccess()));
        var article = new IssueSectionArticle { Title = "Neue Buslinie", Author = "A", Content = "<p>Text</p>" };
        // The same article twice gives the issue export more than one article, so the single
        // ServiceProcessChanged below shows it stopped at the first.
        kioskStore.CurrentIssue = new Issue { PaperName = "Der Morgenbote", Date = DateTime.Today, Sections = [new IssueSection { SectionName = "Schweiz", Articles = [article, article] }] };
        kioskStore.CurrentArticle = article;
        try
        {
            settingsStore.AudioOutputFolder = folder;

            // No speech on this host: the article export fails.
            var failing = new ArticleAudioService(kioskStore, settingsStore);
            Assert.Equal((1, true), await RunToCompletion(failing));
            Assert.False(failing.IsExecuting);

            // The issue export fails after making its folder and removes it, so a second one fails
            // for the same reason (its first article was begun), not for an existing folder.
            for (int run = 0; run < 2; run++)
            {
                var issueExport = new PaperAudioService(kioskStore, settingsStore);
                var begun = new List<string>();
                issueExport.ServiceProcessChanged += begun.Add;
                Assert.Equal((1, true), await RunToCompletion(issueExport));
                Assert.Single(begun);
                Assert.Empty(Directory.GetFileSystemEntries(folder));
            }

            var stopped = new PaperAudioService(kioskStore, settingsStore);
            // Stop is called from the ServiceStarted handler; the export still completes exactly
            // once and leaves no folder behind.
            Assert.Equal((1, true), await RunToCompletion(stopped, stopped.Stop));
            Assert.False(stopped.IsExecuting);
            Assert.Empty(Directory.GetFileSystemEntries(folder));
        }
        finally
        {
            settingsStore.AudioOutputFolder = outputFolder;
            Directory.Delete(folder, true);
        }
    }
}
