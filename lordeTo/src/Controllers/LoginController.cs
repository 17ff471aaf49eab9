/*
 * Handles sign-in. The GET action sends unregistered installs to the Register page and warns when
 * the registration end date is near. The POST action checks the login id against the local user
 * list, signs in through the API client and parses its JSON reply. On success it stores the token,
 * user name, company id and base URL in session. It then builds a table that maps each GSTIN
 * company id to a final id through further API calls, and stores that table in session as well.
 * GetCompanyPob reads the token and company id from session, so those keys must be set before it
 * runs.
 */
using Microsoft.CSharp.RuntimeBinder;
using iDealLogger;
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Web.Mvc;
using System.Runtime.CompilerServices;

namespace lordeTo.Controllers
{
    public class LoginController : Controller
    {
        #region LogMessar Path file
        /// <summary> 
        /// log path file 
        /// </summary>
        string AppLogfilepath = iDealLogger.Logger.GetFilePath(ConfigurationSettings.AppSettings["LogDir"]);

        #endregion
        // GET: Login

        public ActionResult Index()
        {
            // A missing network only adds a model error; the method still goes on to the
            // registration check.
            if (NetworkInterface.GetIsNetworkAvailable() == false)
            {
                ModelState.AddModelError("", "internet is not there!!");
            }
            // Unregistered installs are redirected before any date logic runs.
            if (new Models.ClsRegistration().FunPubIsRegistered() == false)
            {
                return RedirectToAction("Index", "Register");
            }
            else
            {
                DateTime dbdate = new Models.ClsRegistration().FunPubIsRegisteredGetLastDate();
                // The time of day is dropped from both dates so the gap is counted in whole days.
                DateTime regdate = new DateTime(dbdate.Year, dbdate.Month, dbdate.Day);
                DateTime currdate = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
                int days = Convert.ToInt32(ConfigurationSettings.AppSettings["RegExpAlertDate"]);

                // Positive while the end date lies ahead: an end date on the 20th with today the
                // 15th gives 5, and the end day itself gives 0.
                double dy = (regdate.Date - currdate.Date).TotalDays;
                // With RegExpAlertDate set to 7, a gap of 5 shows the alert and a gap of 8 shows
                // none.
                if (days >= Convert.ToInt32(dy))
                {
                    ViewBag.Alertmsg = "Registration will be expire with in " + Convert.ToInt32(dy) + "day(s)!!";

                }
                return View();
            }


        }

        [HttpPost]
        public ActionResult Index(Models.ClsLoginModel obj)
        {
            ClsDesiralizationData ObjDesiralizationData = new ClsDesiralizationData();
            EwayBillApiClient.ApiClient ObjApiClient = new EwayBillApiClient.ApiClient();
            // The login id goes into session trimmed before validation; a null id is stored as
            // null.
            Session["EmailId"] = obj.LoginId == null ? null : obj.LoginId.Trim();
            string URL = ConfigurationSettings.AppSettings["ApiBaseURL"];

            // Blank or whitespace-only fields are rejected before any database or API call.
            if (obj.LoginId == null || obj.Password == null || obj.LoginId.Trim() == "" || obj.Password.Trim() == "")
            {
                ModelState.AddModelError("", "Invalid Login-Id or password");
                return View();
            }
            else
            {

                try
                {
                    string Response = string.Empty;
                    string CompanyResponse = string.Empty;
                    // Runs before the API login and sets Session PlantCode for a matching user,
                    // whatever the API later returns.
                    int USERCOUNT = CheckUserInDb(obj.LoginId);
                    // Response receives the raw JSON reply, which is deserialized only when Login
                    // returns true.
                    bool LoginChecker = ObjApiClient.Login(URL, obj.LoginId, obj.Password.Trim(), out Response);
                    if (LoginChecker)
                    {
                        LogMessages.LogMessage("Login response received", "Index", AppLogfilepath);
                        MemoryStream stream1 = new MemoryStream(Encoding.UTF8.GetBytes(Response));
                        // The serializer is built from the runtime type of the empty object
                        // created above.
                        DataContractJsonSerializer ser = new DataContractJsonSerializer(ObjDesiralizationData.GetType());
                        ObjDesiralizationData = ser.ReadObject(stream1) as ClsDesiralizationData;
                        stream1.Close();
                    }

                    // Both an API status of SUCCESS, compared without regard to case, and at least
                    // one local user match are needed to sign in.
                    if (ObjDesiralizationData.status.ToUpper() == "SUCCESS" && USERCOUNT > 0)
                    {
                        Session["token"] = ObjDesiralizationData.response.token;
                        string useresEmail = ObjDesiralizationData.response.email;
                        Session["username"] = ObjDesiralizationData.response.username;
                        Session["companyId"] = ObjDesiralizationData.response.rootCompanyid;
                        Session["URL"] = URL;
                        // These calls read the session values just set. GetCompanyPob also reads
                        // Session token and companyId itself, so the assignments above must come
                        // first.
                        bool GetCompanyWithGSTIN = ObjApiClient.GetAllGSTIN(Session["URL"].ToString(), Session["token"].ToString(), Session["companyId"].ToString(), out CompanyResponse);
                        DataTable dtCompIDsWithPOB = GetCompanyPob(GetCompanyWithGSTIN, Session["URL"].ToString(), CompanyResponse);
                        Session["dtCompIDsWithPOB"] = dtCompIDsWithPOB;
                        new Models.ClsLoginModel().UpdateUserLoginDetails(Session["token"].ToString(), useresEmail, Session["companyId"].ToString());
                        return RedirectToAction("Index", "Home");
                    }
                    else
                    {
                        // Message priority: no response object gives Bad Credentials, then a
                        // missing local user, then the generic message.
                        if (ObjDesiralizationData.response == null) ModelState.AddModelError("", "Bad Credentials!!");
                        else if (USERCOUNT == 0)
                        { ModelState.AddModelError("", "User is not Exist in database!!"); }
                        else ModelState.AddModelError("", "Invalid Login-Id or password");

                    }

                    string LogMsg = "Login with status : " + ObjDesiralizationData.status + ObjDesiralizationData.message;
                    LogMessages.LogMessage(LogMsg, "failed", AppLogfilepath);

                    return View();
                }
                catch (Exception ex)
                {
                    // Any exception, parse errors included, is logged, and the user is sent back
                    // to the login page with TempData ApiStatus set for that next request.
                    string LogMsg = "Error in Api Login please check API is working or not";
                    LogMessages.LogMessage(LogMsg, ex, AppLogfilepath);
                    TempData["ApiStatus"] = "Not Working";
                    return RedirectToAction("Index", "Login");

                }
            }
        }

