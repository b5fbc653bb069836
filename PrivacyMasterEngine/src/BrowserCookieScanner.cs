/*
 * Scans and deletes one browser's cookies through the Browser object passed to the constructor.
 * The constructor hooks OnCookieFound into that browser, and it forwards each reported cookie to
 * CookieFound subscribers. Analyse refills the Cookies list, Count reads it, and Delete and Clear
 * empty it.
 */
using System;
using System.Collections.Generic;
using Util;
using Util.Browser;

namespace PrivacyMaster.Engine
{
	public abstract class BrowserCookieScanner : Scanner
	{
		public List<CookieInfo> Cookies = new List<CookieInfo>();

		protected BrowserCookieScanner(Browser browser)
			: base()
		{
			EventOnEvery = 20;
			Browser = browser;
			Browser.SetEvent(new CookieFoundDelegate(OnCookieFound));
		}

		public event ScannerCookieFoundDelegate CookieFound;

		protected Browser Browser { get; set; }
		
		protected virtual bool OnCookieFound(CookieInfo cookie)
		{
			if (CookieFound != null)
				return CookieFound(this, cookie);

			// With no subscriber attached, the callback answers true.
			return true;
		}

		public override bool Analyse()
		{
			base.Analyse();
			bool ok = true;
			try
			{
				// The out argument replaces the Cookies list. If this throws, the previous list
				// stays and the scan is reported as failed.
				ok = Browser.GetCookies(out Cookies);
			}
			catch (Exception ex)
			{
				ok = false;
				Logger.Write("Exception: ", ex.Message);
			}
			
			Setup.Helper.WriteLog($"{Browser} - Count: {Count}");
			return ok;
		}

		public override int Delete()
		{
			int deleted = 0;
			try
			{
				Browser.RemoveAllCookies();
				
				// The count comes from the list the last Analyse filled, not from the browser, so
				// it is 0 if Analyse never ran.
				deleted = Cookies.Count;
				Cookies.Clear();
			}
			catch (Exception ex)
			{
				string msg;
				// A numeric exception message is taken as the deleted count, and the inner
				// exception's message is logged instead.
				if (int.TryParse(ex.Message, out deleted))
					msg = ex.InnerException.Message;
				else
					msg = ex.Message;
				Logger.Write("Exception: ", msg);
			}
			return deleted;
		}

		public override int Count
		{
			get
			{
				return Cookies.Count;
			}
		}
		
		public override int GetCountBeforeScan()
		{
			try
			{
				return Browser.GetCookiesCount();
			}
			catch (Exception ex)
			{
				Logger.Write("Unable to get Cookie-Count for " + Browser, ex.Message);
			}
			
			// Failures are logged and reported as zero cookies.
			return 0;
		}
		
		public override void Clear()
		{
			base.Clear();
			
			Cookies.Clear();
		}
	}
}
