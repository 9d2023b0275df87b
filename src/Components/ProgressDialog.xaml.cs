/*
 * Code-behind for the progress dialog control; it only loads its markup.
 */
using System.Windows.Controls;

namespace WelneZa.Components {
  public partial class ProgressDialog : UserControl {
    public ProgressDialog() {
      InitializeComponent();
    }
  }
}
