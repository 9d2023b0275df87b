/*
 * Code-behind for the announcements list control; it only loads its markup.
 */
using System.Windows.Controls;

namespace WelneZa.Components {
  public partial class AnnouncementsList : UserControl {
    public AnnouncementsList() {
      InitializeComponent();
    }
  }
}
