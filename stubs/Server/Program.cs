// Stands in for the app's back end (the real one cannot be had): a small ASP.NET Core minimal API that
// keeps the paths, the User-Agent-only headers and the flat JSON with string "Status" ("1" ok, "0" error
// + ErrorCode, "2" session expired + E0061, "-1" not verified) that the clients (Data.WSUtils,
// VelreRex.Data.WSTvAndDownload, Data.WSRecruitment, Data.WSGaming) send and read. Every answer carries
// an ErrorCode resource key (E00xx, or a msg_* key on success; "msg_ok" where the contract names none).
// Catalogue and the first member come from data.json beside the server; state is kept in memory.
// `dotnet run --project stubs/Server` listens on http://127.0.0.1:5080; `--urls` changes it.
// Tests: `await using var s = await ServerHost.StartAsync("http://127.0.0.1:0")`, then s.ApiUrl, s.State.
//
// Endpoints (prefix /api; "session" = UserName, TokenID, DeviceID, DeviceTypeId, LangCode in the body):
//   GET  contacts/{token}/                 results of a contact upload (Contacts[]); unknown token: "0" E0010
//   POST login/GetCustomerVersion          {DeviceTypeId} -> VersionNumber, RestrictedDate
//   GET  backoffice/BrarevelTvs | Languages | Categories | DownloadsFiles | FileTypes | Countries
//   POST login/Login                       check password, issue TokenID, store device; "-1" unverified
//   POST login/Signup                      create a member from a gift code, place him in the inviter's team
//   POST login/GetSignupDetail             {GiftCode} -> invitee number, inviter, Countries[]
//   GET  login/Verify/{userName}/{code}    the e-mail verification link (logged at sign-up)
//   POST login/VerifyEmail                 {UserName, Code}; POST login/ResendVerificationCode {UserName}
//   POST login/ForgetPassword | SetUserLanguage | CustomerVersion
//   POST contacts/ContactSync | GetNewGiftCode | ContactInvite | GiftCodeExpiration
//   POST logs/CheckLogEnableRequest | logs/AppLogsAttachment (multipart, part "file")
//   POST feedback/SendFeedback             (multipart, optional part "image")
//   POST backoffice/GetBrarevelCoins | GetValuePackProducts | GetBRAREVELPackProducts | GetGoldPackProducts
//   POST backoffice/GetBrarevelSummary
//   POST backoffice/GetBRAREVELPack | GetGoldPack   (E0062 with the shop's URL unless a test called State.RecordPurchase)
//   POST gaming/GetBrarevelJourney | GetMyTeamJourney | TeamMemberJourney | ChangeTeamRule
//   POST gaming/ChangeCustomerStatus | GetCustomerProfileImages
//   GET  /assets/Stuff/{file}, /images/{file} (also under /api): files from files/
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Security.Cryptography;
using Microsoft.AspNetCore.StaticFiles;

namespace VelreRexServer;

public static class Program
{
    public static void Main(string[] args) => ServerHost.Build(args).App.Run();
}

public sealed class RunningServer : IAsyncDisposable
{
    public WebApplication App { get; init; }
    public ServerState State { get; init; }
    public string Url => App.Urls.First();                // e.g. http://127.0.0.1:40123
    public string ApiUrl => Url + "/api";                 // the value for VELREREX_SERVER
    public async ValueTask DisposeAsync() { await App.StopAsync(); await App.DisposeAsync(); }
}

// A body: JSON object or form fields, read into strings (case-insensitive keys).
public class Req
{
    public Dictionary<string, string> F { get; } = new(StringComparer.OrdinalIgnoreCase);
    public JsonObject Json { get; set; }
    public IFormFileCollection Files { get; set; }
    public string this[string key] => F.TryGetValue(key, out var v) ? v ?? "" : "";

    public static async Task<Req> ReadAsync(HttpRequest r)
    {
        var q = new Req();
        if (r.HasFormContentType)
        {
            var form = await r.ReadFormAsync();
            foreach (var kv in form) q.F[kv.Key] = kv.Value.ToString();
            q.Files = form.Files;
            return q;
        }
        try { q.Json = await JsonNode.ParseAsync(r.Body) as JsonObject; } catch (JsonException) { }
        foreach (var kv in q.Json ?? new JsonObject()) if (kv.Value is JsonValue v) q.F[kv.Key] = v.ToString();
        return q;
    }
}

