using Util.Browser;

namespace PrivacyMaster.Engine
{
    /// <summary>
    /// Scans the saved logins of a Chromium-family browser
    /// </summary>
    public class ChromiumLoginScanner : BrowserLoginScanner
    {
        /// <summary>
        /// Create scanner for a browser
        /// </summary>
        /// <param name="browser">The browser to scan</param>
        public ChromiumLoginScanner(Browser browser)
            : base(browser)
        {
        }
    }
}
