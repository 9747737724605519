using System;
using System.Data.SQLite;
using System.IO;

namespace SQLite.Models
{
    /// <summary>
    /// One connection to an SQLite database file, opened and closed on request.
    /// </summary>
    public class SQLiteDatabase
    {
        private readonly SQLiteConnectionStringBuilder _builder;

        /// <summary>
        /// The open connection; null before OpenConnection and after CloseConnection.
        /// </summary>
        public SQLiteConnection Connection { get; private set; }

        public JournalMode JournalMode { get; private set; }

        /// <param name="path">The database file.</param>
        /// <param name="createIfMissing">Creates the file when it does not exist, else opening fails.</param>
        /// <param name="writeAheadLog">Journals with a write-ahead log, so several connections can read while one writes.</param>
        public SQLiteDatabase(string path, bool createIfMissing, bool writeAheadLog)
        {
            JournalMode = writeAheadLog ? JournalMode.WAL : JournalMode.DELETE;
            _builder = new SQLiteConnectionStringBuilder
            {
                // The native library takes the path as it is, so Windows separators are mapped here.
                DataSource = path.Replace('\\', Path.DirectorySeparatorChar),
                FailIfMissing = !createIfMissing,
                JournalMode = (SQLiteJournalModeEnum)Enum.Parse(typeof(SQLiteJournalModeEnum), JournalMode.ToString(), true)
            };
        }

        public void OpenConnection(bool readOnly)
        {
            _builder.ReadOnly = readOnly;
            Connection = new SQLiteConnection(_builder.ConnectionString);
            Connection.Open();
        }

        /// <remarks>
        /// At the program's end the runtime finalizes what is left in any order, so a connection
        /// may be finalized (closed) before its owner's finalizer gets here; it is left alone then.
        /// </remarks>
        public void CloseConnection()
        {
            if (Connection != null && !Environment.HasShutdownStarted)
            {
                Connection.Close();
                Connection.Dispose();
                Connection = null;
            }
        }
    }
}
