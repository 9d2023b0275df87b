/*
 * Code-behind for the zoom control; it only loads its markup.
 */
using System.Windows.Controls;

namespace WelneZa.Components {
  public partial class ZoomInOut : UserControl {
    public ZoomInOut() {
      InitializeComponent();
    }
  }
}
