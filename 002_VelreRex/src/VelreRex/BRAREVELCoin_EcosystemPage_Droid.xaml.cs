namespace VelreRex
{
    /// <summary>
    /// The Android variant shows the same content as BRAREVELCoin_EcosystemPage.
    /// </summary>
    public class BRAREVELCoin_EcosystemPage_Droid : BRAREVELCoin_EcosystemPage
    {
    }
}
