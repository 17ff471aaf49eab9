/*
 * Wraps calls to a remote e-way bill service using RestSharp, one public method per endpoint. Each
 * method builds a fresh RestClient from the caller's base URL plus a fixed path and query, sends
 * one synchronous request with Execute, and hands back the raw reply body as a string. Every call
 * except Login takes an auth token and a company id from the caller and sends them as headers.
 * Each method returns a bool instead of throwing and writes errors to AppLogfilepath, so callers
 * must check the result and parse the body themselves.
 */
using System;
using RestSharp;
using iDealLogger;
using System.Runtime.Serialization.Json;
using System.Configuration;
using System.Data;

namespace EwayBillApiClient
{
    public class ApiClient
    {
        /// <summary>
        /// Set once per instance, when ApiClient is constructed, from the LogDir app setting
        /// through iDealLogger; every method in the class logs to this one path.
        /// </summary>
        string AppLogfilepath = iDealLogger.Logger.GetFilePath(ConfigurationSettings.AppSettings["LogDir"]);

        /// <summary>
        /// Posts a new e-way bill built from one data row, with the distance passed on to the JSON
        /// builder. After a completed exchange, ResponseContent holds the server's reply.
        /// </summary>
        public bool GenerateEwayBill(string URL, string Token, string CompanyId, string ComapanyPOBId, out string ResponseContent, DataRow datarow, double distance)
        {
            IRestResponse response = null;
            ResponseContent = string.Empty;
            try
            {
                var client = new RestClient(URL + "/api/v0.3/ewb");
                RestRequest request = new RestRequest(Method.POST);
                request.AddHeader("x-auth-token", Token);
                request.AddHeader("CompanyId", CompanyId);
                request.AddHeader("content-type", "application/json");

                string InputJson = new ClsEwayBill().getEwayBillJson(ComapanyPOBId, datarow, distance);
                // The request body is logged before it is sent, so the exact payload is on record
                // even if the call then fails.
                LogMessages.LogMessage("GenerateEwayBill  InputJson", InputJson, AppLogfilepath);
                request.AddParameter("application/json", InputJson, ParameterType.RequestBody);
                response = client.Execute(request);
                // The reply body is logged whenever it is present, after success as well as after
                // failure.
                if (response.Content != null)
                {
                    LogMessages.LogMessage("GenerateEwayBill response.ErrorException", response.Content, AppLogfilepath);
                }
                // In RestSharp, Completed means an HTTP response came back, whatever its status
                // code. A 400 or 500 reply therefore still returns true, with the error body in
                // ResponseContent, so the caller must inspect the content.
                if (response.ResponseStatus == ResponseStatus.Completed)
                {
                    ResponseContent = response.Content;
                    return true;
                }
                else if (response.ErrorException != null)
                {
                    // Reached on transport failures such as timeouts or refused connections, where
                    // RestSharp stores the exception instead of throwing it. A status other than
                    // Completed that has no exception is not logged at all.
                    LogMessages.LogMessage("GenerateEwayBill response.ErrorException", response.ErrorException, AppLogfilepath);
                }
            }
            catch (Exception ex)
            {
                LogMessages.LogMessage("GenerateEwayBill ", ex, AppLogfilepath);
            }
            // Every failure path, including caught exceptions, ends here with ResponseContent
            // still empty.
            return false;
        }

        /// <summary>
        /// Posts the email and password as JSON to the login endpoint. It is the only call in the
        /// class sent without token or company headers, and its raw reply is returned for the
        /// caller to parse.
        /// </summary>
        public bool Login(string URL, string Email, string Password, out string ResponseContent)
        {
            IRestResponse response = null;
            ResponseContent = string.Empty;
            try
            {
                var client = new RestClient(URL + "/login");

                ClsLogin ClsLoginObj = new ClsLogin();
                ClsLoginObj.email = Email;
                ClsLoginObj.password = Password;

                ClsLoginObj.setClsLogin(ClsLoginObj);

                var request = new RestRequest(Method.POST);
                // ClsLogin turns the credential object into the JSON request body.
                string Json = ClsLoginObj.getClsLoginJson(ClsLoginObj);

                request.AddHeader("content-type", "application/json");
                request.AddParameter("application/json", Json, ParameterType.RequestBody);
                response = client.Execute(request);
                if (response.ResponseStatus == ResponseStatus.Completed)
                {
                    ResponseContent = response.Content;
                    return true;
                }
                else if (response.ErrorException != null)
                {
                    LogMessages.LogMessage("Login response.ErrorException", response.ErrorException, AppLogfilepath);
                }
            }
            catch (Exception ex)
            {
                LogMessages.LogMessage("Login ErrorException", ex, AppLogfilepath);
            }
            return false;
        }

