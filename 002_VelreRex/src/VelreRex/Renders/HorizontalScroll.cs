/*
 * Empty subclass of Xamarin.Forms ScrollView; it adds no members of its own.
 */
using Xamarin.Forms;

namespace VelreRex.Renders
{
    public class HorizontalScroll : ScrollView
    { }
}
