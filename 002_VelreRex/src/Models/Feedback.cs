/*
 * Builds a feedback record prefilled from the stored user's device details. Make is set to "Apple"
 * only on iOS, and Comment, Screen and Resolution start empty.
 */
using Xamarin.Forms;

namespace Models
{
	public class Feedback
	{
		public string? DeviceTypeId { get; set; }
		public string? Make { get; set; }
		public string? Model { get; set; }
		public string? OSVersion { get; set; }
		public string? Resolution { get; set; }
		public string? Comment { get; set; }
		public string? Screen { get; set; }

		public Feedback()
		{
			Models.UserInfo cUser = Models.UserInfo.GetUserInfo();

			DeviceTypeId = cUser.DeviceTypeId.ToString();
			Model = cUser.DeviceModel;
			// OSVersion is filled from DeviceName.
			OSVersion = cUser.DeviceName;
			Screen = string.Empty;
			Comment = string.Empty;
			Resolution = string.Empty;

			Make = string.Empty;
			if (Device.OS == TargetPlatform.iOS) { Make = "Apple"; };
		}

	}
}
