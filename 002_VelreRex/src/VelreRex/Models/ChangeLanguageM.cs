/*
 * Holds one language choice as a country's flag, name and code strings.
 */
namespace VelreRex.Models
{
    public class ChangeLanguageM
    {
        public string CountryFlag { get; set; }
		public string CountryName { get; set; }
        public string CountryCode { get; set; }

    }
}
