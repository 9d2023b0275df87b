using Microsoft.Web.WebView2.Wpf;
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WelneZa.Controls
{
    /// <summary>
    /// Workaround for missing properties
    /// </summary>
    public class WebView2Bindable
    {
        /// <summary>
        /// Attached property holding HTML for the content region; each change is pushed into the
        /// page by script rather than by reloading the whole document.
        /// </summary>
        public static readonly DependencyProperty WebViewContentProperty =
            DependencyProperty.RegisterAttached("WebViewContent", typeof(string), typeof(WebView2Bindable), new PropertyMetadata(OnWebViewContentChanged));

        public static string GetWebViewContent(DependencyObject obj)
        {
            return (string)obj.GetValue(WebViewContentProperty);
        }

        public static void SetWebViewContent(DependencyObject obj, string value)
        {
            obj.SetValue(WebViewContentProperty, value);
        }

        private static bool isBaseDocumentSet = false;

        /// <summary>
        /// Shell page with a polite live region, so screen readers announce new content without a
        /// reload moving their focus.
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
        /// Creates the WebView2 core on first use, loads the shell page once, then replaces only
        /// the region's inner HTML.
        /// </summary>
        private static async void OnWebViewContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not WebView2 webView2)
                return;

            if (webView2.CoreWebView2 == null)
                await webView2.EnsureCoreWebView2Async();

            // The flag is static, so it is shared by every WebView2 that uses this property.
            if (!isBaseDocumentSet)
            {

                webView2.NavigateToString(baseDocument);

                // Set flag to true, so the base document will not be set again
                isBaseDocumentSet = true;
            }

            var html = (string)e.NewValue;
            // The HTML is serialized as a JSON string literal, so quotes and line breaks in it
            // cannot end the script string.
            await webView2.ExecuteScriptAsync($@"
                document.getElementById('content').innerHTML = {System.Text.Json.JsonSerializer.Serialize(html)};
            ");
        }



        /// <summary>
        /// Font family applied to the page body; defaults to Arial.
        /// </summary>
        public static readonly DependencyProperty WebViewFontProperty =
            DependencyProperty.RegisterAttached("WebViewFont", typeof(string), typeof(WebView2Bindable),
            new PropertyMetadata("Arial", OnWebViewFontChanged));
        public static string GetWebViewFont(DependencyObject obj) => (string)obj.GetValue(WebViewFontProperty);
        public static void SetWebViewFont(DependencyObject obj, string value) => obj.SetValue(WebViewFontProperty, value);

        private static async void OnWebViewFontChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not WebView2 webView2) 
                return;

            // Before the core exists the body is not there yet, so the font is applied after the
            // next navigation completes.
            if (webView2.CoreWebView2 == null)
                ExecuteAfterWebViewLoaded(webView2, () => ApplyFont(webView2));
            else
                await ApplyFont(webView2);
        }


        private static async Task ApplyFont(WebView2 webView2)
        {
            string font = GetWebViewFont(webView2);
            // Serializing the font name quotes it as a JavaScript string.
            var script = $"document.body.style.fontFamily = {System.Text.Json.JsonSerializer.Serialize(font)};";
            await webView2.CoreWebView2.ExecuteScriptAsync(script);
        }

        /// <summary>
        /// Body zoom factor, where 1.0 means unscaled.
        /// </summary>
        public static readonly DependencyProperty WebViewZoomProperty =
            DependencyProperty.RegisterAttached("WebViewZoom", typeof(double), typeof(WebView2Bindable), new PropertyMetadata(1.0, OnWebViewZoomChanged));
        public static double GetWebViewZoom(DependencyObject obj) => (double)obj.GetValue(WebViewZoomProperty);
        public static void SetWebViewZoom(DependencyObject obj, double value) => obj.SetValue(WebViewZoomProperty, value);

        private static async void OnWebViewZoomChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not WebView2 webView2) 
                return;

            if (webView2.CoreWebView2 == null)
                ExecuteAfterWebViewLoaded(webView2, () => ApplyZoom(webView2));
            else
                await ApplyZoom(webView2);
        }

        private static async Task ApplyZoom(WebView2 webView2)
        {
            double zoom = GetWebViewZoom(webView2);
            // Invariant culture keeps the decimal point, so 1.5 is written as '1.5' and never as
            // '1,5'.
            var script = $"document.body.style.zoom = '{zoom.ToString(CultureInfo.InvariantCulture)}';";
            await webView2.CoreWebView2.ExecuteScriptAsync(script);
        }



        public static readonly DependencyProperty IsDarkModeProperty =
            DependencyProperty.RegisterAttached("IsDarkMode", typeof(bool), typeof(WebView2Bindable), new PropertyMetadata(false, OnIsDarkModeChanged));
        public static bool GetIsDarkMode(DependencyObject obj) => (bool)obj.GetValue(IsDarkModeProperty);
        public static void SetIsDarkMode(DependencyObject obj, bool value) => obj.SetValue(IsDarkModeProperty, value);


        private static async void OnIsDarkModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not WebView2 webView2) 
                return;

            if (webView2.CoreWebView2 == null)
                ExecuteAfterWebViewLoaded(webView2, () => ApplyColors(webView2));
            else
                await ApplyColors(webView2);
        }

        /// <summary>
        /// Colours are set on the root element so they also cover the area outside the body.
        /// </summary>
        private static async Task ApplyColors(WebView2 webView2)
        {
            bool isDarkMode = GetIsDarkMode(webView2);

            string textColor = isDarkMode ? "#fff" : "#121212";
            string backgroundColor = isDarkMode ? "#121212" : "#fff";

            var script = $@"
                document.documentElement.style.backgroundColor = '{backgroundColor}';
                document.documentElement.style.color = '{textColor}';
            ";
            await webView2.CoreWebView2.ExecuteScriptAsync(script);
        }




        public static readonly DependencyProperty IsFocusedProperty =
            DependencyProperty.RegisterAttached("IsFocused", typeof(bool), typeof(WebView2Bindable), new PropertyMetadata(false, OnIsFocusedChanged));
        public static bool GetIsFocused(DependencyObject obj) => (bool)obj.GetValue(IsFocusedProperty);
        public static void SetIsFocused(DependencyObject obj, bool value) => obj.SetValue(IsFocusedProperty, value);


        private static async void OnIsFocusedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not WebView2 webView2) 
                return;

            if (webView2.CoreWebView2 == null)
                ExecuteAfterWebViewLoaded(webView2, () => ApplyFocus(webView2));
            else
                await ApplyFocus(webView2);
        }

        /// <summary>
        /// WPF keyboard focus moves to the control first, then the page body takes focus inside it.
        /// </summary>
        private static async Task ApplyFocus(WebView2 webView2)
        {
            // Set focus on WebView HTML content
            webView2.Focus();
            Keyboard.Focus(webView2);

            var script = "document.body.focus();";

            await webView2.ExecuteScriptAsync(script);
        }


        /// <summary>
        /// Runs the task once, on the first NavigationCompleted only; the handler removes itself
        /// before awaiting the task.
        /// </summary>
        private static void ExecuteAfterWebViewLoaded(WebView2 webView2, Func<Task> task)
        {
            EventHandler<Microsoft.Web.WebView2.Core.CoreWebView2NavigationCompletedEventArgs> handler = null;
            handler = async (s, _) =>
            {
                webView2.NavigationCompleted -= handler;
                await task();
            };
            webView2.NavigationCompleted += handler;
        }
    }
}
