/*
 * Holds one team member's image, first name, surname and rank as strings.
 */
using VelreRex;

namespace VelreRex.Models
{
	public class MyTeamModel
	{
		public string Image { get; set; }
		public string FirstName { get; set; }
		public string SurName { get; set; }
		public string Rank { get; set; }

	}
}
