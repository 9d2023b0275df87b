/*
 * Speaks the name of the control the user focuses or points at, wherever EnableAnnouncements is
 * set on an ancestor. Class handlers for keyboard focus, for hover on menu items and combo boxes,
 * and for mouse movement each check that flag first. Focus and hover go to Announce; mouse
 * movement climbs from the element under the pointer through TryAnnounce until one element has a
 * name. Both paths share _lastAnnounced and queue text with SpeechAnnouncer without interrupting
 * current speech.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using WelneZa.Util;
using WelneZa.Models;

namespace WelneZa.Controls
{
    public class AccessibilityBindable
    {
        /// <summary>
        /// Defaults to false; setting it on a container enables every visual descendant, because
        /// IsEnabledForElement walks ancestors instead of relying on value inheritance.
        /// </summary>
        public static readonly DependencyProperty EnableAnnouncementsProperty =
            DependencyProperty.RegisterAttached(
                "EnableAnnouncements",
                typeof(bool),
                typeof(AccessibilityBindable),
                new PropertyMetadata(false)
            );

        public static void SetEnableAnnouncements(DependencyObject element, bool value)
        {
            element.SetValue(EnableAnnouncementsProperty, value);
        }

        public static bool GetEnableAnnouncements(DependencyObject element)
        {
            return (bool)element.GetValue(EnableAnnouncementsProperty);
        }

        /// <summary>
        /// Walks visual parents from obj, returning true at the first FrameworkElement with the
        /// flag set and false once the root is passed.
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
        /// Runs once, on first use of this type, such as XAML touching EnableAnnouncementsProperty;
        /// until then no handler is registered, and once registered they stay for the life of the
        /// process.
        /// </summary>
        static AccessibilityBindable()
        {
            EventManager.RegisterClassHandler(
                typeof(UIElement),
                UIElement.GotKeyboardFocusEvent,
                new System.Windows.Input.KeyboardFocusChangedEventHandler(OnFocusChanged)
            );

            // Menu items and combo boxes are spoken on mouse enter because TryAnnounce skips them
            // during the mouse-move walk; true also delivers events already marked handled.
            EventManager.RegisterClassHandler(
                typeof(MenuItem),
                UIElement.MouseEnterEvent,
                new System.Windows.Input.MouseEventHandler((s, e) =>
                {
                    if (IsEnabledForElement((DependencyObject)s))
                        Announce(e.OriginalSource as DependencyObject);
                }),
                true
            );

            EventManager.RegisterClassHandler(
                typeof(ComboBox),
                UIElement.MouseEnterEvent,
                new System.Windows.Input.MouseEventHandler((s, e) =>
                {
                    if (IsEnabledForElement((DependencyObject)s))
                        Announce(e.OriginalSource as DependencyObject);
                }),
                true
            );

            // The preview event tunnels through every element on the route, so this runs several
            // times per move; _lastAnnounced stops the repeats.
            EventManager.RegisterClassHandler(
                typeof(UIElement),
                UIElement.PreviewMouseMoveEvent,
                new System.Windows.Input.MouseEventHandler(OnPreviewMouseMove),
                handledEventsToo: true
            );
        }
        private static void OnFocusChanged(
            object sender,
            System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            if (IsEnabledForElement((DependencyObject)sender))
                Announce(e.NewFocus as DependencyObject);
        }

        private static void OnPreviewMouseMove(
            object sender,
            System.Windows.Input.MouseEventArgs e)
        {
            if (!IsEnabledForElement((DependencyObject)sender))
                return;

            // The walk starts at the element directly under the pointer, not the sender, so every
            // call on the route starts from the same deepest element.
            var direct = System.Windows.Input.Mouse.DirectlyOver as DependencyObject;
            if (direct == null)
                return;

            AnnounceFromVisual(direct);
        }

        private static void AnnounceFromVisual(DependencyObject start)
        {
            DependencyObject current = start;

            while (current != null)
            {
                if (TryAnnounce(current))
                    return;

                current = GetParentSafe(current);
            }
        }

        /// <summary>
        /// VisualTreeHelper.GetParent accepts only Visual or Visual3D, so content elements such as
        /// text runs go through ContentOperations and then their logical parent; a FrameworkElement
        /// with no visual parent falls back to its logical Parent.
        /// </summary>
        private static DependencyObject GetParentSafe(DependencyObject obj)
        {
            if (obj == null)
                return null;

            if (obj is System.Windows.Media.Visual || obj is System.Windows.Media.Media3D.Visual3D)
            {
                var p = VisualTreeHelper.GetParent(obj);
                if (p != null) return p;
            }

            if (obj is ContentElement ce)
            {
                var p = System.Windows.ContentOperations.GetParent(ce);
                if (p != null) return p;

                if (ce is FrameworkContentElement fce)
                    return fce.Parent;
            }

            if (obj is FrameworkElement fe)
                return fe.Parent;

            return null;
        }

        /// <summary>
        /// The element spoken last; only one is kept, so leaving an element and returning after
        /// another speaks it again.
        /// </summary>
        static DependencyObject _lastAnnounced;

        private static void Announce(DependencyObject element)
        {
            if (element == null || element == _lastAnnounced)
                return;

            // A label named through LabeledBy wins; with no label, GetLabeledBy gives null and
            // GetAccessibleName returns null for it.
            var localizedLabelText = GetAccessibleName(AutomationProperties.GetLabeledBy(element));
            if (localizedLabelText != null)
            {
                _lastAnnounced = element;
                SpeechAnnouncer.Instance.AnnounceTextWithSynthesizer(new SpeechAnnouncement
                {
                    Text = localizedLabelText
                }, interrupt: false);
                return;
            }

            // Otherwise the name falls back from AutomationProperties.Name to the automation
            // peer's name, then to a combo box's selected item text; with none, nothing is spoken
            // and _lastAnnounced is unchanged.
            var name = AutomationProperties.GetName(element);
            if (string.IsNullOrWhiteSpace(name))
                name = GetAccessibleName(element);
            if (string.IsNullOrWhiteSpace(name) && element is ComboBox combo)
                name = combo.SelectedItem?.ToString();

            if (string.IsNullOrWhiteSpace(name))
                return;

            _lastAnnounced = element;
            SpeechAnnouncer.Instance.AnnounceTextWithSynthesizer(new SpeechAnnouncement
            {
                Text = name
            }, interrupt: false);
        }

        private static bool TryAnnounce(DependencyObject element)
        {
            // Returning true ends the ancestor walk, so moving within the element just spoken
            // neither repeats it nor reaches its ancestors.
            if (element == _lastAnnounced)
                return true;

            if (element is not UIElement ui)
                return false;

            // ignore wrappers!!
            if (ui is Border || ui is Grid || ui is ContentPresenter ||
                ui is DockPanel || ui is StackPanel ||
                ui is System.Windows.Documents.AdornerDecorator ||
                ui is MainWindow ||
                ui is MenuItem ||
                ui is ComboBox)
                return false;

            // Controls with Focusable false are passed over; elements that are not Controls, such
            // as text blocks, are kept, so a button's caption text can be spoken before the button
            // itself.
            var focusable = (ui as Control)?.Focusable;
            if (focusable != null && !focusable.Value)
                return false;

            var name = AutomationProperties.GetName(element);
            if (string.IsNullOrWhiteSpace(name))
                name = GetAccessibleName(element);

            if (string.IsNullOrWhiteSpace(name))
                return false;

            _lastAnnounced = element;
            SpeechAnnouncer.Instance.AnnounceTextWithSynthesizer(new SpeechAnnouncement
            {
                Text = name
            }, interrupt: false);

            return true;
        }

        /// <summary>
        /// Reuses the element's automation peer or creates one and returns its GetName; anything
        /// that is not a UIElement yields null.
        /// </summary>
        private static string? GetAccessibleName(DependencyObject element)
        {
            if (element is not UIElement uiElement)
                return null;

            var peer = UIElementAutomationPeer.FromElement(uiElement)
                       ?? UIElementAutomationPeer.CreatePeerForElement(uiElement);

            return peer?.GetName();
        }
    }
}
