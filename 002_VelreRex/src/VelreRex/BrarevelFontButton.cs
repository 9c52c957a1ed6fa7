using Xamarin.Forms;

namespace VelreRex
{
    /// <summary>
    /// Adds nothing to Button; it exists as its own type.
    /// </summary>
    public class BrarevelFontButton : Button
    {
    }
}
