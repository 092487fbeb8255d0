/*
 * Test fixture that builds an SQLite database at Data/Exam.mdb in a fresh temporary folder, using
 * the Exam.sql script in the test output folder, and makes that folder current. Dispose restores
 * the previous current directory and deletes the folder.
 */
namespace WpfControlLibrary.Tests
{
    using System;
    using System.IO;
    using Mono.Data.Sqlite;

    /// <summary>
    /// Временная папка с Data\Exam.mdb из Data/Exam.sql; она же текущая папка тестов.
    /// </summary>
    public class ExamDatabase : IDisposable
    {
        private string oldDirectory = Environment.CurrentDirectory;
        private string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public ExamDatabase()
        {
            Directory.CreateDirectory(Path.Combine(folder, "Data"));
            string sql = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Exam.sql"));
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + Path.Combine(folder, "Data", "Exam.mdb")))
            {
                conn.Open();
                new SqliteCommand(sql, conn).ExecuteNonQuery();
            }
            Environment.CurrentDirectory = folder;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = oldDirectory;
            // The old directory is restored first so the process is not left inside the folder
            // being deleted.
            Directory.Delete(folder, true);
        }
    }
}
