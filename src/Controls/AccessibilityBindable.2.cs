using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media; // For VisualTreeHelper
using System.Windows.Media.Media3D;
using WelneZa.Models;
using WelneZa.Util;

namespace WelneZa.Controls
{
	/// <summary>
	/// Speaks focused or hovered controls inside any element tree where EnableAnnouncements is set
	/// to true.
	/// </summary>
	public class AccessibilityBindable
	{
		public static readonly DependencyProperty EnableAnnouncementsProperty =
			DependencyProperty.RegisterAttached("EnableAnnouncements", typeof(bool), typeof(AccessibilityBindable), new PropertyMetadata(false));

		/// <summary>
		/// Remembers the element spoken last so repeated focus or mouse moves over it stay silent.
		/// </summary>
		private static DependencyObject _lastAnnounced = null;

		public static void SetEnableAnnouncements(DependencyObject element, bool value)
		{
			element.SetValue(EnableAnnouncementsProperty, value);
		}

		public static bool GetEnableAnnouncements(DependencyObject element)
		{
			return (bool)element.GetValue(EnableAnnouncementsProperty);
		}

		/// <summary>
		/// Walks up the visual tree, so enabling the property on a window covers all its
		/// descendants.
		/// </summary>
		private static bool IsEnabledForElement(DependencyObject obj)
		{
			while (obj != null)
			{
				if (obj is FrameworkElement fe && GetEnableAnnouncements(fe))
					return true;
				obj = VisualTreeHelper.GetParent(obj);
			}
			return false;
		}

		/// <summary>
		/// Class handlers are registered once for every UIElement in the process; the attached
		/// property only gates whether they speak.
		/// </summary>
		static AccessibilityBindable()
		{
			EventManager.RegisterClassHandler(
				typeof(UIElement),
				UIElement.GotKeyboardFocusEvent,
				new KeyboardFocusChangedEventHandler(OnFocusChanged)
			);

			// MenuItem and ComboBox get their own hover handling and are skipped by TryAnnounce;
			// handledEventsToo makes the handler run even after the control marks the event
			// handled.
			EventManager.RegisterClassHandler(
				typeof(MenuItem),
				UIElement.MouseEnterEvent,
				new MouseEventHandler((s, e) =>
				{
					if (IsEnabledForElement((DependencyObject)s))
						Announce(e.OriginalSource as DependencyObject);
				}),
				true
			);

			EventManager.RegisterClassHandler(
				typeof(ComboBox),
				UIElement.MouseEnterEvent,
				new MouseEventHandler((s, e) =>
				{
					if (IsEnabledForElement((DependencyObject)s))
						Announce(e.OriginalSource as DependencyObject);
				}),
				true
			);

			EventManager.RegisterClassHandler(
				typeof(UIElement),
				UIElement.PreviewMouseMoveEvent,
				new MouseEventHandler(OnPreviewMouseMove),
				true
			);
		}

		private static void OnFocusChanged(object sender, KeyboardFocusChangedEventArgs e)
		{
			if (IsEnabledForElement((DependencyObject)sender))
			{
				Announce(e.NewFocus as DependencyObject);
			}
		}

		private static void OnPreviewMouseMove(object sender, MouseEventArgs e)
		{
			if (!IsEnabledForElement((DependencyObject)sender))
				return;

			// Uses the element directly under the pointer, not the sender, since the preview event
			// is raised on every ancestor.
			var pos = Mouse.DirectlyOver as DependencyObject;
			if (pos == null) return;

			AnnounceFromVisual(pos);
		}

		private static void AnnounceFromVisual(DependencyObject start)
		{
			var current = start;
			while (current != null)
			{
				if (TryAnnounce(current))
					return;

				current = GetParentSafe(current);
			}
		}

		/// <summary>
		/// Content elements such as Run or Hyperlink have no visual parent, so the logical tree is
		/// used to keep climbing.
		/// </summary>
		private static DependencyObject GetParentSafe(DependencyObject obj)
		{
			if (obj == null)
				return null;

			// Query: ist das ein Visual?
			if (obj is Visual || obj is Visual3D)
			{
				var parent = VisualTreeHelper.GetParent(obj);
				if (parent != null)
					return parent;
			}

			// Query: Logische Ebene
			if (obj is ContentElement ce)
			{
				var logicalParent = ContentOperations.GetParent(ce);
				if (logicalParent != null)
					return logicalParent;

				// Fallback für FrameworkContentElements (FlowDocument)
				if (ce is FrameworkContentElement fce)
					return fce.Parent;
			}

			// Fallback für FrameworkElement
			if (obj is FrameworkElement fe)
			{
				return fe.Parent;
			}

			// Absolutes Ende
			return null;
		}

		private static void Announce(DependencyObject element)
		{
			// Repeated events for the same element produce no new speech.
			if (element == null || element == _lastAnnounced)
				return;

			// A LabeledBy target takes precedence over the element's own name.
			var labelSource = AutomationProperties.GetLabeledBy(element);
			if (labelSource != null)
			{
				var labelText = GetAccessibleName(labelSource);
				if (labelText != null)
				{
					_lastAnnounced = element;
					SpeechAnnouncer.Instance.AnnounceTextWithSynthesizer(new SpeechAnnouncement { Text = labelText }, false);
					return;
				}
			}

			var name = AutomationProperties.GetName(element);
			if (string.IsNullOrWhiteSpace(name))
				name = GetAccessibleName(element);

			// A ComboBox without a name falls back to its selected item's text.
			if (string.IsNullOrWhiteSpace(name) &&
				element is ComboBox cb &&
				cb.SelectedItem != null)
			{
				name = cb.SelectedItem.ToString();
			}

			if (string.IsNullOrWhiteSpace(name))
				return;

			_lastAnnounced = element;
			SpeechAnnouncer.Instance.AnnounceTextWithSynthesizer(new SpeechAnnouncement { Text = name }, false);
		}

		/// <summary>
		/// Returning true stops AnnounceFromVisual from climbing further, including when the
		/// element was already spoken.
		/// </summary>
		private static bool TryAnnounce(DependencyObject element)
		{
			if (element == _lastAnnounced)
				return true;

			if (element is not UIElement uiElement)
				return false;

			// Skip layout containers
			if (uiElement is Border || uiElement is Grid || uiElement is ContentPresenter ||
				uiElement is DockPanel || uiElement is StackPanel ||
				uiElement is AdornerDecorator ||
				uiElement is MainWindow ||
				uiElement is MenuItem ||
				uiElement is ComboBox)
				return false;

			// Skip non-focusable controls
			if (uiElement is Control ctrl && !ctrl.Focusable)
				return false;

			// Accessible name via Automation
			string name = AutomationProperties.GetName(element);

			// If nothing, use the automation peer's name
			if (string.IsNullOrWhiteSpace(name))
				name = GetAccessibleName(element);

			if (string.IsNullOrWhiteSpace(name))
				return false;

			_lastAnnounced = element;
			SpeechAnnouncer.Instance.AnnounceTextWithSynthesizer(new SpeechAnnouncement { Text = name }, false);
			return true;
		}

		private static string GetAccessibleName(DependencyObject element)
		{
			if (element is not UIElement uiElement)
				return null;

			// Reuses an existing automation peer when there is one, otherwise creates it.
			AutomationPeer peer =
				UIElementAutomationPeer.FromElement(uiElement) ??
				UIElementAutomationPeer.CreatePeerForElement(uiElement);

			return peer?.GetName();
		}
	}
}
