using System.Diagnostics;

namespace Util
{
    /// <summary>
    /// The program's log
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// Writes a message under the name of where it comes from
        /// </summary>
        /// <param name="source">Where the message comes from</param>
        /// <param name="message">The message</param>
        public static void Write(string source, string message)
        {
            Trace.WriteLine(message, source);
        }
    }
}
