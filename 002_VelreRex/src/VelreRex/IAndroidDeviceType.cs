/*
 * Declares a single call that returns an integer device type ID.
 */
namespace VelreRex
{
    public interface IAndroidDeviceType
    {
        int GetDeviceTypeID();
    }
}