        /// <summary>
        /// Asks which places of business the user is assigned within one company. Its result comes
        /// back through a ref parameter that is only assigned on success, so on failure the
        /// caller's original value of ResponseContent1 is left unchanged.
        /// </summary>
        public bool FindCompanyWithPobAcess(string token, string  RootCompanyID, string CompanyID, string URL, ref string ResponseContent1)
        {
            IRestResponse response = null;
                       

            try
            {
                RestSharp.IRestClient client;
                // The target company goes in the query string, while RootCompanyID goes in the
                // companyid header, so the two ids can differ.
                client = new RestClient(URL + "/user/getAssignedPlaceOfBusinesses?companyId=" + CompanyID);
                RestRequest request = new RestRequest(Method.GET);
                request.AddHeader("x-auth-token", token);
                request.AddHeader("companyid", RootCompanyID);
                request.AddHeader("content-type", "application/json");
                response = client.Execute(request);
                if (response.ResponseStatus == ResponseStatus.Completed)
                {
                    ResponseContent1 = response.Content;
                    return true;
                }
                else if (response.ErrorException != null)
                {
                    LogMessages.LogMessage("Login response.ErrorException", response.ErrorException, AppLogfilepath);
                }
            }
            catch (Exception ex)
            {
                LogMessages.LogMessage("Login ErrorException", ex, AppLogfilepath);
            }
            return false;
        }

        /// <summary>
        /// Asks the service for the distance between two pincodes, which are sent as query
        /// parameters. The reply body is returned unparsed.
        /// </summary>
        public bool CalculateTransDistance(string URL, string Token, string CompanyId, string FromPincode, string ToPincode, out string ResponseContent)
        {
            IRestResponse response = null;
            ResponseContent = string.Empty;
            try
            {
                var client = new RestClient(URL + "/common/distance?fromPincode=" + FromPincode + "&toPincode=" + ToPincode);
                var request = new RestRequest(Method.GET);

                request.AddHeader("x-auth-token", Token);
                request.AddHeader("CompanyId", CompanyId);
                request.AddHeader("content-type", "application/json");
                response = client.Execute(request);
                if (response.ResponseStatus == ResponseStatus.Completed)
                {
                    ResponseContent = response.Content;
                    return true;
                }
                else if (response.ErrorException != null)
                {
                    LogMessages.LogMessage("CalculateTransDistance response.ErrorException", response.ErrorException, AppLogfilepath);
                }
            }
            catch (Exception ex)
            {
                LogMessages.LogMessage("CalculateTransDistance ", ex, AppLogfilepath);
            }
            return false;
        }

        /// <summary>
        /// Queries the bulk refresh status for one GSTIN and tab. Both values are sent as query
        /// parameters rather than in a body.
        /// </summary>
        public bool GetbulkRefreshStatus(string URL, string Token, string UserGstin, string Companyid, string TabId, out string ResponseContent)
        {
            IRestResponse response = null;
            ResponseContent = string.Empty;
            try
            {
                var client = new RestClient(URL + "/api/v0.3/ewb/status?userGstin=" + UserGstin + "&tabId=" + TabId);
                var request = new RestRequest(Method.GET);

                request.AddHeader("x-auth-token", Token);
                request.AddHeader("companyid", Companyid);
                request.AddHeader("content-type", "application/json");
                response = client.Execute(request);
                if (response.ResponseStatus == ResponseStatus.Completed)
                {
                    ResponseContent = response.Content;
                    return true;
                }
                else if (response.ErrorException != null)
                {
                    LogMessages.LogMessage("GetbulkRefreshStatus response.ErrorException", response.ErrorException, AppLogfilepath);
                }
            }
            catch (Exception ex)
            {
                LogMessages.LogMessage("GetbulkRefreshStatus", ex, AppLogfilepath);
            }
            return false;
        }

        /// <summary>
        /// Starts a bulk refresh by posting a ClsBulkRefresh body. The GSTIN, company id and tab id
        /// travel in the JSON, and the company id is also sent as a header.
        /// </summary>
        public bool GetbulkRefresh(string URL, string Token, string UserGstin, string Companyid, string TabId, out string ResponseContent)
        {
            IRestResponse response = null;
            ResponseContent = string.Empty;
            try
            {
                var client = new RestClient(URL + "/api/v0.3/ewb/bulkRefresh");
                var request = new RestRequest(Method.POST);

                request.AddHeader("x-auth-token", Token);
                request.AddHeader("companyid", Companyid);
                request.AddHeader("content-type", "application/json");

                ClsBulkRefresh ClsBulkRefreshObj = new ClsBulkRefresh();
                // The body always covers the last seven days with status ACTIVE, as set in
                // setClsBulkRefresh, so callers cannot choose another window through this method.
                ClsBulkRefreshObj.setClsBulkRefresh(UserGstin,Companyid,TabId);
                string Jsonstring =ClsBulkRefreshObj.getBulkRefreshJson(ClsBulkRefreshObj);
                request.AddParameter("application/json", Jsonstring, ParameterType.RequestBody);

                response = client.Execute(request);
                if (response.ResponseStatus == ResponseStatus.Completed)
                {
                    ResponseContent = response.Content;
                    return true;
                }
                else if (response.ErrorException != null)
                {
                    LogMessages.LogMessage("GetbulkRefresh response.ErrorException", response.ErrorException, AppLogfilepath);
                }
            }
            catch (Exception ex)
            {
                LogMessages.LogMessage("GetbulkRefresh", ex, AppLogfilepath);
            }
            return false;
        }

