namespace SQLite.Models
{
    /// <summary>
    /// Assigns the method of journalling
    /// </summary>
    public enum JournalMode
    {
        /// <summary>
        /// Deletes the journal file
        /// </summary>
        DELETE,
        /// <summary>
        /// Makes the file size zero
        /// </summary>
        TRUNCATE,
        /// <summary>
        /// Writes a zero in the header of the journal file
        /// </summary>
        PERSIST,
        /// <summary>
        /// Keeps the rollback journal in memory
        /// </summary>
        MEMORY,
        /// <summary>
        /// Uses a write-ahead log
        /// </summary>
        WAL,
        /// <summary>
        /// Turns off all the journalling
        /// </summary>
        OFF
    }
}
