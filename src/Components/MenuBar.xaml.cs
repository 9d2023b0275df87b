/*
 * Code-behind for the menu bar control; it only loads its markup.
 */
using System.Windows.Controls;

namespace WelneZa.Components {
  public partial class MenuBar : UserControl {
    public MenuBar() {
      InitializeComponent();
    }
  }
}
