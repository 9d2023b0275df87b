/*
 * Single-method contract; SetSynthesizerCommand calls Navigate when the user asks to open voice
 * settings.
 */
namespace WelneZa.Services;

public interface INavigationService
{
    void Navigate();
}
