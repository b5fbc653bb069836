using System.Diagnostics;

namespace Setup
{
    /// <summary>
    /// Helpers of the program's setup
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// Writes a line to the log
        /// </summary>
        /// <param name="line">The line</param>
        public static void WriteLog(string line)
        {
            Trace.WriteLine(line);
        }
    }
}
