/*
 * Checks whether the backend web services can be reached and whether this app build may keep
 * running, and reports both as a ResponseStatus. Each method creates its own HttpClient with the
 * app key as User-Agent and sets the request URL on the result. It then maps the outcome to Code,
 * Status and Message: 1 means success, 0 an error, 2 an expired session and 10 an outdated app. A
 * TaskCanceledException gives the no-internet message, and a host-resolution failure gives the
 * no-response message. The finally block disposes the client.
 */
using System;
using System.Threading.Tasks;
using System.Net.Http;
using VelreRex;
using VelreRex.Resx;
using System.Collections.Generic;
using Models;
using System.Net;
using System.Linq;
using Newtonsoft.Json;

namespace Data
{
    public static class WSUtils
    {
        /// <summary>
        /// Sends a GET to the contacts path with a fixed literal segment, so only the HTTP outcome
        /// matters and the body is never read. Any status other than 2xx, 404, 500 or 503 returns
        /// without this method setting Code, Status or Message.
        /// </summary>
        public static async Task<ResponseStatus> IsWebservicesRunning() {
            

            // The client lives only for this call and is disposed in the finally block.
            HttpClient client = new HttpClient(new ModernHttpClient.NativeMessageHandler());
            client.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", Utils.GeneralUtils.GetAppKey());

            Uri uri = new Uri(string.Format("{0}/contacts/{1}/", App.server_uri, "asdadasd"));
            ResponseStatus res_status = new ResponseStatus(); res_status.Url = uri.ToString();
            try
            {
                HttpResponseMessage response = await client.GetAsync(uri);
                // Any 2xx response counts as running.
                if (response.IsSuccessStatusCode)
                {
                    res_status.Code = 1;
                    res_status.Status = "OK";
                    res_status.Message = "";
                }
                else if (response.StatusCode == System.Net.HttpStatusCode.NotFound || response.StatusCode == System.Net.HttpStatusCode.InternalServerError || response.StatusCode== System.Net.HttpStatusCode.ServiceUnavailable)
                {
                    res_status.Code = 0;
                    res_status.Status = "Error";
                    res_status.Message = "Web Services is not available. You will able to get any response from server. Please reinstall new version";
                }
                return res_status;
            }
            catch (System.Threading.Tasks.TaskCanceledException)
            {
                // A client timeout surfaces as TaskCanceledException, so it is reported as missing
                // connectivity.
                res_status.Message = AppResources.err_no_internet;
                res_status.Code = 0;
                res_status.Status = "Error";
                return res_status;
            }
            catch (Exception ex)
            {
                res_status.Code = 0;
                res_status.Status = "Error";
                res_status.Message = ex.Message;

                // The exception text is matched literally, and any other text is passed through
                // unchanged as the message.
                if (ex.Message.Equals("NameResolutionFailure") || ex.Message.Contains("Unable to resolve host"))
                {
                    res_status.Message = AppResources.err_no_response;
                }
                return res_status;
            }
            finally
            {
                client.Dispose();
            }
        }


        /// <summary>
        /// Posts the device type, logs the raw response, and compares the app version with the
        /// server's version.
        /// </summary>
        public static async Task<ResponseStatus> CustomerAppVersionStatus()
        {

            // A null result would make the DeviceTypeId access throw inside the try, so the
            // general catch would report it.
            UserInfo loginInfo = UserInfo.GetUserInfo();
            HttpClient client = new HttpClient(new ModernHttpClient.NativeMessageHandler());
            client.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", Utils.GeneralUtils.GetAppKey());

            Uri uri = new Uri(string.Format("{0}/login/GetCustomerVersion", App.server_uri));
            ResponseStatus res_status = new ResponseStatus(); res_status.Url = uri.ToString();
            try
            {
                Dictionary<string, string> loginData = new Dictionary<string, string>();
                loginData.Add("DeviceTypeId",loginInfo.DeviceTypeId.ToString());

                // The body is a one-key JSON object such as {"DeviceTypeId":"2"}.
                var content = new StringContent(JsonConvert.SerializeObject(loginData), System.Text.Encoding.UTF8, "application/json");
                HttpResponseMessage response = await client.PostAsync(uri, content);

                UserLogs userLogs = new UserLogs();
                // The first save logs the response's status line and headers, and a successful
                // response overwrites this with the body.
                userLogs.LogData = response.ToString();
                userLogs.LogType = "Web Service Response";
                userLogs.LogEvent = "Customer App Version Status";
                userLogs.Save();

                if (response.IsSuccessStatusCode)
                {

                    string responseStr = await response.Content.ReadAsStringAsync();
                    // The body must be a flat object of strings, and a missing "Status" key throws
                    // into the general catch.
                    var resp = JsonConvert.DeserializeObject<Dictionary<string, String>>(responseStr);
                    userLogs.LogData = responseStr;
                    userLogs.Save();

                    if (resp["Status"].Equals("1"))
                    {
                        // Versions are compared part by part, e.g. server "1.5.0" is newer than
                        // app "1.4.10". Non-numeric parts make the Version constructor throw.
                        Version serverVersion = new Version(resp["VersionNumber"]);
                        // A missing or malformed version string throws here, and the general catch
                        // reports it.
                        Version appVersion = new Version(App._version);
                        
                        // The app is blocked only when it is both older and past the restricted
                        // date. With app 1.4.10, server 1.5.0 and a RestrictedDate of yesterday,
                        // the result is Code 10. With a RestrictedDate of tomorrow, it is Code 1.
                        if (appVersion < serverVersion && Convert.ToDateTime(resp["RestrictedDate"])< DateTime.Now)
                        {

                            // Status stays "OK" here, so callers must tell this case apart by Code
                            // 10.
                            res_status.Code = 10;
                            res_status.Message = "Customer App Version Error";
                            res_status.Status = "OK";
                            return res_status;
                        }

                        res_status.Code = 1;
                        res_status.Message = "Customer App Version Success";
                        res_status.Status = "OK";
                        
                    }
                    else if (resp["Status"].Equals("0"))
                    {
                        res_status.Code = 0;
                        // The server's error code is turned into display text.
                        res_status.Message = Utils.GeneralUtils.GetTranslatedText(resp["ErrorCode"]);
                        res_status.Status = "Error";
                    }
                    else if (resp["Status"].Equals("2"))
                    {
                        res_status.Status = "Error";
                        res_status.Code = 2;
                        res_status.Message = Utils.GeneralUtils.GetTranslatedText(resp["ErrorCode"]);
                        // Triggers the session-expiry handling before returning.
                        Utils.GeneralUtils.ValidateSessionExpiry("2");
                        return res_status;
                    }
                }
                else
                {
                    // Reached for any response that is not 2xx. A 2xx whose "Status" is not "0",
                    // "1" or "2" leaves the result fields other than Url unset.
                    res_status.Code = 0;
                    res_status.Message = "Customer App Version Error";
                    res_status.Status = "Error";
                }
                return res_status;
            }
            catch (System.Threading.Tasks.TaskCanceledException)
            {
                res_status.Message = AppResources.err_no_internet;
                res_status.Code = 0;
                res_status.Status = "Error";
                return res_status;

            }
            catch (Exception ex)
            {
                // This catch also takes JSON, date and version parsing failures.
                res_status.Code = 0;
                res_status.Message = ex.Message;
                if (ex.Message.Equals("NameResolutionFailure") || ex.Message.Contains("Unable to resolve host"))
                {
                    res_status.Message = AppResources.err_no_response;
                }
                res_status.Status = "Error";
                return res_status;
            }
            finally
            {
                client.Dispose();
            }
        }

    }
}
