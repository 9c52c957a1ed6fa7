using System.IO.Compression;
using Foundation;
using VelreRex.iOS;
using SQLite;

[assembly: Xamarin.Forms.Dependency(typeof(VelreRex.iOS.DBUtils))]
namespace VelreRex.iOS
{
    public class DBUtils : ISQLite
    {
        /// <summary>
        /// The names of the archive and of the database file used for local storage.
        /// </summary>
        private string zipName = "db";
        private string dbName = "VelreRex_V4.db";
        string folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

        public SQLiteConnection GetConnection()
        {
            return new SQLiteConnection(System.IO.Path.Combine(folder, dbName), true);
        }

        public string GetZipDBPath()
        {
            string zipPath = System.IO.Path.Combine(folder, zipName + ".zip");
            System.IO.File.Delete(zipPath);
            using (ZipArchive zip = ZipFile.Open(zipPath, ZipArchiveMode.Create))
                zip.CreateEntryFromFile(System.IO.Path.Combine(folder, dbName), dbName);
            return zipPath;
        }

        public byte[] GetFileStream()
        {
            return System.IO.File.ReadAllBytes(GetZipDBPath());
        }
    }
}
