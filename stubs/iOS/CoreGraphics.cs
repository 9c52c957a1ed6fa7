// Stand-in for Xamarin.iOS's CoreGraphics (CGRect) and ObjCRuntime (Runtime.Arch) namespaces.
namespace CoreGraphics
{
    public struct CGRect
    {
        public CGRect(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public double X { get; }
        public double Y { get; }
        public double Width { get; }
        public double Height { get; }
    }
}

namespace ObjCRuntime
{
    public enum Arch { DEVICE, SIMULATOR }

    public static class Runtime
    {
        /// <summary>The app runs as on a device.</summary>
        public static Arch Arch => Arch.DEVICE;
    }
}
