/*
 * Hands the move from the article view back to the kiosk to the kiosk store's
 * InvokeMoveFromArticleToKioskExecuted, ignoring the parameter.
 */
using WelneZa.Stores;

namespace WelneZa.Commands.Navigation
{
    public class MoveFromArticleToKioskCommand : CommandBase
    {
        private readonly KioskStore _kioskStore;

        public MoveFromArticleToKioskCommand(KioskStore kioskStore)
        {
            _kioskStore = kioskStore;
        }

        public override void Execute(object parameter)
        {
            _kioskStore.InvokeMoveFromArticleToKioskExecuted();
        }
    }
}
