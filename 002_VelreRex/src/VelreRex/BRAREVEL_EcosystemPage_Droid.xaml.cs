namespace VelreRex
{
    /// <summary>
    /// The Android variant shows the same content as BRAREVEL_EcosystemPage.
    /// </summary>
    public class BRAREVEL_EcosystemPage_Droid : BRAREVEL_EcosystemPage
    {
    }
}
