namespace Util.Browser
{
    /// <summary>
    /// A browser found a cookie
    /// </summary>
    /// <returns>True to go on reading</returns>
    public delegate bool CookieFoundDelegate(CookieInfo cookie);

    /// <summary>
    /// A browser found a login
    /// </summary>
    /// <returns>True to go on reading</returns>
    public delegate bool LoginFoundDelegate(Login login);
}
