using System.Collections.Generic;
using System.Threading.Tasks;

namespace Models
{
    public interface IPhoneContacts
    {
        /// <summary>
        /// Asynchronously reads the phone's contacts.
        /// </summary>
        Task<List<UserContacts>> GetContacts();
    }
}
