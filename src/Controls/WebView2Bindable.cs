/*
 * Drives a WebView2 control through attached properties: content, font, zoom, dark mode and focus
 * are each pushed into the page by running script. Content goes into a fixed base page whose live
 * region is replaced on each change. The other callbacks run their script at once when
 * CoreWebView2 exists and otherwise wait for the next NavigationCompleted. Only the content
 * callback awaits EnsureCoreWebView2Async; the others rely on the core having been started
 * elsewhere.
 */
using WelneZa.Themes;
using WelneZa.Util;
using Microsoft.Web.WebView2.Wpf;
using System;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace WelneZa.Controls
{
    public class WebView2Bindable
    {
        public static readonly DependencyProperty WebViewContentProperty =
            DependencyProperty.RegisterAttached("WebViewContent", typeof(string), typeof(WebView2Bindable), new PropertyMetadata(OnWebViewContentChanged));

        public static string GetWebViewContent(DependencyObject obj) => (string)obj.GetValue(WebViewContentProperty);

        public static void SetWebViewContent(DependencyObject obj, string value) => obj.SetValue(WebViewContentProperty, value);

        /// <summary>
        /// One entry per control: its first content change navigates to the base document, and
        /// every change waits for that page to load.
        /// </summary>
        private static readonly ConditionalWeakTable<WebView2, Task> baseDocumentLoads = new();

        /// <summary>
        /// The empty element with id content is the only part later changes touch. aria-live=polite
        /// asks assistive technology to announce new content when it is idle.
        /// </summary>
        private static string baseDocument = @"
            <!DOCTYPE html>
            <html>
            <head></head>
            <body>
                <article>
                    <div role=""region"" aria-live=""polite"" id=""content""></div>
                </article>
            </body>
            </html>";

        /// <summary>
        /// Order matters: the core must exist before NavigateToString, and the base page has
        /// loaded before the script that fills its content element.
        /// </summary>
        private static async void OnWebViewContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not WebView2 webView2) return;

            if (webView2.CoreWebView2 == null)
            {
                await webView2.EnsureCoreWebView2Async();
            }

            if (!baseDocumentLoads.TryGetValue(webView2, out Task baseDocumentLoaded))
            {
                var loaded = new TaskCompletionSource();
                ExecuteAfterWebViewLoaded(webView2, () => { loaded.SetResult(); return Task.CompletedTask; });
                webView2.NavigateToString(baseDocument);
                baseDocumentLoads.Add(webView2, baseDocumentLoaded = loaded.Task);
            }
            await baseDocumentLoaded;

            var content = (string)e.NewValue;

            // JsonSerializer.Serialize turns the content into a quoted, escaped JavaScript string
            // literal, so quotes and line breaks in the HTML cannot end the script early.
            // innerHTML then parses the markup as HTML.
            await webView2.ExecuteScriptAsync(@"
                document.getElementById('content').innerHTML = " + JsonSerializer.Serialize(content) + @";
            ");
        }

        /// <summary>
        /// Defaults to Arial; ApplyFont places the name verbatim between single quotes in the
        /// script.
        /// </summary>
        public static readonly DependencyProperty WebViewFontProperty =
            DependencyProperty.RegisterAttached("WebViewFont", typeof(string), typeof(WebView2Bindable), new PropertyMetadata("Arial", OnWebViewFontChanged));

        public static string GetWebViewFont(DependencyObject obj) => (string)obj.GetValue(WebViewFontProperty);

        public static void SetWebViewFont(DependencyObject obj, string value) => obj.SetValue(WebViewFontProperty, value);

        private static async void OnWebViewFontChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is WebView2 wv)
            {
                if (wv.CoreWebView2 == null)
                {
                    ExecuteAfterWebViewLoaded(wv, () => ApplyFont(wv));
                }
                else
                {
                    await ApplyFont(wv);
                }
            }
        }

        private static async Task ApplyFont(WebView2 webView2)
        {
            var font = GetWebViewFont(webView2);

            var js = $"document.body.style.fontFamily = '{font}';";
            await webView2.CoreWebView2.ExecuteScriptAsync(js);
        }

        public static readonly DependencyProperty WebViewZoomProperty =
            DependencyProperty.RegisterAttached("WebViewZoom", typeof(double), typeof(WebView2Bindable), new PropertyMetadata(1.0, OnWebViewZoomChanged));

        public static double GetWebViewZoom(DependencyObject obj) => (double)obj.GetValue(WebViewZoomProperty);

        public static void SetWebViewZoom(DependencyObject obj, double value) => obj.SetValue(WebViewZoomProperty, value);

        private static async void OnWebViewZoomChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is WebView2 wv)
            {
                if (wv.CoreWebView2 == null)
                {
                    ExecuteAfterWebViewLoaded(wv, () => ApplyZoom(wv));
                }
                else
                {
                    await ApplyZoom(wv);
                }
            }
        }

        /// <summary>
        /// Invariant formatting keeps a dot as the decimal separator, so 1.5 is sent as '1.5' under
        /// any culture.
        /// </summary>
        private static async Task ApplyZoom(WebView2 webView2)
        {
            var zoom = GetWebViewZoom(webView2);

            string js = FormattableString.Invariant($"document.body.style.zoom = '{zoom}';");
            await webView2.CoreWebView2.ExecuteScriptAsync(js);
        }

        public static readonly DependencyProperty IsDarkModeProperty =
            DependencyProperty.RegisterAttached("IsDarkMode", typeof(bool), typeof(WebView2Bindable), new PropertyMetadata(false, OnIsDarkModeChanged));

        public static bool GetIsDarkMode(DependencyObject obj) => (bool)obj.GetValue(IsDarkModeProperty);

        public static void SetIsDarkMode(DependencyObject obj, bool value) => obj.SetValue(IsDarkModeProperty, value);

        private static async void OnIsDarkModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is WebView2 wv)
            {
                if (wv.CoreWebView2 == null)
                {
                    ExecuteAfterWebViewLoaded(wv, () => ApplyColors(wv));
                }
                else
                {
                    await ApplyColors(wv);
                }
            }
        }

        /// <summary>
        /// True swaps the text and background colours used for false, and both are set on the root
        /// element so the background covers the whole page.
        /// </summary>
        private static async Task ApplyColors(WebView2 webView2)
        {
            bool isDark = GetIsDarkMode(webView2);

            var textColor = isDark ? "#fff" : "#121212";
            var backgroundColor = isDark ? "#121212" : "#fff";

            var js = @"
                document.documentElement.style.backgroundColor = '" + backgroundColor + @"';
                document.documentElement.style.color = '" + textColor + @"';
            ";

            await webView2.CoreWebView2.ExecuteScriptAsync(js);
        }

        public static readonly DependencyProperty IsFocusedProperty =
    DependencyProperty.RegisterAttached("IsFocused", typeof(bool), typeof(WebView2Bindable),
        new PropertyMetadata(false, OnIsFocusedChanged));

        public static bool GetIsFocused(DependencyObject obj) => (bool)obj.GetValue(IsFocusedProperty);

        public static void SetIsFocused(DependencyObject obj, bool value) => obj.SetValue(IsFocusedProperty, value);

        /// <summary>
        /// Only a switch to true moves the focus.
        /// </summary>
        private static async void OnIsFocusedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is WebView2 wv && (bool)e.NewValue)
            {
                if (wv.CoreWebView2 == null)
                {
                    ExecuteAfterWebViewLoaded(wv, () => ApplyFocus(wv));
                }
                else
                {
                    await ApplyFocus(wv);
                }
            }
        }

        /// <summary>
        /// WPF focus and keyboard focus move to the control first, then script focuses the page
        /// body so focus lands inside the document.
        /// </summary>
        private static async Task ApplyFocus(WebView2 webView2)
        {
            webView2.Focus();
            Keyboard.Focus(webView2);

            var js = @"document.body.focus();";
            await webView2.ExecuteScriptAsync(js);
        }

        /// <summary>
        /// The handler removes itself, so the task runs on the next NavigationCompleted only; each
        /// call adds its own handler.
        /// </summary>
        private static void ExecuteAfterWebViewLoaded(WebView2 webView2, Func<Task> task)
        {
            EventHandler<Microsoft.Web.WebView2.Core.CoreWebView2NavigationCompletedEventArgs>? handler = null;

            handler = async (s, _) =>
            {
                webView2.NavigationCompleted -= handler;
                await task();
            };

            webView2.NavigationCompleted += handler;
        }
    }
}
