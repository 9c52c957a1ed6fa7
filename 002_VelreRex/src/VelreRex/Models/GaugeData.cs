/*
 * Stores a row of integer progress markers in the app's SQLite database and derives level flags
 * from them. GetGaugeData reads the first row and creates and saves a blank one when the read
 * fails. Save updates or inserts depending on ID, and Truncate clears the table.
 */
using System;
using System.Linq;
using SQLite;

namespace VelreRex.Models
{
    public class GaugeData
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public int Gl { get; set; }
        public int Ve { get; set; }
        public int Lm { get; set; }
        public int Inv { get; set; }
        public int Mt { get; set; }
        public int Inv10 { get; set; }
        public int Fu { get; set; }
        public int Inv100 { get; set; }
        public int Br { get; set; }
        public int Sl { get; set; }
        public int Go { get; set; }
        public int Pl { get; set; }
        public int Level1
        {
            get
            {
                // Returns 1 only when the four markers sum to exactly 4, for example when all four
                // are 1; a sum of 3 or 5 gives 0.
                if ((Gl + Ve + Lm + Inv).Equals(4))
                    return 1;
                else
                    return 0;
            }
        }

        public int Level2
        {
            get
            {
                if ((Mt + Inv10 + Fu + Inv100).Equals(4))
                    return 1;
                else
                    return 0;
            }
        }
        public int Level2Start
        {
            get
            {
                // Returns 1 as soon as any of the four level-two markers makes the sum nonzero,
                // while Level2 needs the full sum of 4.
                if (!(Mt + Inv10 + Fu + Inv100).Equals(0))
                    return 1;
                else
                    return 0;
            }
        }
        public string CurrentRank { get; set; } = "";

        public int Save()
        {
            var conn = App.Database;
            // A nonzero ID means the row was already stored, so it is updated in place; a new
            // object has ID 0 and is inserted.
            if (this.ID != 0)
            {
                conn.Update(this);
                conn.Commit();
                return this.ID;
            }
            else
            {
                var id = conn.Insert(this);
                conn.Commit();

                return id;
            }
        }

        public static GaugeData GetGaugeData()
        {
            var conn = App.Database;
            try
            {
                // First throws on an empty table, and the catch then creates, saves and returns a
                // blank row, so an empty table gives a fresh row instead of an error.
                return conn.Table<GaugeData>().First();
            }
            catch (Exception e)
            {
                GaugeData gaugeData = new GaugeData();
                gaugeData.Save();
                return gaugeData;
            }

        }

        public static void Truncate()
        {
            var conn = App.Database;
            string sql = @"DELETE FROM [GaugeData]";
            try
            {
                // Any exception from the delete is caught and ignored.
                conn.Query<GaugeData>(sql);
            }
            catch (Exception e)
            {

            }
        }

    }
}
