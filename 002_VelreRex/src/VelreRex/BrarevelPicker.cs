/*
 * Picker subclass that adds no behavior of its own.
 */
using Xamarin.Forms;

namespace VelreRex
{
    public class BrarevelPicker : Picker
    {
        public BrarevelPicker()
        {
        }
    }
}
