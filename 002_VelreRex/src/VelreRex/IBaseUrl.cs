/*
 * Declares string getters for a URL and a base path, an existence check for a named image, and a
 * path lookup by image name.
 */
namespace VelreRex
{
    public interface IBaseUrl
    {
        string Get();
        string GetBasePath();
        bool isExistImage(string ImageName);
        string GetImagePathByName(string ImageName);
    }
}
