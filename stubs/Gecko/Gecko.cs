// Stand-in for the GeckoFX embedded browser (Gecko.*), which can't be had here.
// Only the members WeChatScanCodeUC uses. GeckoWebBrowser is a plain WinForms control that loads
// nothing: Navigate only raises DocumentCompleted with the address and an empty (null) Document,
// so the WeChat QR page never shows and the sign-in control stays on its loading view.
using System;
using System.Collections.Generic;

namespace Gecko
{
    public static class Xpcom
    {
        /// <summary>不加载任何浏览器内核</summary>
        public static void Initialize(string binDirectory)
        {
        }
    }

    public class GeckoWebBrowser : System.Windows.Forms.Control
    {
        public GeckoDocument Document { get; private set; }

        public event EventHandler<GeckoDocumentCompletedEventArgs> DocumentCompleted;

        /// <summary>不加载页面，只报告完成</summary>
        public void Navigate(string url)
        {
            DocumentCompleted?.Invoke(this, new GeckoDocumentCompletedEventArgs(new Uri(url)));
        }
    }

    public class GeckoDocumentCompletedEventArgs : EventArgs
    {
        public GeckoDocumentCompletedEventArgs(Uri uri)
        {
            Uri = uri;
        }

        public Uri Uri { get; private set; }
    }

    public class GeckoDocument
    {
        public GeckoHtmlElement[] Images { get; } = new GeckoHtmlElement[0];

        public IEnumerable<GeckoHtmlElement> GetElementsByTagName(string tagName)
        {
            return new GeckoHtmlElement[0];
        }
    }

    public class GeckoHtmlElement
    {
        public string OuterHtml { get; set; }

        public GeckoStyle Style { get; } = new GeckoStyle();
    }

    public class GeckoStyle
    {
        public void SetPropertyValue(string propertyName, string value)
        {
        }
    }
}
