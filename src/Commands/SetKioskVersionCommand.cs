using WelneZa.ViewModels;
using System.Reflection;

namespace WelneZa.Commands {
  public class SetKioskVersionCommand : CommandBase {
    private readonly InfoViewModel _infoViewModel;

    public SetKioskVersionCommand(InfoViewModel infoViewModel) {
      _infoViewModel = infoViewModel;
    }

    public override void Execute(object parameter) {
      AssemblyName assembly = Assembly.GetExecutingAssembly().GetName();
      _infoViewModel.VersionText = $"{assembly.Version.Major}.{assembly.Version.Minor}.{assembly.Version.Build}";
    }
  }
}
