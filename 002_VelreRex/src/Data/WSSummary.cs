using System.Threading.Tasks;
using Models;
using Newtonsoft.Json;

namespace Data
{
    /// <summary>
    /// The account and business summary (POST backoffice/GetBrarevelSummary).
    /// </summary>
    public static class WSSummary
    {
        public static async Task<BRAREVELSummary> GetBrarevelSummary()
        {
            // Created up front so Response can be attached even when read never runs.
            BRAREVELSummary summary = new BRAREVELSummary();
            ResponseStatus res_status = await WSRecruitment.Call("backoffice/GetBrarevelSummary", WSRecruitment.Json(WSRecruitment.Session()), "Get Brarevel Summary", (str) => summary = JsonConvert.DeserializeObject<BRAREVELSummary>(str));
            summary.Response = res_status;
            return summary;
        }
    }
}
