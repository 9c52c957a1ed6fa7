/*
 * Subclasses Entry without adding members; the constructor only calls the base.
 */
using Xamarin.Forms;
namespace VelreRex
{
    public class NoBorderEntry : Entry
    {
        public NoBorderEntry():base()
        {
            
        }

    }
}
