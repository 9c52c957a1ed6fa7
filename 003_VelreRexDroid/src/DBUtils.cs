/*
 * Opens the app's SQLite database in the personal folder, and can copy that same file into a zip
 * in the public Downloads folder and return the zip's bytes. GetFileStream calls GetZipDBPath, so
 * each call rewrites the zip before reading it.
 */
using System;
using System.IO;
using Android.OS;
using SQLite;
using VelreRex.Droid;
using Java.IO;
using Java.Util.Zip;
using System.Threading;

[assembly: Xamarin.Forms.Dependency(typeof(DBUtils))]
namespace VelreRex.Droid
{
	public class DBUtils : ISQLite
	{
		public DBUtils()
		{
		}

		public SQLiteConnection GetConnection()
		{
			var sqliteFilename = "VelreRex.db3";
			string documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal); // Documents folder
			var path = Path.Combine(documentsPath, sqliteFilename);

			// The second argument makes sqlite-net store DateTime values as ticks; each call
			// returns a new connection.
			var conn = new SQLiteConnection(path, true);

			// Return the database connection 
			return conn;
		}

		public string GetZipDBPath()
		{
			Java.IO.File destination = global::Android.OS.Environment.GetExternalStoragePublicDirectory(global::Android.OS.Environment.DirectoryDownloads);

			//save exporting database
			string documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal); // Documents folder
			var zipFileName = "VelreRex.zip";
			var dbFileName = "VelreRex.db3";
			string zipPath = System.IO.Path.Combine(destination.Path, zipFileName);
			string dbPath = System.IO.Path.Combine(documentsPath, dbFileName);

			FileStream f = new FileStream(zipPath, FileMode.Create);

			//create a zip
			ZipOutputStream zipOut = new ZipOutputStream(f);

			// The name has no slash, so LastIndexOf gives -1, and Substring(0) keeps the whole
			// file name as the entry name.
			ZipEntry entry = new ZipEntry(dbFileName.Substring(dbFileName.LastIndexOf("/") + 1));
			zipOut.PutNextEntry(entry);

			byte[] bytes = System.IO.File.ReadAllBytes(dbPath);
			zipOut.Write(bytes);
			zipOut.CloseEntry();

			zipOut.Close();
			zipOut.Dispose();
			f.Dispose();

			// Blocks the calling thread for five seconds after the streams are closed, before the
			// path is returned.
			System.Threading.Thread.Sleep(5000);

			return zipPath;
		}

		public byte[] GetFileStream()
		{
			var zipDBPath = GetZipDBPath();
			byte[] returnStream = System.IO.File.ReadAllBytes(zipDBPath);
			if (returnStream != null)
			{
				return returnStream;
			}
			else
			{
				return new byte[1];
			}
		}
	}
}
