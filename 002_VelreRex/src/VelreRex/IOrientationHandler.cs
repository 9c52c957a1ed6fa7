/*
 * Declares calls that force landscape or portrait orientation.
 */
namespace VelreRex
{
    public interface IOrientationHandler
    {
        void ForceLandscape();
        void ForcePortrait();
    }
}
