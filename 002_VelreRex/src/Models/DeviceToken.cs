/*
 * Stores device tokens through the app's shared SQLite connection. Save updates the row when ID is
 * nonzero and inserts otherwise. Truncate deletes every row.
 */
using System;

using SQLite;

namespace Models
{
	public class DeviceToken
	{
		public DeviceToken(){}

		protected static SQLiteConnection Database
		{
			get
			{
				return VelreRex.App.Database;
			}
		}
		
		[PrimaryKey, AutoIncrement]
		public int ID { get; set; }

		public string? DeviceTokenNo { get; set; }
		public DateTime ContactTokenDtTime { get; set; } = DateTime.Now;

		public int Save()
		{
			SQLiteConnection db = Database;
			int id;

			// ID 0 means the row is not stored yet, because AutoIncrement assigns the key on
			// insert. The insert path returns Insert's result rather than this.ID.
			if (this.ID != 0)
			{
				db.Update(this);
				db.Commit();
				return this.ID;
			}
			else
			{
				id = db.Insert(this);
				db.Commit();				
			}
			return id;
		}
		public static void Truncate()
		{
			SQLiteConnection db = Database;
			string strSql = "DELETE FROM [DeviceToken]";
			// Any exception from the delete is swallowed, so callers get no signal when the table
			// is not cleared.
			try {
				db.Query<Models.UserContacts>(strSql);
			} catch (Exception) { }
		}
	}
}
