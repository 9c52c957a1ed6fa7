/*
 * Declares access to a SQLite connection, a zipped database path string and a file's contents as
 * bytes.
 */
using SQLite;

namespace VelreRex
{
    public interface ISQLite
    {
        SQLiteConnection GetConnection();
        string GetZipDBPath();
        byte[] GetFileStream();
    }
}
