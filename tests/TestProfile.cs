/*
 * Builds a fresh folder under the temp path for one test and fills it with SQLite stores laid out
 * as Browser reads them. The cookies table has host_key and name columns, and the logins table has
 * origin_url and username_value. The With methods return the profile itself so they chain. Sql
 * lets a test inspect or change a store, and Dispose deletes the folder with everything in it.
 */
using System;
using System.IO;
using Mono.Data.Sqlite;

namespace Tests
{
    /// <summary>
    /// A browser profile folder made for one test, with its two stores
    /// </summary>
    public sealed class TestProfile : IDisposable
    {
        public TestProfile()
        {
            // A random file name gives each profile its own folder.
            Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Folder);
        }

        public string Folder { get; }

        /// <summary>
        /// Pairs alternate host then name: for example, a.test, sid, b.test, lang gives two rows.
        /// </summary>
        public TestProfile WithCookies(string cookiesFile, params string[] hostsAndNames)
        {
            Store(cookiesFile, "CREATE TABLE cookies (host_key TEXT NOT NULL, name TEXT NOT NULL)",
                "INSERT INTO cookies VALUES (@a, @b)", hostsAndNames);
            return this;
        }

        public TestProfile WithLogins(params string[] urlsAndUsers)
        {
            Store("Login Data", "CREATE TABLE logins (origin_url TEXT NOT NULL, username_value TEXT NOT NULL)",
                "INSERT INTO logins VALUES (@a, @b)", urlsAndUsers);
            return this;
        }

        /// <summary>
        /// Runs SQL on one of the profile's stores; a query gives its single value
        /// </summary>
        public object Sql(string file, string sql)
        {
            using (var connection = new SqliteConnection("Data Source=" + Path.Combine(Folder, file)))
            using (var command = new SqliteCommand(sql, connection))
            {
                connection.Open();
                // ExecuteScalar gives the first column of the first row, which for COUNT(*) is a
                // long.
                return command.ExecuteScalar();
            }
        }

        private void Store(string file, string create, string insert, string[] pairs)
        {
            string path = Path.Combine(Folder, file);
            // This creates the parent folder as well, so a nested path such as Network/Cookies
            // works.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var connection = new SqliteConnection("Data Source=" + path))
            {
                connection.Open();
                new SqliteCommand(create, connection).ExecuteNonQuery();
                // The loop steps two at a time: pairs[i] goes in the first column and pairs[i + 1]
                // in the second.
                for (int i = 0; i < pairs.Length; i += 2)
                {
                    var command = new SqliteCommand(insert, connection);
                    command.Parameters.AddWithValue("@a", pairs[i]);
                    command.Parameters.AddWithValue("@b", pairs[i + 1]);
                    command.ExecuteNonQuery();
                }
            }
        }

        public void Dispose()
        {
            // The recursive delete also removes the stores and any Network subfolder.
            Directory.Delete(Folder, true);
        }
    }
}
