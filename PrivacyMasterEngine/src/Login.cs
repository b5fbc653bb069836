namespace Util.Browser
{
    /// <summary>
    /// A login that a browser saved
    /// </summary>
    public class Login : IScanItem
    {
        /// <summary>
        /// The site's address
        /// </summary>
        public string Url { get; set; }
        /// <summary>
        /// The user name
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// True when the login is selected
        /// </summary>
        public bool Checked { get; set; }
    }
}
