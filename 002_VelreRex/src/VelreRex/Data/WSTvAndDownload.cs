/*
 * Fetches five lists from the backoffice web service through static async methods, each sending
 * one GET to App.server_uri plus a fixed path. Every method runs the same steps: build a fresh
 * HttpClient, send the app key as User-Agent, log the response through UserLogs, parse the body as
 * a JSON object whose "Status" picks the outcome, and on success deserialize the list from one
 * named key. Failures are not thrown to callers. Each outcome, network and parse errors included,
 * is folded into a ResponseStatusGen with Status "OK" or "Error", a Code and a Message. The
 * methods share no state of their own.
 */
using VelreRex.Models;
using Utils;
using Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace VelreRex.Data
{
    /// <summary>
    /// Holds only static methods, so callers use WSTvAndDownload.BrarevelTvs() and the others
    /// without creating an instance.
    /// </summary>
    public class WSTvAndDownload
    {
        /// <summary>
        /// Returns the TV list read from the "TV" key of the response. Code is 1 on success, 2 when
        /// the server reports status 2, and 0 for every other error. Callers can therefore tell an
        /// expired session from other failures by Code alone.
        /// </summary>
        public async static Task<ResponseStatusGen<List<BRAREVELTvModel>>> BrarevelTvs()
        {
            // A new client is made for each call and disposed in finally. Its NativeMessageHandler
            // is disposed with it, because the HttpClient(handler) constructor takes ownership of
            // the handler.
            System.Net.Http.HttpClient client = new System.Net.Http.HttpClient(new ModernHttpClient.NativeMessageHandler());
            // Created before try so the catch blocks can fill in and return this same object.
            ResponseStatusGen<List<BRAREVELTvModel>> result = new ResponseStatusGen<List<BRAREVELTvModel>>();
            try
            {
                // The path is joined by plain string formatting, so a trailing slash on
                // App.server_uri gives a doubled "/". A relative or malformed server_uri makes the
                // Uri constructor throw, and the general catch returns that exception's text.
                var uri = new System.Uri(string.Format("{0}/backoffice/BrarevelTvs", App.server_uri));
                // TryAddWithoutValidation stores the app key as-is, so a value that is not a valid
                // product token is still sent instead of raising a FormatException.
                client.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", GeneralUtils.GetAppKey());
                // Non-2xx statuses do not throw here; they come back as a response and are handled
                // by the IsSuccessStatusCode branch. A timeout surfaces as TaskCanceledException.
                System.Net.Http.HttpResponseMessage response = await client.GetAsync(uri);
                var userLogs = new UserLogs();
                // HttpResponseMessage.ToString gives the status line and headers, not the body.
                // This first log entry is therefore written for every response that arrives,
                // including failed HTTP statuses whose body is never read.
                userLogs.LogData = response.ToString();
                userLogs.LogType = "Web Service Response";
                userLogs.LogEvent = "BrarevelTv";
                userLogs.Save();

                if (response.IsSuccessStatusCode)
                {
                    // The body must be a JSON object at top level. Otherwise deserializing into a
                    // dictionary throws, and the general catch returns the Json.NET error message.
                    var responseString = await response.Content.ReadAsStringAsync();
                    var responseValues = JsonConvert.DeserializeObject<Dictionary<string, object>>(responseString);
                    // Json.NET stores a numeric Status as a long and a string Status as a string,
                    // so both 1 and "1" give "1" here and match the checks below. A missing key
                    // throws KeyNotFoundException and a null value throws NullReferenceException;
                    // both end in the general catch.
                    string status = responseValues["Status"].ToString();

                    // The same UserLogs object is saved again with LogData now holding the raw
                    // body instead of the response summary, while LogType and LogEvent are kept.
                    userLogs.LogData = responseString;
                    userLogs.Save();

                    #region Status
                    // On status "0", "ErrorCode" is passed through GeneralUtils.GetTranslatedText
                    // to build the message. If the body has no ErrorCode key, the lookup throws
                    // and the general catch applies.
                    if (status.Equals("0"))
                    {
                        result.Status = "Error";
                        result.Code = 0;
                        result.Message = GeneralUtils.GetTranslatedText(responseValues["ErrorCode"].ToString());
                        return result;
                    }
                    else if (status.Equals("1"))
                    {//validated successfully
                        // The "TV" value is held as a Json.NET token inside the dictionary.
                        // ToString turns it back into JSON text, which is then parsed again into
                        // the typed list. A JSON null here makes ToString throw, while [] yields
                        // an empty list with Code 1.
                        result.GenProp = JsonConvert.DeserializeObject<List<BRAREVELTvModel>>(responseValues["TV"].ToString());
                        result.Status = "OK";
                        result.Code = 1;
                        return result;
                    }
                    else if (status.Equals("2"))
                    {//Expired Session
                        result.Status = "Error";
                        result.Code = 2;
                        result.Message = GeneralUtils.GetTranslatedText(responseValues["ErrorCode"].ToString());
                        // This case also passes "2" to GeneralUtils.ValidateSessionExpiry, after
                        // Message is already set and before the result is returned.
                        GeneralUtils.ValidateSessionExpiry("2");
                        return result;
                    }
                    else //validation not successful
                    {
                        // Any other Status value, for example 3 or a boolean true (which becomes
                        // "True"), ends here with the no-records message and Code 0, and any
                        // ErrorCode sent is ignored.
                        result.Message = VelreRex.Resx.AppResources.msg_no_records;
                        result.Code = 0;
                        result.Status = "Error";
                        return result;
                    }
                    #endregion
                }
                else
                {
                    // On an HTTP failure such as 404 or 500, the body is neither read nor logged,
                    // and the caller gets the not-sent message with Code 0.
                    result.Message = VelreRex.Resx.AppResources.msg_not_sent_request;
                    result.Code = 0;
                    result.Status = "Error";
                    return result;
                }
            }
            catch (TaskCanceledException)
            {
                // HttpClient reports its timeout as TaskCanceledException, so a slow or absent
                // connection is shown as no internet rather than as the exception text. This catch
                // must precede the general one, since C# rejects a more specific catch placed
                // after catch (Exception).
                result.Message = VelreRex.Resx.AppResources.err_no_internet;
                result.Code = 0;
                result.Status = "Error";
                return result;
            }
            catch (Exception ex)
            {
                result.Status = "Error";
                result.Code = 0;
                result.Message = ex.Message;
                // Message starts as the raw exception text. It is replaced only for host lookup
                // failures, matched by the exact text "NameResolutionFailure" or by a message
                // containing "Unable to resolve host"; any other wording keeps the raw text.
                if (ex.Message.Equals("NameResolutionFailure") || ex.Message.Contains("Unable to resolve host"))
                {
                    result.Message = VelreRex.Resx.AppResources.err_no_response;
                }

                return result;
            }
            finally
            {
                // Runs on every exit path, including the returns inside try and catch, so each
                // call releases its client and handler before the result reaches the caller.
                if (client != null)
                    client.Dispose();
            }
        }

        /// <summary>
        /// Fetches the language filters from the "Languages" key. The flow and the status handling
        /// are the same as in BrarevelTvs.
        /// </summary>
        public async static Task<ResponseStatusGen<List<LanguageFilterData>>> Languages()
        {
            System.Net.Http.HttpClient client = new System.Net.Http.HttpClient(new ModernHttpClient.NativeMessageHandler());
            ResponseStatusGen<List<LanguageFilterData>> result = new ResponseStatusGen<List<LanguageFilterData>>();
            try
            {
                // App.server_uri is read on each call, so a change to it applies from the next
                // request on.
                var uri = new System.Uri(string.Format("{0}/backoffice/Languages", App.server_uri));
                client.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", GeneralUtils.GetAppKey());
                System.Net.Http.HttpResponseMessage response = await client.GetAsync(uri);
                var userLogs = new UserLogs();
                userLogs.LogData = response.ToString();
                userLogs.LogType = "Web Service Response";
                // Both saves in this call carry the LogEvent "LanguageFilter".
                userLogs.LogEvent = "LanguageFilter";
                userLogs.Save();

                if (response.IsSuccessStatusCode)
                {
                    var responseString = await response.Content.ReadAsStringAsync();
                    var responseValues = JsonConvert.DeserializeObject<Dictionary<string, object>>(responseString);
                    string status = responseValues["Status"].ToString();

                    userLogs.LogData = responseString;
                    userLogs.Save();

                    #region Status
                    if (status.Equals("0"))
                    {
                        result.Status = "Error";
                        result.Code = 0;
                        result.Message = GeneralUtils.GetTranslatedText(responseValues["ErrorCode"].ToString());
                        return result;
                    }
                    else if (status.Equals("1"))
                    {//validated successfully
                        // A status-1 body lacking the "Languages" key throws KeyNotFoundException,
                        // and the caller gets Code 0 with the exception text rather than the
                        // no-records message.
                        result.GenProp = JsonConvert.DeserializeObject<List<LanguageFilterData>>(responseValues["Languages"].ToString());
                        result.Status = "OK";
                        result.Code = 1;
                        return result;
                    }
                    else if (status.Equals("2"))
                    {//Expired Session
                        result.Status = "Error";
                        result.Code = 2;
                        result.Message = GeneralUtils.GetTranslatedText(responseValues["ErrorCode"].ToString());
                        GeneralUtils.ValidateSessionExpiry("2");
                        return result;
                    }
                    else //validation not successful
                    {
                        result.Message = VelreRex.Resx.AppResources.msg_no_records;
                        result.Code = 0;
                        result.Status = "Error";
                        return result;
                    }
                    #endregion
                }
                else
                {
                    result.Message = VelreRex.Resx.AppResources.msg_not_sent_request;
                    result.Code = 0;
                    result.Status = "Error";
                    return result;
                }
            }
            catch (TaskCanceledException)
            {
                // GenProp is assigned only on status 1, so on this and every other error path it
                // keeps whatever value ResponseStatusGen gives it on construction.
                result.Message = VelreRex.Resx.AppResources.err_no_internet;
                result.Code = 0;
                result.Status = "Error";
                return result;
            }
            catch (Exception ex)
            {
                result.Status = "Error";
                result.Code = 0;
                result.Message = ex.Message;
                if (ex.Message.Equals("NameResolutionFailure") || ex.Message.Contains("Unable to resolve host"))
                {
                    result.Message = VelreRex.Resx.AppResources.err_no_response;
                }

                return result;
            }
            finally
            {
                if (client != null)
                    client.Dispose();
            }
        }

        /// <summary>
        /// Fetches the category filters from the "Categories" key. The flow is the same as in
        /// BrarevelTvs.
        /// </summary>
        public async static Task<ResponseStatusGen<List<CategoryFilterData>>> Categories()
        {
            System.Net.Http.HttpClient client = new System.Net.Http.HttpClient(new ModernHttpClient.NativeMessageHandler());
            ResponseStatusGen<List<CategoryFilterData>> result = new ResponseStatusGen<List<CategoryFilterData>>();
            try
            {
                // The list comes from the "Categories" key of a status-1 body.
                var uri = new System.Uri(string.Format("{0}/backoffice/Categories", App.server_uri));
                client.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", GeneralUtils.GetAppKey());
                System.Net.Http.HttpResponseMessage response = await client.GetAsync(uri);
                var userLogs = new UserLogs();
                userLogs.LogData = response.ToString();
                userLogs.LogType = "Web Service Response";
                // Both saves in this call carry the LogEvent "CategoriesFilter".
                userLogs.LogEvent = "CategoriesFilter";
                userLogs.Save();

                if (response.IsSuccessStatusCode)
                {
                    var responseString = await response.Content.ReadAsStringAsync();
                    var responseValues = JsonConvert.DeserializeObject<Dictionary<string, object>>(responseString);
                    string status = responseValues["Status"].ToString();

                    userLogs.LogData = responseString;
                    userLogs.Save();

                    #region Status
                    if (status.Equals("0"))
                    {
                        result.Status = "Error";
                        result.Code = 0;
                        result.Message = GeneralUtils.GetTranslatedText(responseValues["ErrorCode"].ToString());
                        return result;
                    }
                    else if (status.Equals("1"))
                    {//validated successfully
                        // Example: a body of {"Status":1,"Categories":[]} yields Code 1, Status
                        // "OK" and an empty list. The no-records message comes only from a Status
                        // outside 0, 1 and 2.
                        result.GenProp = JsonConvert.DeserializeObject<List<CategoryFilterData>>(responseValues["Categories"].ToString());
                        result.Status = "OK";
                        result.Code = 1;
                        return result;
                    }
                    else if (status.Equals("2"))
                    {//Expired Session
                        result.Status = "Error";
                        result.Code = 2;
                        result.Message = GeneralUtils.GetTranslatedText(responseValues["ErrorCode"].ToString());
                        GeneralUtils.ValidateSessionExpiry("2");
                        return result;
                    }
                    else //validation not successful
                    {
                        result.Message = VelreRex.Resx.AppResources.msg_no_records;
                        result.Code = 0;
                        result.Status = "Error";
                        return result;
                    }
                    #endregion
                }
                else
                {
                    result.Message = VelreRex.Resx.AppResources.msg_not_sent_request;
                    result.Code = 0;
                    result.Status = "Error";
                    return result;
                }
            }
            catch (TaskCanceledException)
            {
                result.Message = VelreRex.Resx.AppResources.err_no_internet;
                result.Code = 0;
                result.Status = "Error";
                return result;
            }
            catch (Exception ex)
            {
                result.Status = "Error";
                result.Code = 0;
                result.Message = ex.Message;
                // A DNS failure on this request maps to err_no_response, while a timeout maps to
                // err_no_internet in the catch above.
                if (ex.Message.Equals("NameResolutionFailure") || ex.Message.Contains("Unable to resolve host"))
                {
                    result.Message = VelreRex.Resx.AppResources.err_no_response;
                }

                return result;
            }
            finally
            {
                if (client != null)
                    client.Dispose();
            }
        }

        #region Downloads

        /// <summary>
        /// Fetches the downloadable files from the "Downloads" key. The flow is the same as in
        /// BrarevelTvs.
        /// </summary>
        public async static Task<ResponseStatusGen<List<DownloadsData>>> DownloadsFiles()
        {
            System.Net.Http.HttpClient client = new System.Net.Http.HttpClient(new ModernHttpClient.NativeMessageHandler());
            ResponseStatusGen<List<DownloadsData>> result = new ResponseStatusGen<List<DownloadsData>>();
            try
            {
                // The request path is DownloadsFiles, but the list is read from the "Downloads"
                // key; the two names are independent.
                var uri = new System.Uri(string.Format("{0}/backoffice/DownloadsFiles", App.server_uri));
                client.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", GeneralUtils.GetAppKey());
                System.Net.Http.HttpResponseMessage response = await client.GetAsync(uri);
                var userLogs = new UserLogs();
                userLogs.LogData = response.ToString();
                userLogs.LogType = "Web Service Response";
                userLogs.LogEvent = "DownloadFiles";
                userLogs.Save();

                if (response.IsSuccessStatusCode)
                {
                    var responseString = await response.Content.ReadAsStringAsync();
                    var responseValues = JsonConvert.DeserializeObject<Dictionary<string, object>>(responseString);
                    string status = responseValues["Status"].ToString();

                    userLogs.LogData = responseString;
                    userLogs.Save();

                    #region Status
                    if (status.Equals("0"))
                    {
                        result.Status = "Error";
                        result.Code = 0;
                        result.Message = GeneralUtils.GetTranslatedText(responseValues["ErrorCode"].ToString());
                        return result;
                    }
                    else if (status.Equals("1"))
                    {//validated successfully
                        // Each element of "Downloads" must map onto DownloadsData. A type mismatch
                        // in any entry makes this second deserialization throw, so the whole call
                        // returns Code 0 with the Json.NET message instead of a partial list.
                        result.GenProp = JsonConvert.DeserializeObject<List<DownloadsData>>(responseValues["Downloads"].ToString());
                        result.Status = "OK";
                        result.Code = 1;
                        return result;
                    }
                    else if (status.Equals("2"))
                    {//Expired Session
                        result.Status = "Error";
                        result.Code = 2;
                        result.Message = GeneralUtils.GetTranslatedText(responseValues["ErrorCode"].ToString());
                        GeneralUtils.ValidateSessionExpiry("2");
                        return result;
                    }
                    else //validation not successful
                    {
                        result.Message = VelreRex.Resx.AppResources.msg_no_records;
                        result.Code = 0;
                        result.Status = "Error";
                        return result;
                    }
                    #endregion
                }
                else
                {
                    result.Message = VelreRex.Resx.AppResources.msg_not_sent_request;
                    result.Code = 0;
                    result.Status = "Error";
                    return result;
                }
            }
            catch (TaskCanceledException)
            {
                result.Message = VelreRex.Resx.AppResources.err_no_internet;
                result.Code = 0;
                result.Status = "Error";
                return result;
            }
            catch (Exception ex)
            {
                result.Status = "Error";
                result.Code = 0;
                result.Message = ex.Message;
                if (ex.Message.Equals("NameResolutionFailure") || ex.Message.Contains("Unable to resolve host"))
                {
                    result.Message = VelreRex.Resx.AppResources.err_no_response;
                }

                return result;
            }
            finally
            {
                if (client != null)
                    client.Dispose();
            }
        }

        /// <summary>
        /// Fetches the file type filters. The request path is FileTypes but the list is read from
        /// the "Files" key, and log entries carry the event "FileTyeFilter". Status handling and
        /// error mapping match BrarevelTvs.
        /// </summary>
        public async static Task<ResponseStatusGen<List<FileTypeFilterData>>> FileTypes()
        {
            System.Net.Http.HttpClient client = new System.Net.Http.HttpClient(new ModernHttpClient.NativeMessageHandler());
            ResponseStatusGen<List<FileTypeFilterData>> result = new ResponseStatusGen<List<FileTypeFilterData>>();
            try
            {
                var uri = new System.Uri(string.Format("{0}/backoffice/FileTypes", App.server_uri));
                client.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", GeneralUtils.GetAppKey());
                System.Net.Http.HttpResponseMessage response = await client.GetAsync(uri);
                var userLogs = new UserLogs();
                userLogs.LogData = response.ToString();
                userLogs.LogType = "Web Service Response";
                userLogs.LogEvent = "FileTyeFilter";
                userLogs.Save();

                if (response.IsSuccessStatusCode)
                {
                    var responseString = await response.Content.ReadAsStringAsync();
                    var responseValues = JsonConvert.DeserializeObject<Dictionary<string, object>>(responseString);
                    string status = responseValues["Status"].ToString();

                    userLogs.LogData = responseString;
                    userLogs.Save();

                    #region Status
                    if (status.Equals("0"))
                    {
                        result.Status = "Error";
                        result.Code = 0;
                        result.Message = GeneralUtils.GetTranslatedText(responseValues["ErrorCode"].ToString());
                        return result;
                    }
                    else if (status.Equals("1"))
                    {//validated successfully
                        // A status-1 body lacking "Files" throws here, and the general catch
                        // returns Code 0 with the exception text.
                        result.GenProp = JsonConvert.DeserializeObject<List<FileTypeFilterData>>(responseValues["Files"].ToString());
                        result.Status = "OK";
                        result.Code = 1;
                        return result;
                    }
                    else if (status.Equals("2"))
                    {//Expired Session
                        result.Status = "Error";
                        result.Code = 2;
                        result.Message = GeneralUtils.GetTranslatedText(responseValues["ErrorCode"].ToString());
                        GeneralUtils.ValidateSessionExpiry("2");
                        return result;
                    }
                    else //validation not successful
                    {
                        result.Message = VelreRex.Resx.AppResources.msg_no_records;
                        result.Code = 0;
                        result.Status = "Error";
                        return result;
                    }
                    #endregion
                }
                else
                {
                    result.Message = VelreRex.Resx.AppResources.msg_not_sent_request;
                    result.Code = 0;
                    result.Status = "Error";
                    return result;
                }
            }
            catch (TaskCanceledException)
            {
                result.Message = VelreRex.Resx.AppResources.err_no_internet;
                result.Code = 0;
                result.Status = "Error";
                return result;
            }
            catch (Exception ex)
            {
                result.Status = "Error";
                result.Code = 0;
                result.Message = ex.Message;
                // Only the outer exception's Message is tested; inner exceptions are not examined.
                if (ex.Message.Equals("NameResolutionFailure") || ex.Message.Contains("Unable to resolve host"))
                {
                    result.Message = VelreRex.Resx.AppResources.err_no_response;
                }

                return result;
            }
            finally
            {
                // Each call builds its own client, and this one is disposed before the returned
                // task completes.
                if (client != null)
                    client.Dispose();
            }
        }
        #endregion
    }
}
