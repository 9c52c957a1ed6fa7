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

			var conn = new SQLiteConnection(path, true);

			// Return the database connection 
			return conn;
		}

		public string GetZipDBPath()
		{
			Java.IO.File destination = global::Android.OS.Environment.GetExternalStoragePublicDirectory(global::Android.OS.Environment.DirectoryDownloads);

			//save exporting database
			string documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal); // Documents folder
			var sqliteFilename = "VelreRex.zip";
			var sqliteFilename1 = "VelreRex.db3";
			string filePath = System.IO.Path.Combine(destination.Path, sqliteFilename);
			string filePath1 = System.IO.Path.Combine(documentsPath, sqliteFilename1);

			var zipPath = filePath;

			FileStream f = new FileStream(zipPath, FileMode.Create);

			//create a zip
			ZipOutputStream zipOut = new ZipOutputStream(f);

			ZipEntry entry = new ZipEntry(sqliteFilename1.Substring(sqliteFilename1.LastIndexOf("/") + 1));
			zipOut.PutNextEntry(entry);

			byte[] bytes = System.IO.File.ReadAllBytes(filePath1);
			zipOut.Write(bytes);
			zipOut.CloseEntry();

			zipOut.Close();
			zipOut.Dispose();
			f.Dispose();

			System.Threading.Thread.Sleep(5000);

			return zipPath;
		}

		public byte[] GetFileStream()
		{
			var zipDBPath = GetZipDBPath();
			byte[] returnStream;
			returnStream = System.IO.File.ReadAllBytes(zipDBPath);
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
