/*
 * Declares one parameterless call, OpenVelreRex, that returns nothing.
 */
namespace VelreRex.Interfaces
{
    public interface IOpenRenroTorApp
    {
        void OpenVelreRex();
    }
}
