/*
 * Gift code payload with the recipient's mobile number and identity fields, a used flag held as
 * text, a country list with dial codes, and a response status.
 */
using System.Collections.Generic;

namespace Models
{
	public class GiftCode
	{
		public string? MobileNumber { get; set; }
		public string? UserName { get; set; }
		public string? CustomerId { get; set; }
		public string? FirstName { get; set; }
		public string? LastName { get; set; }
		public string? IsUsed { get; set; }
		public List<Models.GiftCodeCountry>? Countries { get; set; }
		public ResponseStatus? Response { get; set; }

		public GiftCode()
		{
			// Both members start non-null, so a fresh GiftCode can be filled or read without null
			// checks.
			Response = new ResponseStatus();
			Countries = new List<Models.GiftCodeCountry>();
		}
	}
	public class GiftCodeCountry
	{
		public string? CountryName { get; set; }
		public string? CountryId { get; set; }
		public string? DialCode { get; set; }

		public GiftCodeCountry()
		{
		}
	}
}
