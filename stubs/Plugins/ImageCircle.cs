// Stand-in for the Xam.Plugins.Forms.ImageCircle plugin (ImageCircle.Forms.Plugin.Abstractions): a round image is an Image here.
namespace ImageCircle.Forms.Plugin.Abstractions
{
    public class CircleImage : Xamarin.Forms.Image { }
}
