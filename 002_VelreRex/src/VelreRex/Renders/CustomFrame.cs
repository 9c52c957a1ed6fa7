/*
 * Empty subclass of Xamarin.Forms Frame; it adds no members of its own.
 */
using Xamarin.Forms;

namespace VelreRex.Renders
{
    public class CustomFrame : Frame
    {
    }
}
