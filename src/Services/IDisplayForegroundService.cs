/*
 * Contract for a service that can be started and stopped and reports whether it is running.
 */
namespace WelneZa.Services;

public interface IDisplayForegroundService
{
    bool IsExecuting { get; }

    void StartService();
    void StopService();
}
