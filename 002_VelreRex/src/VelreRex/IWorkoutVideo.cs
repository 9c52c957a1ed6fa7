/*
 * Declares a single Play call that takes a video URL as a string.
 */
namespace VelreRex
{
    public interface IWorkoutVideo
    {
        void Play(string url);
    }
}
