/*
 * Two attached properties push text to screen readers as live-region changes. LiveText shows a
 * TextBlock with the new text, raises the event and hides the block after five seconds; LiveRegion
 * raises the event for a ComboBox and, when the internal narrator setting is on, also speaks the
 * new value through SpeechAnnouncer, cutting off current speech.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace WelneZa.Controls
{
    public class LiveSettingBindable
    {
        public static readonly DependencyProperty LiveTextProperty =
            DependencyProperty.RegisterAttached("LiveText", typeof(string), typeof(LiveSettingBindable), new UIPropertyMetadata(OnLiveTextPropertyChanged));

        public static string GetLiveText(DependencyObject dependencyObject)
        {
            return (string)dependencyObject.GetValue(LiveTextProperty);
        }

        public static void SetLiveText(DependencyObject dependencyObject, string value)
        {
            dependencyObject.SetValue(LiveTextProperty, value);
        }

        /// <summary>
        /// async void lets the callback return at the await, and the continuation resumes on the UI
        /// thread. Only TextBlocks react, and setting the same text again raises no change.
        /// </summary>
        private static async void OnLiveTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TextBlock txtBlock)
            {
                txtBlock.Visibility = Visibility.Visible;
                txtBlock.Text = e.NewValue as string;
                // if we dont raise the event here, live region will get narrated x2
                var peer = UIElementAutomationPeer.FromElement(txtBlock) ?? UIElementAutomationPeer.CreatePeerForElement(txtBlock);
                peer?.RaiseAutomationEvent(AutomationEvents.LiveRegionChanged);

                await System.Threading.Tasks.Task.Delay(5000);

                // Hidden, unlike Collapsed, keeps the block's layout space, so surrounding content
                // does not shift. A newer text keeps the block shown for its own five seconds.
                if (Equals(GetLiveText(txtBlock), e.NewValue))
                    txtBlock.Visibility = Visibility.Hidden;
            }
        }

        public static readonly DependencyProperty LiveRegionProperty =
                    DependencyProperty.RegisterAttached("LiveRegion", typeof(object), typeof(LiveSettingBindable), new UIPropertyMetadata(OnLiveRegionChanged));

        public static object GetLiveRegion(DependencyObject dependencyObject)
        {
            return dependencyObject.GetValue(LiveRegionProperty);
        }

        public static void SetLiveRegion(DependencyObject dependencyObject, object value)
        {
            dependencyObject.SetValue(LiveRegionProperty, value);
        }

        /// <summary>
        /// Only combo boxes react; values set on other elements are stored but ignored.
        /// </summary>
        private static async void OnLiveRegionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ComboBox combo)
            {
                // if we dont raise the event here, live region will get narrated x2
                var peer = UIElementAutomationPeer.FromElement(combo) ?? UIElementAutomationPeer.CreatePeerForElement(combo);
                peer?.RaiseAutomationEvent(AutomationEvents.LiveRegionChanged);
                
                // The setting is read on every change; any exception while speaking, including one
                // from calling ToString on a null value, is dropped.
                if (Properties.Settings.Default.EnableInternalNarrator)
                {
                    try
                    {
                        await Util.SpeechAnnouncer.Instance.AnnounceTextWithSynthesizer(new Models.SpeechAnnouncement { Text = (e.NewValue.ToString()) }, interrupt: true);
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }
        }
    }
}
