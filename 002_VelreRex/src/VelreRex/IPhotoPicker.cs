/*
 * Declares three calls that each return image data as a byte array, two of them taking a path.
 */
namespace VelreRex
{
    public interface IPhotoPicker
    {
        byte[] GetImage();
        byte[] SaveImage(string Path);
        byte[] ImageSize(string Path);
    }
}
