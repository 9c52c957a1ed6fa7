/*
 * Holds a dashboard entry's icon and name as two plain strings.
 */
using VelreRex;

namespace VelreRex.Models
{
	public class BRAREVELDashboardM
	{
        public string pg_icon { get; set; }
        public string pg_name { get; set; }
    }
}
