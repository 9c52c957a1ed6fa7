namespace VelreRex
{
    /// <summary>
    /// Progress and end of a contact load. Synced counts the contacts handled so far (the
    /// platform's address-book reader sets it while reading, ContactLoadTask at the end once the
    /// server has them); the contacts pages read it as IsContactSynced.
    /// </summary>
    public class LoadMessage
    {
        public bool isCompleted { get; set; }
        public string Message { get; set; }
        public int Total { get; set; }
        public int Synced { get; set; }
        public bool IsContactSynced { get { return Synced > 0; } }
    }
}
