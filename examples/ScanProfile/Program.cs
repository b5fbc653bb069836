using System;
using PrivacyMaster.Engine;
using Util.Browser;

namespace ScanProfile
{
    /// <summary>
    /// Scans the cookies and saved logins of a browser profile, and deletes them on request
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Runs the scan
        /// </summary>
        /// <param name="args">The profile folder, then --delete to delete what was found</param>
        /// <returns>0, or 1 without a profile folder</returns>
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("Usage: mono ScanProfile.exe <profile folder> [--delete]");
                return 1;
            }

            var browser = new Browser("Chromium", args[0]);
            var cookies = new ChromiumCookieScanner(browser);
            var logins = new ChromiumLoginScanner(browser);
            Console.WriteLine($"Cookies before the scan: {cookies.GetCountBeforeScan()}");
            Console.WriteLine($"Logins before the scan: {logins.GetCountBeforeScan()}");

            cookies.CookieFound += (scanner, cookie) =>
            {
                Console.WriteLine($"Cookie: {cookie.Host} {cookie.Name}");
                return true;
            };
            logins.LoginFound += (scanner, login) =>
            {
                Console.WriteLine($"Login: {login.Url} {login.UserName}");
                return true;
            };
            cookies.Analyse();
            logins.Analyse();
            Console.WriteLine($"Cookies found: {cookies.Count}");
            Console.WriteLine($"Logins found: {logins.Count}");

            if (args.Length > 1 && args[1] == "--delete")
            {
                logins.CheckAll();
                Console.WriteLine($"Cookies deleted: {cookies.Delete()}");
                Console.WriteLine($"Logins deleted: {logins.Delete()}");
            }
            return 0;
        }
    }
}
