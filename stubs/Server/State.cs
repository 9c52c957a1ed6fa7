// Stands in for the data store and business rules of the app's back end (which cannot be had):
// members, gift codes, invitations, contact uploads, purchases, feedback, log uploads, pushes and
// the catalogue read from data.json. Everything lives in memory; lock the state object when a test
// reads or changes it while the server runs (the public methods below lock by themselves).
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace VelreRexServer;

public class Member
{
    public string UserName { get; set; }
    public string Password { set => PasswordHash = Hash(value); }   // data.json gives the first member's password in clear text
    public string PasswordHash { get; set; }
    public string CustomerId { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string Email { get; set; }
    public bool EmailVerified { get; set; }
    public string VerificationCode { get; set; }
    public string CustomerType { get; set; } = "Customer";          // "Customer" or "Member"
    public string CountryID { get; set; }
    public string CountryName { get; set; }
    public string CountryCode { get; set; }
    public string MobileNumber { get; set; }
    public string CurrLang { get; set; } = "en";
    public string Sponsor { get; set; }                              // the inviter's user name; null for the first member
    public string Leg { get; set; }                                  // "Left" or "Right" under the sponsor
    public string JoiningRule { get; set; } = "Auto";                // "Auto", "Left" or "Right"
    public string GiftCode { get; set; } = "";
    public string ProfilePic { get; set; } = "profile.png";         // file under files/images
    public string FrameName { get; set; } = "frame1.png";
    public bool CanSendLogs { get; set; }
    public decimal OnlineBalance { get; set; }
    public decimal OwnershipBalance { get; set; }
    public decimal BonusBalance { get; set; }
    public string ResetToken { get; set; }
    public string TokenID { get; set; }
    public string DeviceID { get; set; }
    public string DeviceTypeId { get; set; }
    public string DeviceModel { get; set; }
    public string DeviceName { get; set; }
    public string SystemName { get; set; }
    public string DeviceToken { get; set; }
    public string AppVersion { get; set; }
    public DateTime UpdatedAt { get; set; } = DateTime.UtcNow;

    public static string Hash(string password) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes("velrerex:" + password)));
    public bool CheckPassword(string password) => PasswordHash == Hash(password ?? "");
}

public class GiftCode
{
    public string Code { get; set; }
    public string Inviter { get; set; }
    public string MobileNumber { get; set; }
    public DateTime CreatedAt { get; set; } = DateTime.UtcNow;
    public DateTime ExpiresAt { get; set; }
    public bool Expired { get; set; }                                // withdrawn by GiftCodeExpiration
    public string UsedBy { get; set; }
    public bool IsOpen => UsedBy == null && !Expired && ExpiresAt > DateTime.UtcNow;
}

public class Invitation
{
    public string Inviter { get; set; }
    public string MobileNumber { get; set; }
    public string ContactName { get; set; }
    public int Count { get; set; }
    public int FollowUps { get; set; }
    public DateTime FirstAt { get; set; }
    public DateTime LastAt { get; set; }
    public bool Withdrawn { get; set; }
}

public class ContactUpload
{
    public string Token { get; set; }
    public string UserName { get; set; }
    public string SyncCountryCode { get; set; }
    public string SyncCountryID { get; set; }
    public List<(string Number, string Name)> Contacts { get; } = new();
    public DateTime CreatedAt { get; set; } = DateTime.UtcNow;
}

public class Product
{
    public string ProductId { get; set; }
    public string ProductName { get; set; }
    public string URL { get; set; }                                  // template with {ProductId} and {CustomerId}
    public int Months { get; set; }
    public int RP { get; set; }
    public int Seminars { get; set; }
    public int VipSeminars { get; set; }
}

// A bought pack. The server never creates one itself: a test calls ServerState.RecordPurchase.
public class Purchase
{
    public string Family { get; set; }                               // "value", "brarevel" or "gold"
    public int RP { get; set; }
    public int Seminars { get; set; }
    public int VipSeminars { get; set; }
    public string UserName { get; set; }
    public string ID { get; set; }
    public string ShopProductID { get; set; }
    public string ProductName { get; set; }
    public string StartDate { get; set; }
    public string EndDate { get; set; }
    public string Entry_Datetime { get; set; }
    public string Duration { get; set; }
    public string UpgradeDatetime { get; set; } = "";
    public string CustomerID { get; set; }
    public string isRecurring { get; set; } = "false";
    public string isExtended { get; set; } = "false";
    public string ExtendedDatetime { get; set; } = "";
    public string CF_ID { get; set; } = "";
    public string isCancelled { get; set; } = "false";
    public string Cancelled_Datetime { get; set; } = "";
    public string ReferenceNumber { get; set; } = "";
    public string Seminar_Activated { get; set; } = "0";
    public string Coreline_Activated { get; set; } = "0";
    public string Coreline_Completed { get; set; } = "0";
    public string Skills_Activated { get; set; } = "0";
    public string Skills_Completed { get; set; } = "0";
    public string Total_ApproxCoins { get; set; } = "0";
    public string Total_CoinGenerated { get; set; } = "0";
    public string URL { get; set; } = "";
    public string Seminar_VIP_Activated { get; set; } = "0";
    public string IsUpgrade { get; set; } = "false";
    public bool IsActive => isCancelled != "true" && DateTime.Parse(StartDate) <= DateTime.UtcNow && DateTime.Parse(EndDate) >= DateTime.UtcNow;
}

