/*
 * Pushes article text and display settings into a WPF WebBrowser through attached properties, with
 * each change callback scripting the loaded HTML document. Setting Body streams the text into the
 * browser, and once that load completes it reapplies font, zoom and theme so the new page keeps
 * the chosen look. The other callbacks act at once when a document body exists; otherwise they
 * wait for the next LoadCompleted through ExecuteAfterWebBrowserLoaded, which runs its task a
 * single time. MarkProgress paints or clears a highlight over the body text to follow read-aloud
 * progress.
 */
using WelneZa.Properties;
using WelneZa.Themes;
using WelneZa.Util;
using mshtml;
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Threading;

namespace WelneZa.Controls
{
    public class WebBrowserBindable
    {
        public static readonly DependencyProperty BodyProperty =
            DependencyProperty.RegisterAttached("Body", typeof(string), typeof(WebBrowserBindable), new PropertyMetadata(OnBodyChanged));

        public static string GetBody(DependencyObject obj) => (string)obj.GetValue(BodyProperty);

        public static void SetBody(DependencyObject obj, string value) => obj.SetValue(BodyProperty, value);

        /// <summary>
        /// Each new Body value is encoded as UTF-8 with its byte-order mark into a memory stream, so
        /// the browser, given no charset, reads accented letters right.
        /// The style handler is subscribed before navigating so it is in place for this load's
        /// LoadCompleted.
        /// </summary>
        private static async void OnBodyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (obj is not WebBrowser webBrowser)
            {
                return;
            }

            var stream = new MemoryStream(Encoding.UTF8.GetBytes("\uFEFF" + (string)e.NewValue));

            webBrowser.LoadCompleted += WebBrowserSetStyle;
            webBrowser.NavigateToStream(stream);
        }

        /// <summary>
        /// Runs once per Body load because it unsubscribes itself first. It then reapplies font,
        /// zoom and theme in that order, since the freshly loaded document carries none of the
        /// inline styles set on the previous one.
        /// </summary>
        private static async void WebBrowserSetStyle(object sender, NavigationEventArgs e)
        {
            if (sender is not WebBrowser webBrowser)
            {
                return;
            }

            webBrowser.LoadCompleted -= WebBrowserSetStyle;

            await ApplyFont(webBrowser);
            await ApplyZoom(webBrowser);
            await ApplyTheme(webBrowser);
        }

        /// <summary>
        /// ApplyFont inserts this value verbatim between single quotes in a script.
        /// </summary>
        public static readonly DependencyProperty FontProperty =
            DependencyProperty.RegisterAttached("Font", typeof(string), typeof(WebBrowserBindable),
                new PropertyMetadata(string.Empty, OnFontChanged));

        public static string GetFont(DependencyObject obj) => (string)obj.GetValue(FontProperty);

        public static void SetFont(DependencyObject obj, string value) => obj.SetValue(FontProperty, value);

        /// <summary>
        /// Does nothing while the browser has no HTML document, because the later Body load applies
        /// the current font anyway. With a document whose body is still null, it waits for
        /// LoadCompleted.
        /// </summary>
        private static async void OnFontChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (obj is not WebBrowser webBrowser) return;

            if (webBrowser.Document is not HTMLDocument doc) return;

