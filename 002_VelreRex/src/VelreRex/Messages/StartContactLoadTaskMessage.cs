namespace VelreRex
{
    /// <summary>
    /// Carries no data; asks the platform to start the contact load.
    /// </summary>
    public class StartContactLoadTaskMessage
    {
    }
}
