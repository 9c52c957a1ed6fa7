using System.IO.Compression;
using Foundation;
using VelreRex.iOS;
using SQLite;

namespace VelreRex.iOS
{
    public class DBUtils : ISQLite
    {
        /// <summary>
        /// The names of the archive and of the database file used for local storage.
        /// </summary>
        private string zipName = "db";
        private string dbName = "VelreRex_V4.db";
    }
}
