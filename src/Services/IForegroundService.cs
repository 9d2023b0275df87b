/*
 * Contract for a titled service that can be started and stopped and reports whether it is running.
 */
namespace WelneZa.Services;

public interface IForegroundService
{
    string Title { get; }
    bool IsExecuting { get; }

    void Start();
    void Stop();
}
