namespace Util.Browser
{
    /// <summary>
    /// A cookie that a browser keeps
    /// </summary>
    public class CookieInfo
    {
        /// <summary>
        /// The host the cookie belongs to
        /// </summary>
        public string Host { get; set; }
        /// <summary>
        /// The cookie's name
        /// </summary>
        public string Name { get; set; }
    }
}
