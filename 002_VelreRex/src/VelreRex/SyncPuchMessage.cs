/*
 * Empty class with only a parameterless constructor and no members.
 */
using Xamarin.Forms;

namespace VelreRex
{
    public class SyncPuchMessage
    {
        public SyncPuchMessage()
        {
        }
    }
}
