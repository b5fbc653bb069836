using Util.Browser;

namespace PrivacyMaster.Engine
{
    /// <summary>
    /// Scans the cookies of a Chromium-family browser
    /// </summary>
    public class ChromiumCookieScanner : BrowserCookieScanner
    {
        /// <summary>
        /// Create scanner for a browser
        /// </summary>
        /// <param name="browser">The browser to scan</param>
        public ChromiumCookieScanner(Browser browser)
            : base(browser)
        {
        }
    }
}
