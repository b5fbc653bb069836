using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;

namespace Util.Browser
{
    /// <summary>
    /// Reads and cleans the cookies and saved logins of a Chromium-family browser profile
    /// </summary>
    public class Browser
    {
        private readonly string name;
        private readonly string profileFolder;
        private CookieFoundDelegate cookieFound;
        private LoginFoundDelegate loginFound;

        /// <summary>
        /// Create a browser over its profile folder
        /// </summary>
        /// <param name="name">The browser's name</param>
        /// <param name="profileFolder">The folder that holds the profile's stores</param>
        public Browser(string name, string profileFolder)
        {
            this.name = name;
            this.profileFolder = profileFolder;
        }

        /// <summary>
        /// Sets who is told of each cookie read
        /// </summary>
        public void SetEvent(CookieFoundDelegate cookieFound)
        {
            this.cookieFound = cookieFound;
        }

        /// <summary>
        /// Sets who is told of each login read
        /// </summary>
        public void SetEvent(LoginFoundDelegate loginFound)
        {
            this.loginFound = loginFound;
        }

        /// <summary>
        /// The cookie store; Chrome on Windows keeps it in Network
        /// </summary>
        private string CookiesFile
        {
            get
            {
                string network = Path.Combine(profileFolder, "Network", "Cookies");
                return File.Exists(network) ? network : Path.Combine(profileFolder, "Cookies");
            }
        }

        private string LoginDataFile
        {
            get { return Path.Combine(profileFolder, "Login Data"); }
        }

        /// <summary>
        /// Reads the cookies, telling the cookie event of each
        /// </summary>
        /// <param name="cookies">The cookies read</param>
        /// <returns>False when the event stopped the reading</returns>
        public bool GetCookies(out List<CookieInfo> cookies)
        {
            return Read(CookiesFile, "SELECT host_key, name FROM cookies",
                reader => new CookieInfo { Host = reader.GetString(0), Name = reader.GetString(1) },
                cookie => cookieFound == null || cookieFound(cookie), out cookies);
        }

        /// <summary>
        /// Reads the saved logins, telling the login event of each
        /// </summary>
        /// <param name="logins">The logins read</param>
        /// <returns>False when the event stopped the reading</returns>
        public bool GetLogins(out List<Login> logins)
        {
            return Read(LoginDataFile, "SELECT origin_url, username_value FROM logins",
                reader => new Login { Url = reader.GetString(0), UserName = reader.GetString(1) },
                login => loginFound == null || loginFound(login), out logins);
        }

        /// <summary>
        /// Counts the cookies in the store
        /// </summary>
        public int GetCookiesCount()
        {
            return Count(CookiesFile, "SELECT COUNT(*) FROM cookies");
        }

        /// <summary>
        /// Counts the saved logins in the store
        /// </summary>
        public int GetLoginCount()
        {
            return Count(LoginDataFile, "SELECT COUNT(*) FROM logins");
        }

        /// <summary>
        /// Removes every cookie from the store
        /// </summary>
        public void RemoveAllCookies()
        {
            Execute(CookiesFile, "DELETE FROM cookies");
        }

        /// <summary>
        /// Removes every saved login from the store
        /// </summary>
        public void RemoveAllLogins()
        {
            Execute(LoginDataFile, "DELETE FROM logins");
        }

        /// <summary>
        /// Removes the checked logins from the store
        /// </summary>
        /// <param name="logins">The logins, of which the checked ones go</param>
        /// <returns>How many were removed</returns>
        /// <exception cref="Exception">Its Message is the number removed before the failure, its InnerException the cause</exception>
        public int RemoveLogins(List<Login> logins)
        {
            int removed = 0;
            using (SqliteConnection connection = Open(LoginDataFile))
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = "DELETE FROM logins WHERE origin_url = @url AND username_value = @user";
                SqliteParameter url = command.Parameters.Add("@url", System.Data.DbType.String);
                SqliteParameter user = command.Parameters.Add("@user", System.Data.DbType.String);
                try
                {
                    foreach (Login login in logins.Where(l => l.Checked))
                    {
                        url.Value = login.Url;
                        user.Value = login.UserName;
                        removed += command.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception(removed.ToString(CultureInfo.InvariantCulture), ex);
                }
            }
            return removed;
        }

        /// <summary>
        /// The browser's name
        /// </summary>
        public override string ToString()
        {
            return name;
        }

        /// <summary>
        /// Opens a store; a missing one is not created
        /// </summary>
        private static SqliteConnection Open(string file)
        {
            var builder = new SqliteConnectionStringBuilder { DataSource = file, FailIfMissing = true };
            var connection = new SqliteConnection(builder.ConnectionString);
            connection.Open();
            return connection;
        }

        /// <summary>
        /// Makes an item of each row of a query and tells found of it, until found answers false
        /// </summary>
        /// <returns>False when found stopped the reading</returns>
        private static bool Read<T>(string file, string sql, Func<SqliteDataReader, T> make, Func<T, bool> found,
            out List<T> items)
        {
            var read = new List<T>();
            bool ok = true;
            using (SqliteConnection connection = Open(file))
            using (SqliteCommand command = new SqliteCommand(sql, connection))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (ok && reader.Read())
                {
                    T item = make(reader);
                    read.Add(item);
                    ok = found(item);
                }
            }
            // Only now, so that a failed read leaves the caller's list as it was.
            items = read;
            return ok;
        }

        private static int Count(string file, string sql)
        {
            using (SqliteConnection connection = Open(file))
            using (SqliteCommand command = new SqliteCommand(sql, connection))
            {
                return Convert.ToInt32(command.ExecuteScalar(), CultureInfo.InvariantCulture);
            }
        }

        private static void Execute(string file, string sql)
        {
            using (SqliteConnection connection = Open(file))
            using (SqliteCommand command = new SqliteCommand(sql, connection))
            {
                command.ExecuteNonQuery();
            }
        }
    }
}