        /// <summary>
        /// Fetches the filing businesses of the company named in the companyid header; no query
        /// parameters are sent.
        /// </summary>
        public bool GetAllGSTIN(string URL, string Token, string Companyid, out string ResponseContent)
        {
            IRestResponse response = null;
            ResponseContent = string.Empty;
            try
            {
                var client = new RestClient(URL + "/user/company/filingbusiness");
                var request = new RestRequest(Method.GET);

                request.AddHeader("x-auth-token", Token);
                request.AddHeader("companyid", Companyid);
                request.AddHeader("content-type", "application/json");
                response = client.Execute(request);
                if (response.ResponseStatus == ResponseStatus.Completed)
                {
                    ResponseContent = response.Content;
                    return true;
                }
                else if (response.ErrorException != null)
                {
                    LogMessages.LogMessage("GetAllGSTIN response.ErrorException", response.ErrorException, AppLogfilepath);
                }
            }
            catch (Exception ex)
            {
                LogMessages.LogMessage("GetAllGSTIN", ex, AppLogfilepath);
            }
            return false;
        }
        /// <summary>
        /// Fetches one e-way bill by its number for a given GSTIN.
        /// </summary>
        public bool GetEwayBillUpdateByEwayBillNo(string URL, string Token, string Companyid, string EwayBillNo, string UserGstin, out string ResponseContent)
        {
            IRestResponse response = null;
            ResponseContent = string.Empty;
            try
            {
                // updateNeeded is always sent as true, and no parameter turns it off.
                var client = new RestClient(URL + "/api/v0.3/getewb/ewbNo?ewbNo=" + EwayBillNo + "&userGstin=" + UserGstin + "&updateNeeded=true");
                var request = new RestRequest(Method.GET);

                request.AddHeader("x-auth-token", Token);
                request.AddHeader("companyid", Companyid);
                request.AddHeader("content-type", "application/json");
                response = client.Execute(request);
                if (response.ResponseStatus == ResponseStatus.Completed)
                {
                    ResponseContent = response.Content;
                    return true;
                }
                else if (response.ErrorException != null)
                {
                    LogMessages.LogMessage("GetEwayBillUpdateByEwayBillNo response.ErrorException", response.ErrorException, AppLogfilepath);
                }
            }
            catch (Exception ex)
            {
                LogMessages.LogMessage("GetEwayBillUpdateByEwayBillNo", ex, AppLogfilepath);
            }
            return false;
        }

        /// <summary>
        /// Fetches the details of one e-way bill by its number. Unlike
        /// GetEwayBillUpdateByEwayBillNo, it sends no GSTIN.
        /// </summary>
        public bool GetEwayBillDetailsWithQrCode(string URL, string Token, string Companyid, string EwayBillNo, out string ResponseContent)
        {
            IRestResponse response = null;
            ResponseContent = string.Empty;
            try
            {
                // The tab id is fixed at 1 here, whereas the bulk refresh calls take it from the
                // caller.
                var client = new RestClient(URL + "/api/v0.3/getewb/ewbDetails?ewbNo=" + EwayBillNo + "&tabId=1");
                var request = new RestRequest(Method.GET);

                request.AddHeader("x-auth-token", Token);
                request.AddHeader("companyid", Companyid);
                request.AddHeader("content-type", "application/json");
                response = client.Execute(request);
                if (response.ResponseStatus == ResponseStatus.Completed)
                {
                    ResponseContent = response.Content;
                    return true;
                }
                else if (response.ErrorException != null)
                {
                    LogMessages.LogMessage("GetEwayBillDetailsWithQrCode response.ErrorException", response.ErrorException, AppLogfilepath);
                }
            }
            catch (Exception ex)
            {
                LogMessages.LogMessage("GetEwayBillDetailsWithQrCode", ex, AppLogfilepath);
            }
            return false;
        }
    }
}
