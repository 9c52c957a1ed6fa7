using Xamarin.Forms;

namespace VelreRex
{
    /// <summary>
    /// A Label with its own type for the platform font renderers. WantsScaling is set by the iOS
    /// renderer when it attaches.
    /// </summary>
    public class BrarevelFontLabel : Label
    {
        public bool WantsScaling { get; set; }
    }
}
