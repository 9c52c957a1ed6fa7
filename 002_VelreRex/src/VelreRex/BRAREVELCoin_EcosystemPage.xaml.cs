namespace VelreRex
{
    /// <summary>
    /// The LEOcoin ecosystem: the same page as BRAREVEL_EcosystemPage with its own title and content.
    /// </summary>
    public class BRAREVELCoin_EcosystemPage : BRAREVEL_EcosystemPage
    {
        public BRAREVELCoin_EcosystemPage() : base("BRAREVELCoin_Ecosystem.html")
        {
            Title = Resx.AppResources.lbl_leocoin_ecosystem;
        }
    }
}
