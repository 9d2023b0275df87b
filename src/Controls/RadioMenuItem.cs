/*
 * Makes menu items act like radio buttons: a click unchecks the checked sibling that shares this
 * GroupName, checks this item, then runs the normal click handling.
 */
using System.Linq;
using System.Windows.Controls;

namespace WelneZa.Controls
{
    public class RadioMenuItem : MenuItem
    {
        public string? GroupName { get; set; }

        protected override void OnClick()
        {
            var parent = (ItemsControl)Parent;

            if (parent != null)
            {
                // Only the first checked match is cleared, and items whose GroupName is null all
                // form one group.
                var sameGroupMenuItem = parent.Items.OfType<RadioMenuItem>()
                    .FirstOrDefault(menuItem => menuItem.GroupName == GroupName && menuItem.IsChecked);

                if (sameGroupMenuItem != null)
                {
                    sameGroupMenuItem.IsChecked = false;
                }

                IsChecked = true;
            }

            base.OnClick();
        }
    }
}
