/*
 * Tests ChromiumCookieScanner against throwaway profile folders that TestProfile fills with SQLite
 * cookie stores. The tests cover the listener calls, stopping early, counting, which store is
 * chosen, a store that goes missing, and deletion. Each test creates its profile in a using block,
 * so the folder is deleted afterwards. Each then gets a scanner from Scanner, which wraps a new
 * Browser over that folder.
 */
using System.Collections.Generic;
using System.IO;
using PrivacyMaster.Engine;
using Util.Browser;
using Xunit;

namespace Tests
{
    public class CookieScannerTests
    {
        /// <summary>
        /// This is internal rather than private so LoginScannerTests can build a cookie scanner
        /// over the same profile.
        /// </summary>
        internal static ChromiumCookieScanner Scanner(TestProfile profile)
        {
            return new ChromiumCookieScanner(new Browser("Chromium", profile.Folder));
        }

        [Fact]
        public void Analyse_ReadsEveryCookieAndTellsTheListener()
        {
            using (var profile = new TestProfile().WithCookies("Cookies", "a.test", "sid", "b.test", "lang"))
            {
                var scanner = Scanner(profile);
                var told = new List<string>();
                scanner.CookieFound += (s, c) =>
                {
                    // The scanner has to pass itself as the sender, not some other scanner.
                    Assert.Same(scanner, s);
                    told.Add(c.Host + " " + c.Name);
                    return true;
                };

                // Two host and name pairs were inserted, so two rows are counted before any scan.
                Assert.Equal(2, scanner.GetCountBeforeScan());
                Assert.True(scanner.Analyse());

                // The expected order is insertion order, because Browser.Read hands rows over one
                // by one as the reader returns them.
                Assert.Equal(new[] { "a.test sid", "b.test lang" }, told);
                Assert.Equal(2, scanner.Count);
                // CookieInfo has no Checked flag, so every loaded cookie is expected to count as
                // selected.
                Assert.Equal(2, scanner.CountSelected());
            }
        }

        [Fact]
        public void Analyse_StopsWhenTheListenerAnswersFalse()
        {
            using (var profile = new TestProfile().WithCookies("Cookies", "a.test", "sid", "b.test", "lang"))
            {
                var scanner = Scanner(profile);
                int told = 0;
                scanner.CookieFound += (s, c) =>
                {
                    told++;
                    return false;
                };

                // Browser.Read stops its loop as soon as the listener answers false, so the second
                // row is never handed over and the scan reports false.
                Assert.False(scanner.Analyse());
                Assert.Equal(1, told);
            }
        }

        [Fact]
        public void MissingStore_CountsZeroFailsTheScanKeepsTheListAndIsNotCreated()
        {
            using (var profile = new TestProfile().WithCookies("Cookies", "a.test", "sid"))
            {
                var scanner = Scanner(profile);
                // A first successful scan loads one cookie, so that the later failed scan can be
                // seen to keep it.
                scanner.Analyse();
                string store = Path.Combine(profile.Folder, "Cookies");
                File.Delete(store);

                // Open sets FailIfMissing, so the store cannot be opened. The test expects a count
                // of 0, and the last assert checks that no empty file was created.
                Assert.Equal(0, scanner.GetCountBeforeScan());
                Assert.False(scanner.Analyse());
                // Browser.Read assigns its out list only after the reader finishes, so the earlier
                // list of one cookie survives the failure.
                Assert.Equal(1, scanner.Count);
                Assert.False(File.Exists(store));
            }
        }

        [Fact]
        public void TheStoreInNetworkIsTakenWhereItExists()
        {
            // Both stores exist. CookiesFile prefers Network/Cookies, so its two rows are counted,
            // not the single row in the old store.
            using (var profile = new TestProfile()
                .WithCookies("Cookies", "old.test", "a")
                .WithCookies(Path.Combine("Network", "Cookies"), "new.test", "a", "new.test", "b"))
            {
                Assert.Equal(2, Scanner(profile).GetCountBeforeScan());
            }
        }

        [Fact]
        public void Delete_EmptiesTheStoreAndGivesTheNumberLoaded()
        {
            using (var profile = new TestProfile().WithCookies("Cookies", "a.test", "sid", "b.test", "lang"))
            {
                var scanner = Scanner(profile);
                scanner.Analyse();

                // The expected 2 is the number Analyse loaded. SQLite's COUNT comes back as a
                // long, hence 0L.
                Assert.Equal(2, scanner.Delete());
                Assert.Equal(0L, profile.Sql("Cookies", "SELECT COUNT(*) FROM cookies"));
                Assert.Equal(0, scanner.Count);
            }
        }
    }
}
