/*
 * Tests ChromiumLoginScanner over a throwaway Login Data store that holds three logins. The tests
 * cover the listener, a rescan that fails, deleting only checked logins, deleting everything, a
 * delete that fails part way, and Clear. Results are checked in the store itself through
 * TestProfile.Sql, whose COUNT results are longs. The cookie scanner is borrowed from
 * CookieScannerTests for the Clear test.
 */
using System.Collections.Generic;
using System.IO;
using PrivacyMaster.Engine;
using Util.Browser;
using Xunit;

namespace Tests
{
    public class LoginScannerTests
    {
        private static ChromiumLoginScanner Scanner(TestProfile profile)
        {
            return new ChromiumLoginScanner(new Browser("Chromium", profile.Folder));
        }

        /// <summary>
        /// There are three url and user pairs: ann, bob and cy, in that row order. The tests below
        /// rely on bob being the second.
        /// </summary>
        private static TestProfile ThreeLogins()
        {
            return new TestProfile().WithLogins(
                "https://a.test/", "ann", "https://b.test/", "bob", "https://c.test/", "cy");
        }

        [Fact]
        public void Analyse_ReadsEveryLoginAndTellsTheListener()
        {
            using (var profile = ThreeLogins())
            {
                var scanner = Scanner(profile);
                var told = new List<string>();
                scanner.LoginFound += (s, l) =>
                {
                    Assert.Same(scanner, s);
                    told.Add(l.Url + " " + l.UserName);
                    return true;
                };

                Assert.Equal(3, scanner.GetCountBeforeScan());
                Assert.True(scanner.Analyse());

                Assert.Equal(new[] { "https://a.test/ ann", "https://b.test/ bob", "https://c.test/ cy" }, told);
                Assert.Equal(3, scanner.Count);

                // A store that can't be read fails the scan and keeps the list.
                File.Delete(Path.Combine(profile.Folder, "Login Data"));
                // Deleting the file makes Open fail because of FailIfMissing. Read never reaches
                // its out assignment, so the three logins loaded earlier stay in the list.
                Assert.False(scanner.Analyse());
                Assert.Equal(3, scanner.Count);
            }
        }

        [Fact]
        public void Delete_RemovesOnlyTheCheckedLogins()
        {
            using (var profile = ThreeLogins())
            {
                var scanner = Scanner(profile);
                scanner.Analyse();
                // Read builds each Login without setting Checked, so freshly loaded logins start
                // unchecked and nothing is selected.
                Assert.Equal(0, scanner.CountSelected());

                // Index 1 is bob, the second row inserted.
                scanner.Logins[1].Checked = true;
                Assert.Equal(1, scanner.CountSelected());
                // Only bob's row matches the one checked login, so one row goes and the other two
                // stay.
                Assert.Equal(1, scanner.Delete());
                Assert.Equal(2L, profile.Sql("Login Data", "SELECT COUNT(*) FROM logins WHERE username_value <> 'bob'"));
                Assert.Equal(0L, profile.Sql("Login Data", "SELECT COUNT(*) FROM logins WHERE username_value = 'bob'"));

                // The list still holds bob, who is gone from the store: only the two left count.
                scanner.CheckAll();
                Assert.Equal(3, scanner.CountSelected());
                // Three logins are checked, but bob's row matches nothing now while ann and cy
                // match one each. That gives 0 + 1 + 1 = 2.
                Assert.Equal(2, scanner.Delete());
                Assert.Equal(0L, profile.Sql("Login Data", "SELECT COUNT(*) FROM logins"));
            }
        }

        [Fact]
        public void Delete_WithAllHasToBeDeleted_RemovesEveryLoginAndGivesTheNumberLoaded()
        {
            using (var profile = ThreeLogins())
            {
                var scanner = Scanner(profile);
                scanner.Analyse();
                // No login is checked here, yet all three must go because of this flag.
                scanner.AllHasToBeDeleted = true;

                // The expected 3 is the number Analyse loaded.
                Assert.Equal(3, scanner.Delete());
                Assert.Equal(0L, profile.Sql("Login Data", "SELECT COUNT(*) FROM logins"));
                Assert.Equal(0, scanner.Count);
            }
        }

        [Fact]
        public void Delete_ThatFailsPartWay_GivesTheNumberRemovedBeforeTheFailure()
        {
            using (var profile = ThreeLogins())
            {
                // The trigger aborts any delete of bob's row, so deleting all three checked logins
                // fails at the second one.
                profile.Sql("Login Data", "CREATE TRIGGER keep BEFORE DELETE ON logins WHEN old.username_value = 'bob' "
                    + "BEGIN SELECT RAISE(ABORT, 'locked'); END");
                var scanner = Scanner(profile);
                scanner.Analyse();
                scanner.CheckAll();

                // Ann is removed first, then the delete fails on bob and cy is never reached. The
                // test expects Delete to return that 1 rather than throw.
                Assert.Equal(1, scanner.Delete());
                // Two rows remain: bob, kept by the trigger, and cy, never reached.
                Assert.Equal(2L, profile.Sql("Login Data", "SELECT COUNT(*) FROM logins"));
            }
        }

        [Fact]
        public void Clear_EmptiesTheListsOfBothScanners()
        {
            using (var profile = ThreeLogins().WithCookies("Cookies", "a.test", "sid"))
            {
                var logins = Scanner(profile);
                // This cookie scanner works over the same profile as the login scanner.
                var cookies = CookieScannerTests.Scanner(profile);
                logins.Analyse();
                cookies.Analyse();

                logins.Clear();
                cookies.Clear();

                Assert.Equal(0, logins.Count);
                Assert.Equal(0, cookies.Count);
                // Clear only forgets the loaded lists, so the cookie store still holds its row.
                Assert.Equal(1L, profile.Sql("Cookies", "SELECT COUNT(*) FROM cookies"));
            }
        }
    }
}