public static class ServerHost
{
    static readonly JsonSerializerOptions JsonOut = new() { PropertyNamingPolicy = null };

    static Dictionary<string, object> Ok(string code = "msg_ok") => new() { ["Status"] = "1", ["ErrorCode"] = code };
    static Dictionary<string, object> Err(string code, string status = "0") => new() { ["Status"] = status, ["ErrorCode"] = code };

    // Starts the server on the given url (port 0 = any free port) and returns it with its state.
    public static async Task<RunningServer> StartAsync(string url = "http://127.0.0.1:0", string dataFile = null)
    {
        var s = Build(new[] { "--urls", url }, dataFile);
        await s.App.StartAsync();
        return s;
    }

    public static RunningServer Build(string[] args, string dataFile = null)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        if (string.IsNullOrEmpty(builder.Configuration["urls"])) builder.WebHost.UseUrls("http://127.0.0.1:5080");
        builder.Logging.AddFilter("Microsoft", LogLevel.Warning).AddFilter("Microsoft.Hosting.Lifetime", LogLevel.Information);
        var app = builder.Build();
        var state = ServerState.Load(dataFile ?? Environment.GetEnvironmentVariable("VELREREX_SERVER_DATA") ?? Path.Combine(AppContext.BaseDirectory, "data.json"));
        Map(app, state);
        return new RunningServer { App = app, State = state };
    }

    static string Base(HttpContext c) => $"{c.Request.Scheme}://{c.Request.Host}";
    static string Image(HttpContext c, string file) => Base(c) + "/images/" + Uri.EscapeDataString(file ?? "profile.png");

    static void Map(WebApplication app, ServerState st)
    {
        var api = app.MapGroup("/api");

        // Every handler runs under the state's lock; answers are written with PascalCase keys as built.
        void Post(string path, Func<Req, HttpContext, object> h) => api.MapPost(path, async (HttpContext c) =>
        {
            var q = await Req.ReadAsync(c.Request);
            object res; lock (st) res = h(q, c);
            await c.Response.WriteAsJsonAsync(res, JsonOut);
        });
        void Get(string path, Func<HttpContext, object> h) => api.MapGet(path, async (HttpContext c) =>
        {
            object res; lock (st) res = h(c);
            await c.Response.WriteAsJsonAsync(res, JsonOut);
        });
        // A user call: the session block must carry the member's current TokenID.
        void User(string path, Func<Req, Member, HttpContext, object> h) =>
            Post(path, (q, c) => st.BySession(q["UserName"], q["TokenID"]) is Member m ? h(q, m, c) : Err("E0061", "2"));

        // ---------- files ----------
        var types = new FileExtensionContentTypeProvider();
        foreach (var prefix in new[] { "", "/api" })
        {
            foreach (var (route, dir) in new[] { ("/assets/Stuff/{file}", "Stuff"), ("/images/{file}", "images") })
                app.MapGet(prefix + route, (string file) =>
                {
                    var path = Path.Combine(st.FilesDir, dir, Path.GetFileName(file));
                    return File.Exists(path) ? Results.File(path, types.TryGetContentType(path, out var t) ? t : "application/octet-stream") : Results.NotFound();
                });
        }

        // ---------- existing clients: WSUtils, WSTvAndDownload ----------
        // The contact results of an upload (also the health probe, which sends a made-up token).
        // Uploads are matched when asked, so "-1" (still processing) is never sent.
        Get("contacts/{token}/", c =>
        {
            var up = st.ContactUploads.FirstOrDefault(u => u.Token == (string)c.Request.RouteValues["token"]);
            if (up == null) return Err("E0010");
            var owner = st.FindMember(up.UserName);
            var list = up.Contacts.Select(x =>
            {
                var m = st.Members.FirstOrDefault(mm => ServerState.SameNumber(mm.MobileNumber, x.Number));
                var status = m == null ? "Invite" : m.Sponsor == owner.UserName ? "Team" : "Brarevel";
                // StatusCode 1 = matched; ContactStaus 1 as in the contract's example (NumberStatus carries the result)
                return new Dictionary<string, object> { ["MobileNumber"] = x.Number, ["NumberStatus"] = status, ["StatusCode"] = 1, ["ContactStaus"] = 1 };
            }).ToList();
            var r = Ok("E0048"); r["Contacts"] = list; return r;
        });

        Post("login/GetCustomerVersion", (q, c) =>
        {
            var v = st.Versions.FirstOrDefault(x => x.DeviceTypeId == q["DeviceTypeId"]);
            if (v == null) return Err("E0007");
            var r = Ok(); r["VersionNumber"] = v.VersionNumber; r["RestrictedDate"] = v.RestrictedDate; return r;
        });

        object List(string key, JsonArray items) { var r = Ok(); r[key] = items; return r; }
        Get("backoffice/BrarevelTvs", c => List("TV", st.TV));
        Get("backoffice/Languages", c => List("Languages", st.Languages));
        Get("backoffice/Categories", c => List("Categories", st.Categories));
        Get("backoffice/FileTypes", c => List("Files", st.FileTypes));
        Get("backoffice/Countries", c => { var r = Ok(); r["Countries"] = st.Countries; return r; });
        // Thumbnail becomes an absolute URL of this server; FileSize is measured from the served file.
        Get("backoffice/DownloadsFiles", c =>
        {
            var items = new JsonArray();
            foreach (var d in st.Downloads)
            {
                var o = d.DeepClone().AsObject();
                o["Thumbnail"] = Image(c, (string)o["Thumbnail"]);
                var f = new FileInfo(Path.Combine(st.FilesDir, "Stuff", (string)o["Download_File"]));
                o["FileSize"] = !f.Exists ? "0 KB" : f.Length < 1024 ? f.Length + " B" : (f.Length / 1024) + " KB";
                items.Add(o);
            }
            return List("Downloads", items);
        });

        // ---------- WSRecruitment: login ----------
        Dictionary<string, object> Profile(Member m, HttpContext c)
        {
            var sp = st.FindMember(m.Sponsor);
            var r = Ok();
            foreach (var (k, v) in new[] { ("TokenID", m.TokenID), ("CustomerId", m.CustomerId), ("UserName", m.UserName), ("FirstName", m.FirstName), ("LastName", m.LastName),
                ("Email", m.Email), ("CountryCode", m.CountryCode), ("CountryName", m.CountryName), ("CountryID", m.CountryID), ("MobileNumber", m.MobileNumber),
                ("GiftCode", m.GiftCode), ("InvitedBy", sp == null ? "" : $"{sp.FirstName} {sp.LastName} ({sp.UserName})"), ("ProfilePic", Image(c, m.ProfilePic)),
                ("FrameName", m.FrameName), ("CurrLang", m.CurrLang), ("UpdatedAt", ServerState.Iso(m.UpdatedAt)) })
                r[k] = v ?? "";
            return r;
        }

        Post("login/Login", (q, c) =>
        {
            var m = st.FindMember(q["UserName"]);
            if (m == null || !m.CheckPassword(q["Password"])) return Err("E0001");
            if (!m.EmailVerified) return Err("msg_verify", "-1");      // no token until the e-mail is verified
            m.TokenID = Guid.NewGuid().ToString("N");                  // replaces the previous session
            m.DeviceID = q["DeviceID"]; m.DeviceTypeId = q["DeviceTypeId"]; m.DeviceToken = q["DeviceToken"]; m.DeviceModel = q["DeviceModel"];
            m.DeviceName = q["DeviceName"]; m.SystemName = q["SystemName"]; m.AppVersion = q["AppVersion"];
            if (st.AppLanguages.Contains(q["CurrLang"])) m.CurrLang = q["CurrLang"];
            return Profile(m, c);
        });

        Post("login/GetSignupDetail", (q, c) =>
        {
            var g = st.FindGiftCode(q["GiftCode"]);
            if (g == null || (g.UsedBy == null && !g.IsOpen)) return Err("E0002");   // unknown, withdrawn or expired
            if (g.UsedBy != null) return Err("E0003");
            var inviter = st.FindMember(g.Inviter);
            // Countries whose dial code starts the invitee's number, else all
            var countries = st.Countries.Where(x => g.MobileNumber.StartsWith(x.DialCode)).ToList();
            var r = Ok();
            r["MobileNumber"] = g.MobileNumber; r["UserName"] = inviter.UserName; r["CustomerId"] = inviter.CustomerId;
            r["FirstName"] = inviter.FirstName; r["LastName"] = inviter.LastName; r["IsUsed"] = "0";
            r["Countries"] = countries.Count > 0 ? countries : st.Countries;
            return r;
        });

        Post("login/Signup", (q, c) =>
        {
            var g = st.FindGiftCode(q["GiftCode"]);
            if (g == null || (g.UsedBy == null && !g.IsOpen)) return Err("E0002");
            if (g.UsedBy != null) return Err("E0003");
            var pw = q["Password"];
            var country = st.Countries.FirstOrDefault(x => x.CountryId == q["CountryID"]);
            if (!System.Text.RegularExpressions.Regex.IsMatch(q["UserName"], "^[A-Za-z0-9]{6,}$") || string.IsNullOrWhiteSpace(q["FirstName"]) || string.IsNullOrWhiteSpace(q["LastName"])
                || !System.Text.RegularExpressions.Regex.IsMatch(q["Email"], @"^[^@\s]+@[^@\s]+\.[^@\s]+$") || country == null
                || pw.Length < 8 || !pw.Any(char.IsDigit) || !pw.Any(char.IsUpper) || !pw.Any(char.IsLower) || pw.All(char.IsLetterOrDigit))
                return Err("E0007");
            if (st.FindMember(q["UserName"]) != null) return Err("E0004");
            if (st.Members.Any(x => string.Equals(x.Email, q["Email"].Trim(), StringComparison.OrdinalIgnoreCase))) return Err("E0005");
            var inviter = st.FindMember(g.Inviter);
            var m = new Member
            {
                UserName = q["UserName"], Password = pw, FirstName = q["FirstName"].Trim(), LastName = q["LastName"].Trim(), Email = q["Email"].Trim(),
                CustomerId = (st.Members.Select(x => int.TryParse(x.CustomerId, out var n) ? n : 0).DefaultIfEmpty(999).Max() + 1).ToString(),
                CountryID = country.CountryId, CountryName = country.CountryName, CountryCode = country.DialCode,
                MobileNumber = g.MobileNumber,                                  // the number the code was issued for, not the sent text
                CurrLang = st.AppLanguages.Contains(q["CurrLang"]) ? q["CurrLang"] : "en", GiftCode = g.Code,
                Sponsor = inviter.UserName, Leg = st.PlacementLeg(inviter),
                DeviceID = q["DeviceID"], DeviceTypeId = q["DeviceTypeId"], DeviceToken = q["DeviceToken"], DeviceModel = q["DeviceModel"],
                DeviceName = q["DeviceName"], SystemName = q["SystemName"],
                VerificationCode = RandomNumberGenerator.GetInt32(100000, 1000000).ToString(),
            };
            st.Members.Add(m);
            g.UsedBy = m.UserName;
            Console.WriteLine($"verification for {m.UserName} <{m.Email}>: code {m.VerificationCode}, link {Base(c)}/api/login/Verify/{m.UserName}/{m.VerificationCode}");
            st.AddPush(inviter, new() { ["number"] = m.MobileNumber, ["status"] = "Team", ["title"] = "VelreRex", ["message"] = $"{m.FirstName} {m.LastName} joined your team." });
            foreach (var other in st.ContactUploads.Where(u => u.UserName != inviter.UserName && u.Contacts.Any(x => ServerState.SameNumber(x.Number, m.MobileNumber)))
                         .Select(u => u.UserName).Distinct().ToList())
                st.AddPush(st.FindMember(other), new() { ["number"] = m.MobileNumber, ["status"] = "Brarevel", ["title"] = "VelreRex", ["message"] = $"{m.FirstName} {m.LastName} joined VelreRex." });
            return Ok("msg_success_signup");
        });

        object Verify(string userName, string code)
        {
            var m = st.FindMember(userName);
            if (m == null) return Err("E0006");
            if (!m.EmailVerified && code?.Trim() != m.VerificationCode) return Err("E0013");
            m.EmailVerified = true;
            return Ok("msg_complete_verification_code");
        }
        Get("login/Verify/{userName}/{code}", c => Verify((string)c.Request.RouteValues["userName"], (string)c.Request.RouteValues["code"]));
        Post("login/VerifyEmail", (q, c) => Verify(q["UserName"], q["Code"]));
        Post("login/ResendVerificationCode", (q, c) =>
        {
            var m = st.FindMember(q["UserName"]);
            if (m == null) return Err("E0006");
            Console.WriteLine($"verification for {m.UserName} <{m.Email}>: code {m.VerificationCode}, link {Base(c)}/api/login/Verify/{m.UserName}/{m.VerificationCode}");
            return Ok("msg_resent_verification_code");
        });

        // An unknown user gets E0006. The reset link is logged; no page consumes it.
        Post("login/ForgetPassword", (q, c) =>
        {
            var m = st.FindMember(q["UserName"]);
            if (m == null) return Err("E0006");
            m.ResetToken = Guid.NewGuid().ToString("N");
            Console.WriteLine($"password reset for {m.UserName} <{m.Email}>: token {m.ResetToken}");
            return Ok("msg_resent_password_link");
        });

        User("login/SetUserLanguage", (q, m, c) =>
        {
            if (!st.AppLanguages.Contains(q["LangCode"])) return Err("E0011");
            m.CurrLang = q["LangCode"]; m.UpdatedAt = DateTime.UtcNow;
            return Ok();
        });

        // No session (the app has just logged out): known user name required.
        Post("login/CustomerVersion", (q, c) =>
        {
            var m = st.FindMember(q["UserName"]);
            if (m == null) return Err("E0006");
            st.Installs.Add(new Install(m.UserName, q["DeviceID"], q["DeviceTypeId"], q["VersionNumber"], q["BuildDate"], DateTime.UtcNow));
            m.AppVersion = q["VersionNumber"];
            return Ok();
        });

        // ---------- WSRecruitment: contacts ----------
        // Contacts: a JSON array of {MobileNumber, ContactName} (or that array as a JSON string). The
        // tokenNumber push is recorded; results are read at GET contacts/{token}/.
        User("contacts/ContactSync", (q, m, c) =>
        {
            var node = q.Json?["Contacts"];
            if (node is JsonValue s && s.TryGetValue(out string text)) try { node = JsonNode.Parse(text); } catch (JsonException) { node = null; }
            if (node is not JsonArray arr) return Err("E0007");
            var up = new ContactUpload { Token = Guid.NewGuid().ToString("N"), UserName = m.UserName, SyncCountryCode = q["SyncCountryCode"], SyncCountryID = q["SyncCountryID"] };
            foreach (var x in arr.OfType<JsonObject>())
                if (ServerState.Digits(x["MobileNumber"]?.ToString()) is { Length: > 0 } n) up.Contacts.Add((n, x["ContactName"]?.ToString() ?? ""));
            st.ContactUploads.Add(up);
            st.AddPush(m, new() { ["tokenNumber"] = up.Token, ["title"] = "VelreRex", ["message"] = "Your contacts have been synced." });
            var r = Ok("msg_contacts_sent_to_server"); r["ContactToken"] = up.Token; return r;
        });

        User("contacts/GetNewGiftCode", (q, m, c) =>
        {
            if (ServerState.Digits(q["MobileNumber"]).Length == 0) return Err("E0007");
            var r = Ok(); r["GiftCode"] = st.IssueGiftCode(m.UserName, q["MobileNumber"]).Code; return r;
        });

        // A repeat on an open invitation is a follow-up. Limits as the app's: not within 24 h of the
        // last one, not from day 16, at most 3 per number, at most 10 open invitations.
        User("contacts/ContactInvite", (q, m, c) =>
        {
            var number = ServerState.Digits(q["MobileNumber"]);
            if (number.Length == 0) return Err("E0007");
            var now = DateTime.UtcNow;
            var inv = st.Invitations.FirstOrDefault(i => i.Inviter == m.UserName && i.MobileNumber == number);
            if (inv != null && !inv.Withdrawn)
            {
                if ((now - inv.LastAt).TotalHours < 24 || (now - inv.LastAt).TotalDays >= 16 || inv.Count > 2) return Err("E0008");
                inv.Count++; inv.FollowUps++; inv.LastAt = now;
                return Ok("msg_invitation_sent");
            }
            var open = st.Invitations.Count(i => i.Inviter == m.UserName && !i.Withdrawn && (now - i.LastAt).TotalDays < 16
                                               && !st.Members.Any(x => ServerState.SameNumber(x.MobileNumber, i.MobileNumber)));
            if (open >= 10) return Err("E0008");
            if (inv == null) st.Invitations.Add(inv = new Invitation { Inviter = m.UserName, MobileNumber = number, FirstAt = now });
            inv.ContactName = q["ContactName"]; inv.Count++; inv.LastAt = now; inv.Withdrawn = false;
            return Ok("msg_invitation_sent");
        });

        User("contacts/GiftCodeExpiration", (q, m, c) =>
        {
            var number = ServerState.Digits(q["MobileNumber"]);
            var codes = st.GiftCodes.Where(g => g.Inviter == m.UserName && g.MobileNumber == number && g.UsedBy == null && !g.Expired).ToList();
            var inv = st.Invitations.FirstOrDefault(i => i.Inviter == m.UserName && i.MobileNumber == number);
            if (codes.Count == 0 && inv == null) return Err("E0009");
            codes.ForEach(g => g.Expired = true);
            if (inv != null) inv.Withdrawn = true;
            return Ok();
        });

        // ---------- WSRecruitment: logs, feedback, coins ----------
        User("logs/CheckLogEnableRequest", (q, m, c) => { var r = Ok(); r["CanSendLogs"] = m.CanSendLogs ? "true" : "false"; return r; });

        User("logs/AppLogsAttachment", (q, m, c) =>
        {
            var f = q.Files?.GetFile("file");
            if (!m.CanSendLogs || f == null) return Err("E0007");
            using var ms = new MemoryStream(); f.CopyTo(ms);
            st.LogUploads.Add(new LogUpload(m.UserName, f.FileName, ms.ToArray(), DateTime.UtcNow));
            m.CanSendLogs = false;
            Console.WriteLine($"logs from {m.UserName}: {f.FileName} ({ms.Length} bytes)");
            return Ok("msg_log_sent_success");
        });

        User("feedback/SendFeedback", (q, m, c) =>
        {
            var img = q.Files?.GetFile("image");
            if (string.IsNullOrWhiteSpace(q["Comment"]) || string.IsNullOrWhiteSpace(q["Screen"]) || img?.Length >= 1000000) return Err("E0007");
            byte[] bytes = null;
            if (img != null) { using var ms = new MemoryStream(); img.CopyTo(ms); bytes = ms.ToArray(); }
            var fields = new[] { "DeviceTypeId", "Make", "Model", "OSVersion", "Resolution", "Comment", "Screen" }.ToDictionary(k => k, k => q[k]);
            st.Feedback.Add(new FeedbackEntry(m.UserName, fields, img?.FileName, bytes, DateTime.UtcNow));
            Console.WriteLine($"feedback from {m.UserName} on {q["Screen"]}: {q["Comment"]} ({bytes?.Length ?? 0} image bytes)");
            return Ok("msg_feedback_sent");
        });

        // One ledger entry per directly sponsored member, CoinsPerMember coins each.
        User("backoffice/GetBrarevelCoins", (q, m, c) =>
        {
            var team = st.Team(m, null);
            var r = Ok();
            r["TotalCoins"] = (team.Count * st.CoinsPerMember).ToString();
            r["CoinDetails"] = team.Select(x => new Dictionary<string, object>
            {
                ["MemberName"] = $"{x.FirstName} {x.LastName}", ["Description"] = $"{x.UserName} joined your team", ["Quantity"] = st.CoinsPerMember.ToString(),
                ["SmallImageURL"] = Image(c, x.ProfilePic), ["MediumImageURL"] = Image(c, x.ProfilePic), ["LargeImageURL"] = Image(c, x.ProfilePic), ["FrameName"] = x.FrameName ?? "",
            }).ToList();
            return r;
        });

        // The account balances: earnings are the coins of the members placed directly; the other accounts
        // are kept on the member (0 until a test sets them). The business figures come from the journey.
        User("backoffice/GetBrarevelSummary", (q, m, c) =>
        {
            var j = st.Journey(m, Base(c));
            var r = Ok();
            r["BRAREVELAccount"] = new[] { new Dictionary<string, object> {
                ["OnlineAccountBalance"] = m.OnlineBalance.ToString("0.00"), ["EarningAccountBalance"] = (st.Team(m, null).Count * st.CoinsPerMember).ToString("0.00"),
                ["OwnershipAccountBalance"] = m.OwnershipBalance.ToString("0.00"), ["BonousAccountBalance"] = m.BonusBalance.ToString("0.00") } };
            r["BRAREVELBusiness"] = new[] { new Dictionary<string, object> {
                ["LeftTeamSize"] = j["LeftCount"], ["RightTeamSize"] = j["RightCount"], ["LeftRankPoints"] = j["Left_RP"], ["RightRankPoints"] = j["Right_RP"], ["CurrentRank"] = j["RankTitle"] } };
            return r;
        });

        // ---------- WSGaming ----------
        // Legs are the members a user placed directly (Left/Right); the downline is the whole subtree.
        Dictionary<string, object> Legs(Member m, HttpContext c)
        {
            var r = Ok();
            foreach (var leg in new[] { "Left", "Right" })
            {
                var team = st.Team(m, leg);
                r[leg] = team.Select(x => st.Journey(x, Base(c))).ToList();
                r[leg + "Count"] = team.Count.ToString();
            }
            return r;
        }

        User("gaming/GetBrarevelJourney", (q, m, c) =>
        {
            var t = string.IsNullOrWhiteSpace(q["TargetUserName"]) ? m : st.FindMember(q["TargetUserName"]);
            if (t == null) return Err("E0006");
            if (t != m && !st.InDownline(m, t)) return Err("E0063");
            var r = Ok(); r["Parent"] = st.Journey(t, Base(c)); return r;
        });

        User("gaming/GetMyTeamJourney", (q, m, c) => Legs(m, c));

        User("gaming/TeamMemberJourney", (q, m, c) =>
        {
            var t = st.FindMember(q["MemberUserName"]);
            if (t == null) return Err("E0006");
            return st.InDownline(m, t) ? Legs(t, c) : Err("E0063");
        });

        User("gaming/ChangeTeamRule", (q, m, c) =>
        {
            if (q["JoiningRule"] is not ("Auto" or "Left" or "Right")) return Err("E0007");
            m.JoiningRule = q["JoiningRule"]; m.UpdatedAt = DateTime.UtcNow;
            return Ok();
        });

        User("gaming/ChangeCustomerStatus", (q, m, c) =>
        {
            if (q["CustomerStatus"] != "M") return Err("E0007");
            if (m.CustomerType == "Member") return Err("E0012");
            m.CustomerType = "Member"; m.UpdatedAt = DateTime.UtcNow;
            var r = Ok("msg_success_membership"); r["CustomerType"] = "Member"; return r;
        });

        // Members = the user's directly placed team members.
        User("gaming/GetCustomerProfileImages", (q, m, c) =>
        {
            var r = Ok();
            r["ProfilePic"] = Image(c, m.ProfilePic); r["FrameName"] = m.FrameName ?? "";
            r["SmallImageURL"] = r["MediumImageURL"] = r["LargeImageURL"] = Image(c, m.ProfilePic);
            r["Members"] = st.Team(m, null).Select(x => new Dictionary<string, object> { ["UserName"] = x.UserName, ["ImageURL"] = Image(c, x.ProfilePic) }).ToList();
            return r;
        });

        // ---------- WSGaming: products and packs ----------
        foreach (var (path, family) in new[] { ("GetValuePackProducts", "value"), ("GetBRAREVELPackProducts", "brarevel"), ("GetGoldPackProducts", "gold") })
            User("backoffice/" + path, (q, m, c) =>
            {
                var r = Ok();
                r["Products"] = st.Products[family].Select(p => new Dictionary<string, object> { ["ProductId"] = p.ProductId, ["ProductName"] = p.ProductName, ["URL"] = ServerState.ProductUrl(p, m) }).ToList();
                return r;
            });

        // The user's latest active purchase of the family, flat; Seminar(_VIP)_Remaining computed.
        foreach (var (path, family) in new[] { ("GetBRAREVELPack", "brarevel"), ("GetGoldPack", "gold") })
            User("backoffice/" + path, (q, m, c) =>
            {
                var p = st.Purchases.LastOrDefault(x => x.UserName == m.UserName && x.Family == family && x.IsActive);
                if (p == null) { var e = Err("E0062"); e["Error"] = "You have not bought a pack yet."; e["URL"] = st.ShopUrl.Replace("{CustomerId}", m.CustomerId); return e; }
                var r = new Dictionary<string, object> { ["Status"] = "1", ["Error"] = "", ["ErrorCode"] = "" };
                foreach (var prop in typeof(Purchase).GetProperties().Where(x => x.PropertyType == typeof(string) && x.Name != "Family"))
                    r[prop.Name] = prop.GetValue(p) ?? "";
                r["isActive"] = "true";
                r["Seminar_Remaining"] = Math.Max(0, p.Seminars - (int.TryParse(p.Seminar_Activated, out var a) ? a : 0)).ToString();
                r["Seminar_VIP_Remaining"] = Math.Max(0, p.VipSeminars - (int.TryParse(p.Seminar_VIP_Activated, out var v) ? v : 0)).ToString();
                return r;
            });
    }
}
