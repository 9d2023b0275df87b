/*
 * Stand-in for the MSHTML interop (the Internet Explorer DOM that the WPF WebBrowser hosts), which
 * no package serves: the members WebBrowserBindable calls, as plain interfaces, so the program
 * builds here. It does no work: for a Windows build, reference the real MSHTML interop in place
 * of this file.
 */
namespace mshtml
{
    public interface HTMLDocument
    {
        IHTMLElement body { get; }
        IHTMLWindow2 parentWindow { get; }
        void focus();
    }

    public interface IHTMLElement
    {
    }

    public interface IHTMLWindow2
    {
        object execScript(string code, string language = "JScript");
    }

    public interface IHTMLBodyElement : IHTMLElement
    {
        IHTMLTxtRange createTextRange();
    }

    public interface IHTMLTxtRange
    {
        int move(string unit, int count = 1);
        int moveEnd(string unit, int count = 1);
        bool execCommand(string cmdID, bool showUI = false, object value = null);
        void select();
    }
}
