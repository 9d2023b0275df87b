using WelneZa.Models;
using WelneZa.Properties;
using WelneZa.Util;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace WelneZa.Controls
{
	/// <summary>
	/// Attached properties that display or speak status text and raise UI Automation live region
	/// events for screen readers.
	/// </summary>
	public class LiveSettingBindable
	{
		public static readonly DependencyProperty LiveTextProperty = DependencyProperty.RegisterAttached("LiveText", typeof(string), typeof(LiveSettingBindable), new UIPropertyMetadata(OnLiveTextPropertyChanged));
		public static string GetLiveText(DependencyObject dependencyObject)
		{
			return (string)dependencyObject.GetValue(LiveTextProperty);
		}

		public static void SetLiveText(DependencyObject dependencyObject, string value)
		{
			dependencyObject.SetValue(LiveTextProperty, value);
		}

		/// <summary>
		/// async void lets the message hide itself after a delay without blocking the property
		/// change.
		/// </summary>
		private static async void OnLiveTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is TextBlock textBlock)
			{
				textBlock.Visibility = Visibility.Visible;
				textBlock.Text = e.NewValue as string;

				// Trigger a LiveRegionChanged event
				var peer = UIElementAutomationPeer.FromElement(textBlock) ?? UIElementAutomationPeer.CreatePeerForElement(textBlock);
				peer?.RaiseAutomationEvent(AutomationEvents.LiveRegionChanged);

				// The text stays visible for 5 seconds; an earlier change's delay can hide a newer
				// message early.
				await Task.Delay(5000);

				textBlock.Visibility = Visibility.Hidden;
			}
		}

		public static object GetLiveRegion(DependencyObject dependencyObject)
		{
			return dependencyObject.GetValue(LiveRegionProperty);
		}

		public static void SetLiveRegion(DependencyObject dependencyObject, object value)
		{
			dependencyObject.SetValue(LiveRegionProperty, value);
		}
		public static readonly DependencyProperty LiveRegionProperty = DependencyProperty.RegisterAttached("LiveRegion", typeof(object), typeof(LiveSettingBindable), new UIPropertyMetadata(OnLiveRegionChanged));
		/// <summary>
		/// Raises a live region event on a ComboBox and, with the internal narrator enabled, also
		/// speaks the new value.
		/// </summary>
		private static async void OnLiveRegionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is ComboBox comboBox)
			{
				var peer = UIElementAutomationPeer.FromElement(comboBox) ?? UIElementAutomationPeer.CreatePeerForElement(comboBox);
				peer?.RaiseAutomationEvent(AutomationEvents.LiveRegionChanged);

				if (Settings.Default.EnableInternalNarrator)
				{
					try
					{
						// Passes true where other announcements pass false; a null value or speech
						// error is swallowed so a binding update never throws.
						SpeechAnnouncer.Instance.AnnounceTextWithSynthesizer(new SpeechAnnouncement { Text = e.NewValue.ToString() }, true);      // Narrate
					}
					catch (Exception)
					{
					}
				}
			}
		}
	}
}
