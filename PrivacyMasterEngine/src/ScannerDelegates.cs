using Util.Browser;

namespace PrivacyMaster.Engine
{
    /// <summary>
    /// A cookie was found by a scanner
    /// </summary>
    /// <returns>True to go on scanning</returns>
    public delegate bool ScannerCookieFoundDelegate(Scanner scanner, CookieInfo cookie);

    /// <summary>
    /// A login was found by a scanner
    /// </summary>
    /// <returns>True to go on scanning</returns>
    public delegate bool ScannerLoginFoundDelegate(Scanner scanner, Login login);
}
