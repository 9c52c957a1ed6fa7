namespace VelreRex
{
    /// <summary>
    /// Carries no data; asks the platform to stop the contact load.
    /// </summary>
    public class StopContactLoadTaskMessage
    {
    }
}
