/*
 * Reads the device address book after asking for permission and turns it into UserContacts rows,
 * one per phone number, and logs rather than returns contacts whose name marks them as spam.
 * Thumbnails are saved to the personal folder under the contact id. When permission is refused it
 * posts a completed LoadMessage on the UI thread and returns an empty list.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Android.Content;
using Android.Database;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Threading.Tasks;
using SQLite;
using Xamarin.Forms;
using VelreRex.Droid;
using Xamarin.Contacts;
using System.Linq;

[assembly: Xamarin.Forms.Dependency(typeof(PhoneContacts))]
namespace VelreRex.Droid
{
	using Models = global::Models;
	public class PhoneContacts : Models.IPhoneContacts
	{
		public async Task<List<Models.UserContacts>> GetContacts()
		{
			List<Models.UserContacts> retList = new List<Models.UserContacts>();
			AddressBook book = new AddressBook(Forms.Context.ApplicationContext);
			var permissionGranted = await book.RequestPermission();
			var loadedCount = 0;

			LoadMessage message = new LoadMessage ();

			if (permissionGranted)
			{
				// A permitted but empty address book returns at once, without any LoadMessage.
				if (!book.Any())
				{
					return retList;
				}
				message.Total = book.Count();

				using (var enumerator = book.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						Xamarin.Contacts.Contact c = enumerator.Current;
						var imagePath = "IconProfileImage.png";
						ImageSource.FromFile ("IconProfileImage.png");
						var phones = c.Phones;
						if (c.GetThumbnail() != null)
						{
							
							var path =  System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), c.Id + ".png");
							#pragma warning disable 4014
							// The save is started but not awaited, so image_path is set before the
							// file write completes.
							c.SaveThumbnailAsync(path);
							#pragma warning restore 4014
							imagePath = path;
						}

						// Example: a contact with two numbers yields two rows sharing NativeId and
						// image path; a contact with no numbers yields none.
						foreach (Phone p in phones)
						{
							var userContact = new Models.UserContacts();
							// Missing parts leave extra spaces: first name "Ann", no middle name
							// and last name "Lee" give "Ann  Lee".
							userContact.ContactName = String.Format ("{0} {1} {2}", c.FirstName, c.MiddleName, c.LastName);
							if (!userContact.ContactName.ToLower ().Contains ("identified as spam") && 
								!userContact.ContactName.ToLower ().Trim().Equals("spam")) 
							{
                                userContact.NativeId = c.Id;
                                userContact.image_path = imagePath;
                                userContact.MobileNumber = p.Number;
                                retList.Add(userContact);
                            }
							else
							{
								var log = new Models.UserLogs ();
								log.UserName = Models.UserInfo.GetUserInfo ().UserName;
								log.LogType = "Spam Contact";
								log.LogEvent = "Load Address book Contacts";
								log.LogData = Newtonsoft.Json.JsonConvert.SerializeObject (userContact);
								log.LogDate = DateTime.Now;
								log.Save ();
							}
						}

						// Counts contacts, not numbers; Message becomes the translated text
						// followed by a count such as "(3/120)".
						loadedCount = loadedCount + 1;
						message.Synced = loadedCount;
						message.Message = String.Format ("{0} ({1}/{2})", 
							Utils.GeneralUtils.GetTranslatedText ("msg_loading_contacts"), loadedCount,
							message.Total);
					}
				}
			}
			else 
			{
				message.isCompleted = true;
				message.Message = string.Empty;
				Device.BeginInvokeOnMainThread(() =>
				{
					MessagingCenter.Send(message, "LoadMessage");
				});
			}

			return retList;
		}
	}
}
