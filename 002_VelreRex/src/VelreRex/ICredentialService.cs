/*
 * Declares calls that return a string ID for a given device ID and a secure Android ID string.
 */
namespace VelreRex
{
    public interface ICredentialService
    {
        string GetUniqueID(string deviceId);
        string GetSecureAndroidId();
    }
}