            if (doc?.body == null)
            {
                ExecuteAfterWebBrowserLoaded(webBrowser, () => ApplyFont(webBrowser));
            }
            else
            {
                await ApplyFont(webBrowser);
            }
        }

        /// <summary>
        /// Reads the current attached value rather than the change arguments, so a deferred call
        /// applies whatever font is set when the load finishes.
        /// </summary>
        private static async Task ApplyFont(WebBrowser webBrowser)
        {
            var document = (HTMLDocument)webBrowser.Document;

            string font = GetFont(webBrowser);
            string js = "document.body.style.fontFamily = '" + font + "';";

            document?.parentWindow?.execScript(js);
        }

        public static readonly DependencyProperty ZoomProperty =
            DependencyProperty.RegisterAttached("Zoom", typeof(double), typeof(WebBrowserBindable),
                new PropertyMetadata(1.0, OnZoomChanged));

        public static double GetZoom(DependencyObject obj) => (double)obj.GetValue(ZoomProperty);

        public static void SetZoom(DependencyObject obj, double value) => obj.SetValue(ZoomProperty, value);

        private static async void OnZoomChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (obj is not WebBrowser webBrowser) return;

            if (webBrowser.Document is not HTMLDocument doc) return;

            if (doc?.body == null)
            {
                ExecuteAfterWebBrowserLoaded(webBrowser, () => ApplyZoom(webBrowser));
            }
            else
            {
                await ApplyZoom(webBrowser);
            }
        }

        /// <summary>
        /// Invariant formatting keeps the decimal point culture-neutral: a zoom of 1.25 is sent as
        /// '1.25' even where the UI culture writes 1,25.
        /// </summary>
        private static async Task ApplyZoom(WebBrowser webBrowser)
        {
            var htmlDocument = (HTMLDocument)webBrowser.Document;
            double zoom = GetZoom(webBrowser);

            string script = FormattableString.Invariant($"document.body.style.zoom = '{zoom}';");
            htmlDocument?.parentWindow?.execScript(script);
        }

        public static readonly DependencyProperty IsFocusedProperty =
            DependencyProperty.RegisterAttached("IsFocused", typeof(bool), typeof(WebBrowserBindable),
                new PropertyMetadata(false, OnIsFocusedChanged));

        public static bool GetIsFocused(DependencyObject obj) =>
            (bool)obj.GetValue(IsFocusedProperty);

        public static void SetIsFocused(DependencyObject obj, bool value) =>
            obj.SetValue(IsFocusedProperty, value);

        /// <summary>
        /// Unlike the style callbacks, this checks only for a null Document and runs on any change,
        /// including a switch to false; with no document it waits for the next load.
        /// </summary>
        private static async void OnIsFocusedChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (obj is not WebBrowser webBrowser)
            {
                return;
            }

            if (webBrowser.Document == null)
            {
                ExecuteAfterWebBrowserLoaded(webBrowser, () => SetFocus(webBrowser));
            }
            else
            {
                await SetFocus(webBrowser);
            }
        }

        /// <summary>
        /// Moves focus into the HTML document; the null-conditional call skips a missing document.
        /// </summary>
        private static async Task SetFocus(WebBrowser webBrowser)
        {
            var doc = (HTMLDocument)webBrowser.Document;

            doc?.focus();
        }

        public static readonly DependencyProperty IsHeadingFocusedProperty =
            DependencyProperty.RegisterAttached("IsHeadingFocused", typeof(bool), typeof(WebBrowserBindable),
                new PropertyMetadata(false, OnIsHeadingFocusedChanged));

        public static bool GetIsHeadingFocused(DependencyObject obj) =>
            (bool)obj.GetValue(IsHeadingFocusedProperty);

        public static void SetIsHeadingFocused(DependencyObject obj, bool value) =>
            obj.SetValue(IsHeadingFocusedProperty, value);

        private static async void OnIsHeadingFocusedChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (obj is not WebBrowser webBrowser)
            {
                return;
            }

            if (webBrowser.Document == null)
            {
                ExecuteAfterWebBrowserLoaded(webBrowser, () => SetFocusOnHeading(webBrowser));
            }
            else
            {
                await SetFocusOnHeading(webBrowser);
            }
        }

        /// <summary>
        /// Focus happens in two stages. First, script inside the page focuses the first h1. Then,
        /// once the dispatcher is idle, the WPF control takes focus and Ctrl+Home is sent so the
        /// caret starts at the top.
        /// </summary>
        private static async Task SetFocusOnHeading(WebBrowser webBrowser)
        {
            var doc = (HTMLDocument)webBrowser.Document;

            // A tabIndex of -1 lets the h1 take focus from script without adding it to the tab
            // order. Errors thrown by focus are swallowed so the script always finishes.
            string script = @"
                (function () {
                    var h1s = document.getElementsByTagName(""h1"");
                    if (h1s.length > 0 && h1s[0].focus) {
                        h1s[0].setAttribute(""tabIndex"", ""-1"");
                        try {
                            h1s[0].focus();
                        } catch (e) {}
                    }
                })();
            ";

            doc?.parentWindow?.execScript(script);
            // ApplicationIdle priority defers this until pending layout and input work have run.
            // SendWait sends the keystroke to the active window and waits until it is processed.
            await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                webBrowser.Focus();
                System.Windows.Forms.SendKeys.SendWait("^{HOME}"); // move caret to top of document
            }), DispatcherPriority.ApplicationIdle);
        }

        /// <summary>
        /// Holds a Theme enum value stored as an int, with Theme.System as the default.
        /// </summary>
        public static readonly DependencyProperty ThemeProperty =
            DependencyProperty.RegisterAttached("Theme", typeof(int), typeof(WebBrowserBindable), new PropertyMetadata((int)Theme.System, OnThemeChanged));

        public static int GetTheme(DependencyObject obj) => (int)obj.GetValue(ThemeProperty);

        public static void SetTheme(DependencyObject obj, int value) => obj.SetValue(ThemeProperty, value);

        private static async void OnThemeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not WebBrowser webBrowser) return;

            if (webBrowser.Document is not HTMLDocument doc) return;

            if (doc?.body == null)
            {
                ExecuteAfterWebBrowserLoaded(webBrowser, () => ApplyTheme(webBrowser));
            }
            else
            {
                await ApplyTheme(webBrowser);
            }
        }

        /// <summary>
        /// Lets a binding request a repaint with the current theme. Only a change to true acts, and
        /// since callbacks fire only when the value changes, the source must return to false before
        /// it can trigger again.
        /// </summary>
        public static readonly DependencyProperty ReloadThemeProperty =
            DependencyProperty.RegisterAttached("ReloadTheme", typeof(bool), typeof(WebBrowserBindable), new PropertyMetadata(false, OnReloadThemeChanged));

        public static bool GetReloadTheme(DependencyObject obj) =>
            (bool)obj.GetValue(ReloadThemeProperty);

        public static void SetReloadTheme(DependencyObject obj, bool value) =>
            obj.SetValue(ReloadThemeProperty, value);

        private static async void OnReloadThemeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not WebBrowser webBrowser) return;

            if (webBrowser.Document is not HTMLDocument doc) return;
            if ((bool)e.NewValue == false) return;

            if (doc?.body == null)
            {
                ExecuteAfterWebBrowserLoaded(webBrowser, () => ApplyTheme(webBrowser));
            }
            else
            {
                await ApplyTheme(webBrowser);
            }
        }

        /// <summary>
        /// System is resolved through ThemeService.IsSystemDarkMode to Dark or Light each time this
        /// runs, so a reload picks up the current answer.
        /// </summary>
        private static async Task ApplyTheme(WebBrowser webBrowser)
        {
            Theme theme = (Theme)GetTheme(webBrowser);

            if (theme == Theme.System)
            {
                theme = ThemeService.IsSystemDarkMode() ? Theme.Dark : Theme.Light;
            }

            string textColor, backgroundColor;

            // Any value outside the named cases gets the same colours as Light.
            switch (theme)
            {
                case Theme.HighContrast:
                    textColor = "#fff";
                    backgroundColor = "#000";

                    break;

                case Theme.Dark:
                    textColor = "#fff";
                    backgroundColor = "#242424";

                    break;

                case Theme.Light:
                    textColor = "#121212";
                    backgroundColor = "#fefefe";

                    break;

                default:
                    textColor = "#121212";
                    backgroundColor = "#fefefe";

                    break;
            }

            // Colours are set on the root html element rather than body, so under CSS root
            // background rules the background fills the whole canvas.
            var script = @"
                document.documentElement.style.backgroundColor = '" + backgroundColor + @"';
                document.documentElement.style.color = '" + textColor + @"';
            ";

            var doc = (HTMLDocument)webBrowser.Document;
            doc?.parentWindow?.execScript(script);

            // force a redraw, keeping the visibility that IsVisible set
            var visibility = webBrowser.Visibility;
            webBrowser.Visibility = Visibility.Hidden;
            webBrowser.Visibility = visibility;
        }

        /// <summary>
        /// Counts the characters of body text reached so far; 0 clears every highlight.
        /// </summary>
        public static readonly DependencyProperty MarkProgressProperty =
            DependencyProperty.RegisterAttached("MarkProgress", typeof(int), typeof(WebBrowserBindable), new PropertyMetadata(0, OnMarkProgressChanged));

        public static int GetMarkProgress(DependencyObject obj) => (int)obj.GetValue(MarkProgressProperty);

        public static void SetMarkProgress(DependencyObject obj, int value) => obj.SetValue(MarkProgressProperty, value);

        /// <summary>
        /// Casts its target directly, so it must be attached to a WebBrowser. A fresh body text
        /// range is built on every change and narrowed to the span that changed.
        /// </summary>
        private static void OnMarkProgressChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var browser = (WebBrowser)obj;

            int currentProgress = (int)e.NewValue;
            int oldProgress = (int)e.OldValue;

            var doc = (HTMLDocument)browser.Document;

            if (doc == null) return;


            var body = (IHTMLBodyElement)doc.body;
            if (body == null) return;

            var textRange = body.createTextRange();

            if (textRange == null)
                return;

            // A reset to zero clears the background of the whole body, whether or not marking is
            // enabled.
            if (currentProgress == 0)
            {
                // Moving by zero collapses the range to its start, and moveEnd by int.MaxValue
                // stretches it to the end of the body.
                textRange.move("character", 0);
                textRange.moveEnd("character", int.MaxValue);
                textRange.execCommand("BackColor", false, "transparent");

                return;
            }

            // With the MarkSpeechOutput setting off, every change other than a reset leaves the
            // page untouched.
            if (Settings.Default.MarkSpeechOutput)
            {
                // Forward progress repaints from the first character up to the new count, so going
                // from 10 to 25 paints characters 0 through 24 again.
                if (currentProgress >= oldProgress)
                {
                    textRange.move("character", 0);
                    textRange.moveEnd("character", currentProgress);

                    // Emulate Focus
                    if (SystemParameters.HighContrast)
                    {
                        // In high contrast mode the span is selected instead of coloured, so the
                        // system selection colours mark it.
                        textRange.select();
                        return;
                    }

                    textRange.execCommand("BackColor", false, "#ff0000");
                }
                else
                {
                    // Backward progress clears a span that starts at the new count. The range
                    // collapses at currentProgress, then its end moves oldProgress characters
                    // further, so going from 40 to 15 clears characters 15 through 54.
                    textRange.move("character", currentProgress);
                    textRange.moveEnd("character", oldProgress);
                    textRange.execCommand("BackColor", false, "transparent");
                }
            }
        }

        public static readonly DependencyProperty KeyDownCommandProperty =
            DependencyProperty.RegisterAttached("KeyDownCommand", typeof(ICommand), typeof(WebBrowserBindable), new PropertyMetadata(OnKeyDownCommandChanged));

        public static ICommand GetKeyDownCommand(DependencyObject obj) => (ICommand)obj.GetValue(KeyDownCommandProperty);

        public static void SetKeyDownCommand(DependencyObject obj, ICommand value) => obj.SetValue(KeyDownCommandProperty, value);

        /// <summary>
        /// The browser keeps one PreviewKeyDown handler, which runs the command bound now. The
        /// KeyEventArgs are passed as the parameter to both CanExecute and Execute.
        /// </summary>
        private static void OnKeyDownCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is WebBrowser wb)
            {
                wb.PreviewKeyDown -= OnPreviewKeyDown;
                wb.PreviewKeyDown += OnPreviewKeyDown;
            }
        }

        private static void OnPreviewKeyDown(object s, KeyEventArgs args)
        {
            if (GetKeyDownCommand((DependencyObject)s) is ICommand command && command.CanExecute(args))
                command.Execute(args);
        }

        public static readonly DependencyProperty IsVisibleProperty =
            DependencyProperty.RegisterAttached("IsVisible", typeof(bool), typeof(WebBrowserBindable), new PropertyMetadata(OnIsVisibleChanged));

        public static bool GetIsVisible(DependencyObject obj) => (bool)obj.GetValue(IsVisibleProperty);

        public static void SetIsVisible(DependencyObject obj, bool value) => obj.SetValue(IsVisibleProperty, value);

        /// <summary>
        /// Hidden rather than Collapsed keeps the browser's layout slot while it is not shown.
        /// </summary>
        private static void OnIsVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is WebBrowser wb)
            {
                var isVisible = (bool)e.NewValue;
                wb.Visibility = isVisible ? Visibility.Visible : Visibility.Hidden;
            }
        }

        /// <summary>
        /// The handler variable is declared first so the lambda can refer to itself and unsubscribe
        /// before running the task, which limits the task to the next LoadCompleted. Each call adds
        /// its own one-time handler.
        /// </summary>
        private static void ExecuteAfterWebBrowserLoaded(WebBrowser webBrowser, Func<Task> task)
        {
            LoadCompletedEventHandler? handler = null;

            handler = async (s, _) =>
            {
                webBrowser.LoadCompleted -= handler;
                await task();
            };

            webBrowser.LoadCompleted += handler;
        }
    }
}