        /// <summary>
        /// Parses the company list JSON into rows of CompId and GSTIN, then asks the API for each
        /// company's places of business to fill FinalID. When GetCompanyWithGSTIN is false it
        /// returns an empty table with no columns. After a logged exception it returns the rows
        /// built so far.
        /// </summary>
        [NonAction]
        public DataTable GetCompanyPob(bool GetCompanyWithGSTIN, string URL, string ResponseCompanyPob)
        {

            ClsDesiralizationDataForCompany dcompany = new ClsDesiralizationDataForCompany();
            Models.ClsFinalCompanyIDListPOB finalcomp = new Models.ClsFinalCompanyIDListPOB();
            EwayBillApiClient.ApiClient apicomp = new EwayBillApiClient.ApiClient();
            DataTable dtCompIDsWithPOB = new DataTable();
            string Response = string.Empty;

            try
            {
                if (GetCompanyWithGSTIN)
                {

                    MemoryStream memStream = new MemoryStream(Encoding.UTF8.GetBytes(ResponseCompanyPob));
                    DataContractJsonSerializer DeserializeCompany = new DataContractJsonSerializer(dcompany.GetType());

                    dcompany = DeserializeCompany.ReadObject(memStream) as ClsDesiralizationDataForCompany;
                    memStream.Close();


                    dtCompIDsWithPOB.Columns.Add("CompId");
                    dtCompIDsWithPOB.Columns.Add("GSTIN");
                    dtCompIDsWithPOB.Columns.Add("FinalID");

                    foreach (var commcomp in dcompany.response)
                    {
                        DataRow dtr = dtCompIDsWithPOB.NewRow();
                        dtr["CompId"] = commcomp.id.ToString();
                        dtr["GSTIN"] = commcomp.gstin.ToString();
                        dtCompIDsWithPOB.Rows.Add(dtr);
                    }
                    foreach (DataRow drr in dtCompIDsWithPOB.Rows)
                    {
                        // Response is passed by ref and overwritten for each row before being
                        // parsed.
                        apicomp.FindCompanyWithPobAcess(Session["token"].ToString(), Session["companyId"].ToString(), drr["CompId"].ToString(), URL, ref Response);

                        memStream = new MemoryStream(Encoding.UTF8.GetBytes(Response));
                        DeserializeCompany = new DataContractJsonSerializer(finalcomp.GetType());

                        finalcomp = DeserializeCompany.ReadObject(memStream) as Models.ClsFinalCompanyIDListPOB;
                        memStream.Close();

                        // Unlike the login check, this status match is case-sensitive, so only the
                        // exact text SUCCESS fills FinalID.
                        if (finalcomp.status == "SUCCESS")
                        {
                            // FinalID takes each item's companyId in turn and stops at the first
                            // principal place of business. For items A(0), B(1), C(0) the result
                            // is B. For A(0), C(0) the last one, C, remains.
                            foreach (var item in finalcomp.response)
                            {
                                if (item.isPrincipalPob == "1")
                                {
                                    drr["FinalID"] = item.companyId;
                                    break;
                                }
                                drr["FinalID"] = item.companyId;

                            }

                        }
                    }

                }

            }
            catch (Exception ex)
            {
                string LogMsg = "Error in Api Login please check API is working or not";
                LogMessages.LogMessage(LogMsg, ex, AppLogfilepath);
            }
            return dtCompIDsWithPOB;
        }

        [NonAction]
        public int CheckUserInDb(string EmailId)
        {
            // GetUserList is called once, when the query is built. The where filter is deferred,
            // so the loop and Count each walk that same list.
            var AccessOrNot = (from d in new Models.ClsUser().GetUserList().AsEnumerable() where d.EmaiId == EmailId select d);
            foreach (var item in AccessOrNot)
            {
                // Only the first match's PlantCode is kept; with no match the session key is left
                // unchanged, and the count is 0.
                Session["PlantCode"] = item.PlantCode;
                break;
            }
            return AccessOrNot.Count();
        }
    }
}
