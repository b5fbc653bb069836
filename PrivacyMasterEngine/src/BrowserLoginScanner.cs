using System;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Browser;
using Setup;
namespace PrivacyMaster.Engine
{
    /// <summary>
    /// A user login scan
    /// </summary>
    public abstract class BrowserLoginScanner: Scanner
    {
        /// <summary>
        /// Logins
        /// </summary>
        public List<Login> Logins = new List<Login>();
        /// <summary>
        /// Custom Login found event
        /// </summary>
        public event ScannerLoginFoundDelegate LoginFound;
        /// <summary>
        /// Create scanner for a browser
        /// </summary>
        /// <param name="browser">The browser to scan</param>
        protected BrowserLoginScanner(Browser browser)
        {
            this.Browser = browser;
            // Each login the browser finds is passed to listeners; with no listener attached the
            // scan is told to go on.
            Browser.SetEvent((Login l) =>
            {
                if (LoginFound != null)
                    return LoginFound(this, l);
                return true;
            });
            // Raises the found event for every single item.
            EventOnEvery = 1;///nag elke een % mee
            SleepTime = 30;
        }
        /// <summary>
        /// The browser to scan
        /// </summary>
        protected Browser Browser { get; set; }
        /// <summary>
        /// Reads the browser logins
        /// </summary>
        /// <returns>True on success</returns>
        public override bool Analyse()
        {
            base.Analyse();
            bool bOk = true;
            try
            {
                // Replaces the list with the one the browser returns; if the call throws, the old
                // list stays and the scan is reported as failed.
                bOk = Browser.GetLogins(out Logins);
            }
            catch (Exception ex)
            {
                bOk = false;
                Logger.Write($"Browser login scanner {Browser}", ex.Message);
            }
            Helper.WriteLog($"Analysed {Browser} logins, got {Count} from Private scan");
            return bOk;
        }
        /// <summary>
        /// The total number of cleanups we have
        /// </summary>
        public override int Count
        {
            get
            {
                return Logins.Count;
            }
        }
        /// <summary>
        /// Nummber of selected cleanups
        /// </summary>
        /// <returns>Selected</returns>
        public override int CountSelected()
        {
            int iSelected = 0;
            foreach (Login l in Logins)
            {
                if (l.Checked)
                    iSelected++;
            }
            return iSelected;
        }
        /// <summary>
        /// Deletes our selected cleanups
        /// </summary>
        /// <returns>The nummber of deleted logins</returns>
        public override int Delete()
        {
            int iRet = 0;
            {
                try
                {
                    // Removing everything reports the number of loaded logins, not what the
                    // browser held, and empties the list so later counts read zero.
                    if (AllHasToBeDeleted)
                    {
                        Browser.RemoveAllLogins();
                        iRet = Logins.Count;
                        Logins.Clear();
                    } else
                    {
                        // Only the browser decides which logins go, so the list is left as it was
                        // here.
                        iRet = Browser.RemoveLogins(Logins);
                    }
                }
                catch (Exception ex)
                {
                    // A numeric exception message is taken as the count removed before the
                    // failure, and the real cause is then read from the inner exception; otherwise
                    // the count is left at zero.
                    bool bOk = Int32.TryParse(ex.Message, out iRet);
                    Logger.Write("Registry.Delete", bOk ? ex.InnerException.Message: ex.Message);
                }
            }
            return iRet;
        }

        /// <summary>
        /// Checks all IScanItems
        /// </summary>
        public override void CheckAll()
        {
            // Selects every loaded login so a selective delete removes them all.
            foreach (IScanItem item in Logins)
            {
                item.Checked = true;
            }
        }
        /// <summary>
        /// Gets the count of the items in the browser
        /// </summary>
        public override int GetCountBeforeScan()
        {
            // Asks the browser directly, so it works before any scan has filled the list.
            return Browser.GetLoginCount();
        }
        public override void Clear()
        {
            base.Clear();
            Logins.Clear();
        }
    }
}
