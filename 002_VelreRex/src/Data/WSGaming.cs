using System.Threading.Tasks;
using System.Collections.Generic;
using Models;
using Newtonsoft.Json;
using VelreRex.Messages;

namespace Data
{
    /// <summary>
    /// Journeys, teams, membership, profile images and packs. Each call goes through
    /// WSRecruitment.Call with the session block.
    /// </summary>
    public static class WSGaming
    {
        /// <summary>
        /// On success the journey also replaces JourneyCacheData.Parent, which the pages read.
        /// </summary>
        public static async Task<BRAREVELJourney> GetBrarevelJourney(string userName)
        {
            // Created up front so Response can still be attached when the read callback never
            // runs, for example on a failed call.
            BRAREVELJourney journey = new BRAREVELJourney();
            Dictionary<string, string> data = WSRecruitment.Session();
            data["TargetUserName"] = userName;
            ResponseStatus res_status = await WSRecruitment.Call("gaming/GetBrarevelJourney", WSRecruitment.Json(data), "Get Brarevel Journey", (str) =>
            {
                // Runs only on Status "1". A reply that is not a journey object throws here, and
                // Call turns that into Code 0 with the exception message.
                journey = JsonConvert.DeserializeObject<BRAREVELJourney>(str);
                // On failure the cached Parent keeps its earlier value, so pages reading it can
                // show stale figures.
                JourneyCacheData.Parent = journey.Parent;
            });
            journey.Response = res_status;
            return journey;
        }

        public static async Task<MyTeamJourney> GetMyTeamJourney()
        {
            MyTeamJourney team = new MyTeamJourney();
            // Same pattern as the journey call: an empty record carries the ResponseStatus when
            // nothing is read.
            ResponseStatus res_status = await WSRecruitment.Call("gaming/GetMyTeamJourney", WSRecruitment.Json(WSRecruitment.Session()), "Get My Team Journey", (str) => team = JsonConvert.DeserializeObject<MyTeamJourney>(str));
            team.Response = res_status;
            return team;
        }

        public static async Task<MyTeamJourney> TeamMemberJourney(string userName)
        {
            MyTeamJourney team = new MyTeamJourney();
            Dictionary<string, string> data = WSRecruitment.Session();
            data["MemberUserName"] = userName;
            ResponseStatus res_status = await WSRecruitment.Call("gaming/TeamMemberJourney", WSRecruitment.Json(data), "Team Member Journey", (str) => team = JsonConvert.DeserializeObject<MyTeamJourney>(str));
            team.Response = res_status;
            return team;
        }

        public static async Task<ResponseStatus> ChangeTeamRule(string rule)
        {
            Dictionary<string, string> data = WSRecruitment.Session();
            data["JoiningRule"] = rule;
            return await WSRecruitment.Call("gaming/ChangeTeamRule", WSRecruitment.Json(data), "Change Team Rule");
        }

        /// <summary>
        /// On success the new CustomerType goes into JourneyCacheData.Parent, which the membership page reads.
        /// </summary>
        public static async Task<ResponseStatus> ChangeCustomerStatus(string status)
        {
            Dictionary<string, string> data = WSRecruitment.Session();
            data["CustomerStatus"] = status;
            // The reply must have a CustomerType key and JourneyCacheData.Parent must be set.
            // Otherwise the throw inside read becomes Code 0 in Call.
            return await WSRecruitment.Call("gaming/ChangeCustomerStatus", WSRecruitment.Json(data), "Change Customer Status", (str) => JourneyCacheData.Parent.CustomerType = JsonConvert.DeserializeObject<Dictionary<string, object>>(str)["CustomerType"].ToString());
        }

        /// <summary>
        /// Starts the downloads of the user's picture and the team members' pictures; the head
        /// downloads them and App stores them on DownloadFinishedMessage.
        /// </summary>
        public static async Task GetCustomerProfileImages(bool force)
        {
            // The flag is not used.
            await WSRecruitment.Call("gaming/GetCustomerProfileImages", WSRecruitment.Json(WSRecruitment.Session()), "Get Customer Profile Images", (str) =>
            {
                var resp = JsonConvert.DeserializeObject<Dictionary<string, object>>(str);
                // "1" marks the signed-in user's own picture. Members are sent below with
                // IsUserPic "0".
                Utils.GeneralUtils.DownloadProfileImage("UserProfilePic", resp["ProfilePic"].ToString(), "1");
                // Members comes back as a nested JSON value, so it is turned back into text and
                // parsed as a list. Each entry needs ImageURL and UserName keys.
                foreach (Dictionary<string, string> member in JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(resp["Members"].ToString()))
                {
                    // Each member's image is stored under the member's user name.
                    Xamarin.Forms.MessagingCenter.Send(new DownloadMessage { Url = member["ImageURL"], ImageName = member["UserName"], UserName = member["UserName"], IsUserPic = "0" }, "Download");
                }
            });
        }

        public static async Task<BRAREVELProductDetail> GetValuePackProducts()
        {
            return await Products("backoffice/GetValuePackProducts", "Get Value Pack Products");
        }

        public static async Task<BRAREVELProductDetail> GetBRAREVELPackProducts()
        {
            return await Products("backoffice/GetBRAREVELPackProducts", "Get BRAREVEL Pack Products");
        }

        public static async Task<BRAREVELProductDetail> GetGoldPackProducts()
        {
            return await Products("backoffice/GetGoldPackProducts", "Get Gold Pack Products");
        }

        public static async Task<BRAREVELProducts> GetGoldPack()
        {
            return await Pack("backoffice/GetGoldPack", "Get Gold Pack");
        }

        public static async Task<BRAREVELProducts> GetBRAREVELPack()
        {
            return await Pack("backoffice/GetBRAREVELPack", "Get BRAREVEL Pack");
        }

        /// <summary>
        /// Shared by the three pack-product lists. Only the path and the log event differ.
        /// </summary>
        static async Task<BRAREVELProductDetail> Products(string path, string logEvent)
        {
            BRAREVELProductDetail detail = new BRAREVELProductDetail();
            ResponseStatus res_status = await WSRecruitment.Call(path, WSRecruitment.Json(WSRecruitment.Session()), logEvent, (str) => detail = JsonConvert.DeserializeObject<BRAREVELProductDetail>(str));
            detail.Response = res_status;
            return detail;
        }

        /// <summary>
        /// The reply is the BRAREVELProducts record with its own Status and ErrorCode; BPpage handles
        /// Status "2" itself. Error holds the translated ErrorCode, or the failure text.
        /// </summary>
        static async Task<BRAREVELProducts> Pack(string path, string logEvent)
        {
            // Status "0" and an empty ErrorCode make a call whose read never ran look
            // unsuccessful.
            BRAREVELProducts pack = new BRAREVELProducts { Status = "0", ErrorCode = "" };
            // With anyStatus, read parses every reply, Status "2" included, and Call skips its own
            // session-expiry check.
            ResponseStatus res_status = await WSRecruitment.Call(path, WSRecruitment.Json(WSRecruitment.Session()), logEvent, (str) => pack = JsonConvert.DeserializeObject<BRAREVELProducts>(str), true);
            // Call's Message is the translated ErrorCode or the failure text.
            if (!res_status.Code.Equals(1))
            {
                pack.Error = res_status.Message;
            }
            return pack;
        }
    }
}
