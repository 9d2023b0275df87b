using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using WelneZa.Properties;
using mshtml;

namespace WelneZa.Controls;

/// <summary>
/// Attached properties that drive a WebBrowser's MSHTML document: content, font, zoom, focus,
/// clicking by tag and read-aloud highlighting.
/// </summary>
public class WebBrowserBindable
{
    public static readonly DependencyProperty BodyProperty =
        DependencyProperty.RegisterAttached("Body", typeof(string), typeof(WebBrowserBindable),
                                            new PropertyMetadata(OnBodyChanged));

    public static readonly DependencyProperty FontProperty =
        DependencyProperty.RegisterAttached("Font", typeof(string), typeof(WebBrowserBindable),
                                            new PropertyMetadata(string.Empty, OnFontChanged));

    public static readonly DependencyProperty ZoomProperty =
        DependencyProperty.RegisterAttached("Zoom", typeof(double), typeof(WebBrowserBindable),
                                            new PropertyMetadata(1.0, OnZoomChanged));

    public static readonly DependencyProperty IsFocusedProperty =
        DependencyProperty.RegisterAttached("IsFocused", typeof(bool), typeof(WebBrowserBindable),
                                            new PropertyMetadata(false, OnIsFocusedChanged));

    public static readonly DependencyProperty SelectedElementProperty =
        DependencyProperty.RegisterAttached("SelectedElement", typeof(string), typeof(WebBrowserBindable),
                                            new PropertyMetadata(string.Empty, OnSelectedElementChanged));

    public static readonly DependencyProperty MarkProgressProperty =
        DependencyProperty.RegisterAttached("MarkProgress", typeof(int), typeof(WebBrowserBindable),
                                            new PropertyMetadata(0, OnMarkProgressChanged));

    public static string GetBody(DependencyObject obj)
    {
        return (string) obj.GetValue(BodyProperty);
    }

    public static void SetBody(DependencyObject obj, string value)
    {
        obj.SetValue(BodyProperty, value);
    }

    private static void OnBodyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        var webBrowser = (WebBrowser) obj;
        // The string is turned into bytes with the system ANSI code page; a new document drops
        // font, zoom and marks applied to the old one.
        Stream stream = new MemoryStream(Encoding.Default.GetBytes((string) e.NewValue));
        webBrowser.NavigateToStream(stream);
    }

    public static string GetFont(DependencyObject obj)
    {
        return (string) obj.GetValue(FontProperty);
    }

    public static void SetFont(DependencyObject obj, string value)
    {
        obj.SetValue(FontProperty, value);
    }

    private static void OnFontChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        var webBrowser = (WebBrowser) obj;
        var font = (string) e.NewValue;
        // Before any document is loaded the change is ignored.
        var doc = (HTMLDocument) webBrowser.Document;
        if (doc != null)
        {
            // FontName acts on the selection, so everything is selected first and deselected after
            // to leave no visible selection.
            doc.execCommand("SelectAll", false, null);
            doc.execCommand("FontName", false, font);
            doc.execCommand("Unselect", false, null);
        }
    }

    public static double GetZoom(DependencyObject obj)
    {
        return (double) obj.GetValue(ZoomProperty);
    }

    public static void SetZoom(DependencyObject obj, double value)
    {
        obj.SetValue(ZoomProperty, value);
    }

    private static void OnZoomChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        var webBrowser = (WebBrowser) obj;
        var zoom = (double) e.NewValue;
        var doc = (HTMLDocument) webBrowser.Document;
        if (doc != null)
        {
            // Invariant culture keeps a dot as the decimal separator that CSS needs; "0.0" rounds,
            // so 1.46 becomes "1.5".
            var styleString = zoom.ToString("0.0", CultureInfo.InvariantCulture);
            doc.parentWindow.execScript("document.body.style.zoom='" + styleString + "';", "JScript");
        }
    }

    public static bool GetIsFocused(DependencyObject obj)
    {
        return (bool) obj.GetValue(IsFocusedProperty);
    }

    public static void SetIsFocused(DependencyObject obj, bool value)
    {
        obj.SetValue(IsFocusedProperty, value);
    }

    private static void OnIsFocusedChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        var webBrowser = (WebBrowser) obj;
        var doc = (HTMLDocument) webBrowser.Document;
        // Any change, to true or false, queues focus at Background priority.
        if (doc != null && webBrowser.Dispatcher != null)
        {
            webBrowser.Dispatcher.BeginInvoke(DispatcherPriority.Background,
                                              new Action(() => { doc.focus(); }));
        }
    }

    public static string GetSelectedElement(DependencyObject obj)
    {
        return (string) obj.GetValue(SelectedElementProperty);
    }

    public static void SetSelectedElement(DependencyObject obj, string value)
    {
        obj.SetValue(SelectedElementProperty, value);
    }

    private static void OnSelectedElementChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        var webBrowser = (WebBrowser) obj;
        var id = (string) e.NewValue;
        var doc = (HTMLDocument) webBrowser.Document;
        if (doc != null && !string.IsNullOrEmpty(id))
        {
            doc.focus();
            // The value is used as a tag name; only the first matching element is clicked, and
            // setting the same value again does nothing.
            IHTMLElement element = doc.getElementsByTagName(id).item(0);
            if (element != null)
            {
                element.click();
            }
        }
    }

    public static int GetMarkProgress(DependencyObject obj)
    {
        return (int) obj.GetValue(MarkProgressProperty);
    }

    public static void SetMarkProgress(DependencyObject obj, int value)
    {
        obj.SetValue(MarkProgressProperty, value);
    }

    private static void OnMarkProgressChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        var webBrowser = (WebBrowser) obj;
        var progress = (int) e.NewValue;
        var doc = (HTMLDocument) webBrowser.Document;
        if (doc == null)
        {
            return;
        }

        var body = (IHTMLBodyElement) doc.body;
        if (body == null)
        {
            return;
        }

        IHTMLTxtRange textRange = body.createTextRange();
        if (textRange == null)
        {
            return;
        }

        // Zero clears the marking across the whole body text.
        if (progress == 0)
        {
            // Moving by zero collapses the range to the start of the body; int.MaxValue then
            // extends its end to the last character.
            textRange.move("character", 0);
            textRange.moveEnd("character", int.MaxValue);
            textRange.execCommand("BackColor", false, "transparent");
            textRange.execCommand("ForeColor", false, "black");
        }
        else
        {
            // When the setting is off, nonzero progress leaves the text unchanged.
            if (Settings.Default.MarkSpeechOutput)
            {
                var startMark = 0;
                var speechPrefixLength = 152;
                // For example, progress 200 marks the first 48 characters.
                var speechMark = progress - speechPrefixLength;
                textRange.move("character", startMark);
                textRange.moveEnd("character", speechMark);
                // High contrast uses the system selection so its colors apply instead of fixed
                // gray and white.
                if (SystemParameters.HighContrast)
                {
                    textRange.select();
                }
                else
                {
                    textRange.execCommand("BackColor", false, "#333");
                    textRange.execCommand("ForeColor", false, "white");
                }
            }
        }
    }
}
