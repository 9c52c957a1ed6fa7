/*
 * Declares a setter for an image name and a call that returns a new image path for a file path.
 */
namespace VelreRex
{
    public interface IMergeImage
    {
        string NewImagePath(string FilePath);

        void SetImageName(string ImageName);
    }
}