public record Country(string CountryId, string CountryName, string DialCode);
public record AppVersion(string DeviceTypeId, string VersionNumber, string RestrictedDate);
public record Rank(string Name, int RP);
public record Install(string UserName, string DeviceID, string DeviceTypeId, string VersionNumber, string BuildDate, DateTime At);
public record FeedbackEntry(string UserName, Dictionary<string, string> Fields, string ImageName, byte[] Image, DateTime At);
public record LogUpload(string UserName, string FileName, byte[] Data, DateTime At);
public record Push(string UserName, string DeviceToken, Dictionary<string, string> Data, DateTime At);

public class ServerState
{
    // Catalogue (data.json)
    public List<AppVersion> Versions { get; set; } = new();
    public List<string> AppLanguages { get; set; } = new();
    public List<Country> Countries { get; set; } = new();
    public JsonArray Languages { get; set; } = new();
    public JsonArray Categories { get; set; } = new();
    public JsonArray FileTypes { get; set; } = new();
    public JsonArray Downloads { get; set; } = new();
    public JsonArray TV { get; set; } = new();
    public Dictionary<string, List<Product>> Products { get; set; } = new();
    public string ShopUrl { get; set; }                              // the shop's full range, with {CustomerId}
    public List<Rank> Ranks { get; set; } = new();
    public int CoinsPerMember { get; set; }
    public int GiftCodeDays { get; set; } = 16;
    // Stored state
    public List<Member> Members { get; set; } = new();
    public List<GiftCode> GiftCodes { get; set; } = new();
    public List<Invitation> Invitations { get; } = new();
    public List<ContactUpload> ContactUploads { get; } = new();
    public List<Purchase> Purchases { get; } = new();
    public List<FeedbackEntry> Feedback { get; } = new();
    public List<LogUpload> LogUploads { get; } = new();
    public List<Install> Installs { get; } = new();
    public List<Push> Pushes { get; } = new();                        // what the real server would push; never sent
    public string FilesDir { get; set; }

