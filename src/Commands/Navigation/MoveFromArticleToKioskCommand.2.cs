using WelneZa.Stores;

namespace WelneZa.Commands.Navigation;

/// <summary>
/// Tells the kiosk store that focus should return from the article view to the kiosk.
/// </summary>
public class MoveFromArticleToKioskCommand : CommandBase
{
    private readonly KioskStore _kioskStore;

    public MoveFromArticleToKioskCommand(KioskStore kioskStore)
    {
        _kioskStore = kioskStore;
    }

    public override void Execute(object parameter)
    {
        _kioskStore.OnMoveFromArticleToKioskExecuted();
    }
}
