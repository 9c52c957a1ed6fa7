using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UIKit;
using Models;
using Foundation;
using Xamarin.Contacts;
using System.Linq;

[assembly: Xamarin.Forms.Dependency(typeof(VelreRex.iOS.PhoneContacts))]
namespace VelreRex.iOS
{
    public class PhoneContacts : global::Models.IPhoneContacts
    {
        /// <summary>
        /// Returns an empty list when permission is denied, after showing a Korean alert that asks
        /// the user to allow contact access in Settings.
        /// </summary>
        public async Task<List<UserContacts>> GetContacts()
        {
            var _userContacts = new List<UserContacts>();

            var book = new AddressBook();
            if (!await book.RequestPermission())
            {

                UIAlertView alertView = new UIAlertView();
                alertView.AddButton("확인");
                alertView.Message = "연락처 가져오기 권한이 허가되지 않았습니다.\n 설정에서 연락처 액세스를 '확인' 해 주세요.";
                alertView.Show();
            }
            else
            {
                // Contacts are sorted by last name. Only the first phone number of each contact is
                // kept, and contacts without an ID or a number are skipped.
                var fContacts = book.OrderBy(c => c.LastName);

                foreach (var contact in fContacts)
                {
                    if (contact != null
                    && contact.Id != null && contact.Phones != null
                    && contact.Phones.Any() == true
                    && contact.Phones.First() != null
                    && contact.Phones.First().Number != null)
                        _userContacts.Add(new UserContacts { NativeId = contact.Id, ContactName = contact.DisplayName, MobileNumber = contact.Phones.First().Number });
                }
            }

            return _userContacts;
        }
    }
}
