/*
 * WebClient subclass that adds a write-only Timeout property to the inherited download behaviour.
 */
using System.Net;

namespace VelreRex.iOS
{
	public class MyWebClient :WebClient
	{
        int timeout;
        public int Timeout
        {
            set
            {
                //do nothing
            }
        }
    }
}
