using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using WelneZa.Resources;

namespace WelneZa.Services;

/// <summary>
/// A long task that a dialog shows: Start runs the work on a worker thread, which reports progress,
/// and raises ServiceStarted and ServiceCompleted on the thread that started it. Every run ends
/// with exactly one ServiceCompleted, also one that failed or was stopped; then a message tells how
/// it went, except after a stop.
/// </summary>
public abstract class ForegroundServiceBase : IForegroundService
{
    private CancellationTokenSource _cancellation;

    public abstract string Title { get; }
    public bool IsExecuting { get; private set; }

    public event Action ServiceStarted;
    public event Action ServiceCompleted;
    public event Action<int> ServiceProgressChanged;
    public event Action<string> ServiceProcessChanged;

    public async void Start()
    {
        if (IsExecuting) return;
        IsExecuting = true;
        _cancellation = new CancellationTokenSource();
        string message = null, title = "MessageBoxTitleSuccess";
        try
        {
            ServiceStarted?.Invoke();
            message = await Task.Run(() => Run(_cancellation.Token));
        }
        catch (OperationCanceledException) { }
        catch (Exception e)
        {
            message = e.Message;
            title = "MessageBoxTitleWarning";
        }
        finally
        {
            IsExecuting = false;
            ServiceCompleted?.Invoke();
        }

        if (message != null)
        {
            try
            {
                ShowMessage(message, LocalizedStrings.Instance[title]);
            }
            catch (Exception) { }
        }
    }

    /// <summary>
    /// Asks the work to stop; the run still ends with ServiceCompleted.
    /// </summary>
    public void Stop()
    {
        _cancellation?.Cancel();
    }

    /// <summary>
    /// The work, on a worker thread; it returns the message shown on success.
    /// </summary>
    protected abstract string Run(CancellationToken cancellationToken);

    protected void ReportProgress(int percentage) => ServiceProgressChanged?.Invoke(percentage);

    protected void ReportProcess(string description) => ServiceProcessChanged?.Invoke(description);

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void ShowMessage(string message, string title)
    {
        MessageBox.Show(message, title);
    }
}