    public static ServerState Load(string dataFile)
    {
        var state = JsonSerializer.Deserialize<ServerState>(File.ReadAllText(dataFile), new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
        state.FilesDir = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(dataFile)), "files");
        return state;
    }

    // ---- C# API for tests (and the admin a real back end would have) ----

    public Member FindMember(string userName) { lock (this) return Members.FirstOrDefault(m => string.Equals(m.UserName, userName?.Trim(), StringComparison.OrdinalIgnoreCase)); }

    public void VerifyEmail(string userName) { lock (this) FindMember(userName).EmailVerified = true; }

    // Support asks a member for the app logs: sets the flag and records the canSendLogs push.
    public void RequestLogs(string userName)
    {
        lock (this) { var m = FindMember(userName); m.CanSendLogs = true; AddPush(m, new() { ["canSendLogs"] = "true", ["title"] = "Logs Enabled", ["message"] = "Please send your app logs." }); }
    }

    // Records a pack bought in the outside shop (the server's endpoints never do this).
    public Purchase RecordPurchase(string userName, string family, string productId, DateTime? start = null)
    {
        lock (this)
        {
            var m = FindMember(userName); var p = Products[family].First(x => x.ProductId == productId); var s = start ?? DateTime.UtcNow.Date;
            var purchase = new Purchase
            {
                Family = family, RP = p.RP, Seminars = p.Seminars, VipSeminars = p.VipSeminars, UserName = m.UserName, ID = (Purchases.Count + 1).ToString(),
                ShopProductID = p.ProductId, ProductName = p.ProductName, StartDate = Iso(s), EndDate = Iso(s.AddMonths(p.Months)), Entry_Datetime = Iso(DateTime.UtcNow),
                Duration = p.Months.ToString(), CustomerID = m.CustomerId, URL = ProductUrl(p, m),
            };
            Purchases.Add(purchase);
            return purchase;
        }
    }

    public GiftCode IssueGiftCode(string inviter, string mobileNumber)
    {
        lock (this)
        {
            var number = Digits(mobileNumber);
            var open = GiftCodes.FirstOrDefault(g => g.Inviter == inviter && g.MobileNumber == number && g.IsOpen);
            if (open != null) return open;   // one active code per (inviter, number)
            string code;
            do code = new string(Enumerable.Range(0, 6).Select(_ => "ABCDEFGHJKLMNPQRSTUVWXYZ23456789"[RandomNumberGenerator.GetInt32(32)]).ToArray());
            while (GiftCodes.Any(g => g.Code == code));
            var gift = new GiftCode { Code = code, Inviter = inviter, MobileNumber = number, ExpiresAt = DateTime.UtcNow.AddDays(GiftCodeDays) };
            GiftCodes.Add(gift);
            return gift;
        }
    }

    // ---- rules used by the endpoints (callers hold the lock) ----

    public static string Iso(DateTime d) => d.ToString("yyyy-MM-ddTHH:mm:ss");
    public static string Digits(string s) => new string((s ?? "").Where(char.IsDigit).ToArray());
    public static bool SameNumber(string a, string b)
    {
        a = Digits(a); b = Digits(b);
        return a.Length > 0 && (a == b || (a.Length >= 9 && b.Length >= 9 && a[^9..] == b[^9..]));
    }
    public static string ProductUrl(Product p, Member m) => p.URL.Replace("{ProductId}", p.ProductId).Replace("{CustomerId}", m.CustomerId);

    public Member BySession(string userName, string tokenId)
    {
        if (string.IsNullOrEmpty(tokenId)) return null;
        var m = Members.FirstOrDefault(x => x.TokenID == tokenId);
        return m != null && (string.IsNullOrEmpty(userName) || string.Equals(m.UserName, userName.Trim(), StringComparison.OrdinalIgnoreCase)) ? m : null;
    }

    public GiftCode FindGiftCode(string code) => GiftCodes.FirstOrDefault(g => string.Equals(g.Code, new string((code ?? "").Where(c => !char.IsWhiteSpace(c)).ToArray()), StringComparison.OrdinalIgnoreCase));

    public List<Member> Team(Member m, string leg) => Members.Where(x => x.Sponsor == m.UserName && (leg == null || x.Leg == leg)).ToList();

    public bool InDownline(Member top, Member m)
    {
        for (var s = m.Sponsor; s != null; s = FindMember(s)?.Sponsor) if (s == top.UserName) return true;
        return false;
    }

    public int RankPoints(Member m) => Purchases.Where(p => p.UserName == m.UserName && p.IsActive).Sum(p => p.RP);

    // The side an inviter's new member joins: the inviter's rule, Auto = the smaller leg (Left on a tie).
    public string PlacementLeg(Member inviter) =>
        inviter.JoiningRule == "Left" || inviter.JoiningRule == "Right" ? inviter.JoiningRule : Team(inviter, "Right").Count < Team(inviter, "Left").Count ? "Right" : "Left";

    public void AddPush(Member to, Dictionary<string, string> data)
    {
        Pushes.Add(new Push(to.UserName, to.DeviceToken, data, DateTime.UtcNow));
        Console.WriteLine($"push to {to.UserName}: {JsonSerializer.Serialize(data)}");
    }

    // The journey of one member (BRAREVELParent / BRAREVELSide fields), computed from stored data.
    public Dictionary<string, object> Journey(Member m, string baseUrl)
    {
        static string F(bool b) => b ? "1" : "0";
        var invites = Invitations.Where(i => i.Inviter == m.UserName).ToList();
        var left = Team(m, "Left"); var right = Team(m, "Right");
        int leftRp = left.Sum(RankPoints), rightRp = right.Sum(RankPoints), total = leftRp + rightRp;
        bool get = true, email = m.EmailVerified, member = m.CustomerType == "Member", invite = invites.Count >= 1;
        bool myTeam = left.Count + right.Count >= 1, invite10 = invites.Count >= 10, invite100 = invites.Count >= 100, followUp = invites.Sum(i => i.FollowUps) >= 1;
        var pic = baseUrl + "/images/" + Uri.EscapeDataString(m.ProfilePic ?? "profile.png");
        var j = new Dictionary<string, object>
        {
            ["UserName"] = m.UserName, ["FirstName"] = m.FirstName ?? "", ["LastName"] = m.LastName ?? "", ["Team"] = m.Leg ?? "",
            ["Get_VelreRex"] = F(get), ["Email_Verified"] = F(email), ["CustomerType"] = m.CustomerType, ["Invite"] = F(invite),
            ["Level1"] = F(get && email && member && invite), ["MyTeam"] = F(myTeam), ["Invite_10"] = F(invite10), ["Invite_100"] = F(invite100),
            ["FollowUp"] = F(followUp), ["Level2"] = F(myTeam && invite10 && followUp && invite100), ["MyTeamCount"] = (left.Count + right.Count).ToString(),
            ["LeftCount"] = left.Count.ToString(), ["RightCount"] = right.Count.ToString(), ["Left_RP"] = leftRp.ToString(), ["Right_RP"] = rightRp.ToString(),
            ["Joining_Rule"] = m.JoiningRule, ["FrameName"] = m.FrameName ?? "", ["SmallImageURL"] = pic, ["MediumImageURL"] = pic, ["LargeImageURL"] = pic,
        };
        var title = "";
        foreach (var r in Ranks)
        {
            j[r.Name] = F(total >= r.RP);
            j[r.Name + "_RP_Required"] = Math.Max(0, r.RP - total).ToString();
            if (total >= r.RP) title = r.Name;
        }
        j["RankTitle"] = title;
        j["PlatinumAward"] = j.TryGetValue("Platinum", out var pl) ? pl : "0";
        return j;
    }
}
