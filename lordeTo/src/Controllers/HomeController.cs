/*
 * Implements the web controller for the e-way bill screens: a landing page, JSON data feeds,
 * logout, a single POST entry that dispatches to extraction, generation or both, and a bulk
 * refresh of existing bills. Generation loads pending rows through ClsDataCollection and checks
 * each row's PIN codes. It then resolves a per-row ID from the DataTable held in
 * Session["dtCompIDsWithPOB"], asks ApiClient for a distance and then for the bill, and writes
 * each outcome back through UpdateStatus, UpdateStatusFailure or UpdateStatusPINCodeFailure. Every
 * action except LogOut first checks Session["username"], and the API calls take token and
 * companyId from session, so those must already be set. Most errors are logged to AppLogfilepath
 * and swallowed, so callers receive a JSON summary rather than an exception.
 */
using CommonClass;
using EwayBillApiClient;
using lordeTo.Models;
using iDealLogger;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Configuration;
using System.Web.Mvc;


namespace lordeTo.Controllers
{
    public class HomeController : Controller
    {
        /// <summary>
        /// Resolved from the LogDir app setting when the controller is built; every log call in
        /// this class writes to this path.
        /// </summary>
        private string AppLogfilepath = Logger.GetFilePath(System.Configuration.ConfigurationSettings.AppSettings["LogDir"]);
        /// <summary>
        /// Shows the landing page to a logged-in user, filling the invoice-type dropdown when
        /// enabled and storing the user's role in session; anonymous users go to the login page.
        /// </summary>
        public ActionResult Index()
        {
            // Only the presence of a username is checked here; the other session keys are assumed
            // to have been filled alongside it.
            if (Session["username"] == null)
            {
                return RedirectToAction("Index", "Login");
            }
            else
            {
                var _clsInvoiceType = new ClsInvoiceType();

                // If EmailId is missing from session, its ToString throws; the catch logs it and
                // the view is still returned, with UserName already in ViewBag but Role not
                // updated.
                try
                {
                    // The comparison is exact and case-sensitive, so only the string "true" turns
                    // on the dropdown; "True" or a missing key leaves PropPubEnSelItmInvoiceType
                    // unset.
                    if (System.Configuration.ConfigurationManager.AppSettings["InvoiceType"] == "true")
                    {
                        // GetInvoiceType runs now, but the Select projection is deferred, so the
                        // SelectListItems are built when the view enumerates them; each item's
                        // Value is the Id as text.
                        _clsInvoiceType.PropPubEnSelItmInvoiceType = _clsInvoiceType.GetInvoiceType().Select(dr => new SelectListItem { Text = dr.Name, Value = dr.Id.ToString() });
                    }
                    //User name
                    ViewBag.UserName = Session["username"].ToString();

                    //Role 
                    Session["Role"] = _clsInvoiceType.getRole(Session["EmailId"].ToString());
                }

                catch (Exception ex)
                {
                    // The failure is logged and not rethrown, so the page still renders with
                    // whatever parts succeeded.
                    LogMessages.LogMessage("HomeController Index()" , ex , AppLogfilepath);
                }


                // The model is returned in every logged-in case, including after an exception.
                return View(_clsInvoiceType);
            }

        }

        /// <summary>
        /// Returns the generated-bill rows between the two dates as JSON for the grid; without a
        /// logged-in user it returns a JSON null.
        /// </summary>
        public JsonResult GetData(DateTime FromDate, DateTime ToDate)
        {
            if (Session["username"] == null)
            {
                // AllowGet is needed because MVC refuses to return JSON to a GET request without
                // it.
                return Json(null, JsonRequestBehavior.AllowGet);
            }

            var _clsDataCollection = new ClsDataCollection();
            DataTable _dt = new DataTable();

            try
            {
                // If the query throws, _dt stays the empty table created above and the caller gets
                // an empty result instead of an error.
                _dt = _clsDataCollection.GetGeneratedBillResponse(FromDate, ToDate);
            }
            catch (Exception ex)
            {
                LogMessages.LogMessage("HomeController GetData()",ex , AppLogfilepath);
            }
           
            // The table is first turned into an indented JSON string, and Json() then encodes that
            // string again, so the client receives a JSON string literal that it must parse a
            // second time to get the rows.
            string _Data = Newtonsoft.Json.JsonConvert.SerializeObject(_dt, Newtonsoft.Json.Formatting.Indented);
            return Json(_Data, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Ends the user's session and sends them to the login page, whether or not clearing
        /// succeeded.
        /// </summary>
        public ActionResult LogOut()
        {
            try
            {
                // Nulling the named keys first means they read as null even if Clear or Abandon
                // throws below.
                Session["username"] = null;
                Session["token"] = null;
                Session["username"] = null;
                Session["companyId"] = null;
                // Clear empties the session immediately for the rest of this request; Abandon ends
                // the session itself once the request completes.
                Session.Clear();
                Session.Abandon();
            }
            catch (Exception ex)
            {

                LogMessages.LogMessage("HomeController LogOut()", ex, AppLogfilepath);
            }
            // The redirect runs after the catch, so logout always lands on the login page.
            return RedirectToAction("Index", "Login");
        }

        /// <summary>
        /// Single POST entry for the bill buttons: it reads the first element of IsExtractOrGenrtn,
        /// a comma-separated list of operations, and picks one of the four private workflows below;
        /// each returns the same JSON summary shape.
        /// </summary>
        [HttpPost]
        public JsonResult GenrateEBill(DateTime FromDate, DateTime Todate, string SelectDocNumbes, string[] IsExtractOrGenrtn, string InvoiceTypeId)
        {
            if (Session["username"] == null)
            {
                // Logs the empty username value before returning null to the caller.
                LogMessages.LogMessage("HomeController GenrateEBill() Status", Convert.ToString(Session["username"]), AppLogfilepath);
                return Json(null, JsonRequestBehavior.AllowGet);
            }
            else
            {
                // IsExtractOrGenrtn must hold at least one element; only element zero is used.
                string result = IsExtractOrGenrtn[0].ToString();
                // Example: "IsGeneration" splits into one token and takes the single-operation
                // branch; any value with exactly two comma-separated tokens runs extraction and
                // generation, whatever the tokens say.
                string[] operations = Regex.Split(result, ",");
                //Decide which process to be executed
                if (IsExtractOrGenrtn[0] == "")
                {

                    // An empty first element means the user picked specific documents, so only
                    // those document numbers are generated.
                    return IsGeneration(SelectDocNumbes);
                }

                else if (operations.Count() == 2)
                {
                    LogMessages.LogMessage("Extraction and Generation Started", "Call both methods", AppLogfilepath);
                    // The two-token case is chosen by count alone, so the order and spelling of
                    // the tokens do not matter here.
                    return IsExtractedAndGeneration(FromDate, Todate, InvoiceTypeId);
                }

                else
                {
                    // With one token, or three or more, only the first token decides; anything
                    // other than "IsGeneration" falls through to extraction only.
                    string check = operations[0].ToString();
                    if (check == "IsGeneration")
                    {
                        LogMessages.LogMessage("Generation process has been Started", DateTime.Now.ToString(), AppLogfilepath);

                        // The literal "Undefind" from the client marks that no invoice type was
                        // chosen, so generation falls back to the selected document numbers; any
                        // other value selects rows by date range and invoice type.
                        if (InvoiceTypeId == "Undefind")
                        {
                            return IsGeneration(SelectDocNumbes);
                        }
                        else
                        {
                            return IsGeneration(FromDate, Todate, InvoiceTypeId);
                        }
                    }
                    else
                    {
                        LogMessages.LogMessage("Extraction  process has been Started only", DateTime.Now.ToString(), AppLogfilepath);

                        // The single-operation branch ends in either generation or extraction,
                        // never both.
                        return IsExtractionOnly(FromDate, Todate, InvoiceTypeId);
                    }

                }
            }

        }
        #region
        /// <summary>
        /// Generates e-way bills for the given document numbers, one row at a time: it validates
        /// PIN codes, finds the row's ID in the session table, gets a distance, calls the generate
        /// API and records the result, counting successes in suc and failures in err.
        /// </summary>
        [NonAction]
        public JsonResult IsGeneration(string SelectDocNumbes)
        {
            var _clsApiClient = new ApiClient();
            var _cls = new ClsDataCollection();
            string _baseUri = System.Configuration.ConfigurationSettings.AppSettings["ApiBaseURL"];
            // token and companyId are read before the try block, so they must already be in
            // session or the exception leaves this method uncaught.
            string _token = Session["token"].ToString();
            string comGSTIN = Session["companyId"].ToString();

            string p_COMGINNEW = string.Empty;
            string distanceResponse = string.Empty;
            string response = string.Empty;
            DataTable dt = new DataTable();
            string DocNo = string.Empty;
            double distance = 0;
            bool _bSuccessFlag = false;
            // suc and err count rows whose outcome was written back; rows where the generate call
            // itself returns false are counted in neither.
            int suc = 0;
            int err = 0;
            int totrcd = 0;
            string LogMessage = string.Empty;
            try
            {
                // Uses the document-number overload, so the rows come only from SelectDocNumbes
                // and not from a date range.
                dt = _cls.GetGeneratedBillResponse(SelectDocNumbes);
                totrcd = dt.Rows.Count;
                LogMessages.LogMessage("HomeController GenrateEBill()  no of record", Convert.ToString(dt.Rows.Count), AppLogfilepath);
                if (dt.Rows.Count > 0)
                {

                    foreach (DataRow dr in dt.Rows)
                    {
                        // A row missing either PIN code is marked failed in the database and
                        // skipped; no API call is made for it.
                        if (string.IsNullOrEmpty(dr["FROMPINCODE"].ToString()) || string.IsNullOrEmpty(dr["TOPINCODE"].ToString()))
                        {
                            err++;
                            _cls.UpdateStatusPINCodeFailure(dr["DOCNO"].ToString(), "FROMPINCODE OR TOPINCODE input as null or Empty");
                            LogMessages.LogMessage("HomeController GenrateEBill() Status", "FROMPINCODE OR TOPINCODE input as null or Empty", AppLogfilepath);
                        }


                        else
                        {
                            // The session table must be present; a null here throws and is caught
                            // by the outer catch, which ends the loop and returns the summary with
                            // the counts reached so far.
                            DataTable _dt = (DataTable)Session["dtCompIDsWithPOB"];
                            DataRow[] foundRows;
                            // An empty table stops the whole run at the first row that reaches
                            // this check, returning zero counts even if earlier rows were already
                            // processed.
                            if (_dt.Rows.Count > 0)
                            {
                                p_COMGINNEW = null;
                                // The filter is built by inserting the row's USERGSTIN into the
                                // expression, and only the first matching row's FinalID is taken;
                                // with no match p_COMGINNEW stays null.
                                foundRows = _dt.Select("GSTIN = '" + dr["USERGSTIN"].ToString() + "'");
                                foreach (DataRow dr1 in foundRows)
                                {
                                    p_COMGINNEW = dr1.Field<string>("FinalID");
                                    break;

                                }

                                // A null ID returns at once with the "No POB" status, so the
                                // remaining rows are not processed and suc and err from earlier
                                // rows are not reported.
                                if (p_COMGINNEW != null)
                                {
                                    // Reset per row so one row's distance never carries over to
                                    // the next.
                                    distance = 0;
                                    // If the distance call returns false, the block below is
                                    // skipped and generation still proceeds with distance 0.
                                    _bSuccessFlag = _clsApiClient.CalculateTransDistance(_baseUri, _token, comGSTIN, dr["FROMPINCODE"].ToString(), dr["TOPINCODE"].ToString(), out distanceResponse);
                                    if (_bSuccessFlag)
                                    {
                                        if (!string.IsNullOrEmpty(distanceResponse))
                                        {
                                            ClsDistanceResponse deserializedResponse = new ClsDistanceResponse();
                                            MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(distanceResponse));
                                            DataContractJsonSerializer ser = new DataContractJsonSerializer(deserializedResponse.GetType());
                                            deserializedResponse = ser.ReadObject(ms) as ClsDistanceResponse;
                                            ms.Close();

                                            // A status other than SUCCESS also leaves distance at
                                            // 0, and generation goes ahead with that value.
                                            if (deserializedResponse.status.ToUpper() == "SUCCESS")
                                            {
                                                // The API value is converted to int, divided by
                                                // 1000.0 and rounded to whole units with banker's
                                                // rounding; for example 12345 gives 12.345 then 12,
                                                // 12500 gives 12, and 13500 gives 14.
                                                distance = ((Convert.ToInt32(deserializedResponse.response.distance)) / 1000.0);
                                                distance = Math.Round(distance, 0);
                                            }
                                        }
                                        else
                                        {
                                            // A successful call with an empty body is treated as a
                                            // row failure: the row is marked failed, counted, and
                                            // continue skips to the next row before any
                                            // generation.
                                            err++;
                                            _cls.UpdateStatusPINCodeFailure(dr["DOCNO"].ToString(), "Distance Should not be null or Empty");
                                            LogMessages.LogMessage("HomeController GenrateEBill() Status", "Distance Should not be null or Empty", AppLogfilepath);
                                            continue;
                                        }
                                    }

                                    // Runs once per row unless the API answers with error code
                                    // 702; that branch uses continue to repeat the call with a new
                                    // distance, and every other path reaches the break at the
                                    // bottom.
                                    while (true)
                                    {
                                        // The row, the resolved ID and the current distance go to
                                        // the API; the raw reply comes back in response for both
                                        // parsing and storage.
                                        _bSuccessFlag = _clsApiClient.GenerateEwayBill(_baseUri, _token, comGSTIN, p_COMGINNEW, out response, dr, distance);
                                        DocNo = dr["DOCNO"].ToString();
                                        if (_bSuccessFlag)
                                        {

                                            try
                                            {
                                                ClsResponseWrite deserializedResponse = new ClsResponseWrite();
                                                MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(response));
                                                DataContractJsonSerializer ser = new DataContractJsonSerializer(deserializedResponse.GetType());
                                                deserializedResponse = ser.ReadObject(ms) as ClsResponseWrite;
                                                ms.Close();


                                                // ToUpper makes the status match case-insensitive; a
                                                // null status throws and is handled by the catch
                                                // below.
                                                switch (deserializedResponse.status.ToUpper())
                                                {
                                                    case "SUCCESS":
                                                        // Both the parsed object and the raw JSON are
                                                        // passed, so the stored record keeps the original
                                                        // reply alongside the extracted fields.
                                                        _cls.UpdateStatus(deserializedResponse, response);
                                                        suc++;
                                                        break;
                                                    case "FAILURE":
                                                        // With a response body, the first error code decides
                                                        // whether to retry; without one the row is simply
                                                        // recorded as failed.
                                                        if (deserializedResponse.response != null)
                                                        {
                                                            List<ewbError> errorList = deserializedResponse.response.ewbErrorList.ToList();
                                                            // The error list must hold at least one entry here,
                                                            // and at least two when the code is 702, because the
                                                            // next line reads the second entry.
                                                            if (errorList[0].ewbErrorCode == "702")
                                                            {
                                                                // The new distance is the three characters starting
                                                                // at position 67 of the second error's description,
                                                                // parsed as a number; continue then jumps back to
                                                                // the top of the while loop and calls the API again
                                                                // with it.
                                                                distance = Convert.ToDouble(errorList[1].ewbErrorDesc.Substring(67, 3));
                                                                continue;
                                                            }
                                                            else
                                                            {
                                                                _cls.UpdateStatusFailure(deserializedResponse, DocNo, response);
                                                                err++;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            _cls.UpdateStatusFailure(deserializedResponse, DocNo, response);
                                                            err++;
                                                        }
                                                        break;
                                                    // Any other status leaves the row unrecorded and
                                                    // uncounted.
                                                    default:
                                                        break;
                                                }
                                            }
                                            catch
                                            {
                                                // Any exception in the try block lands here,
                                                // including a parse failure, a null status or an
                                                // error thrown by the status updates; the reply is
                                                // then read again with the alternative
                                                // ClsResponseWriteForDuplicate shape.
                                                ClsResponseWriteForDuplicate deserializedResponse = new ClsResponseWriteForDuplicate();
                                                MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(response));
                                                DataContractJsonSerializer ser = new DataContractJsonSerializer(deserializedResponse.GetType());
                                                deserializedResponse = ser.ReadObject(ms) as ClsResponseWriteForDuplicate;
                                                ms.Close();

                                                // The alternative shape is copied into a
                                                // ClsResponseWrite so the same UpdateStatus and
                                                // UpdateStatusFailure methods can store it; response
                                                // is set to null because that shape carries no
                                                // response body.
                                                ClsResponseWrite response1 = new ClsResponseWrite();
                                                response1.message = deserializedResponse.message;
                                                response1.status = deserializedResponse.status;
                                                response1.response = null;
                                                response1.fieldErrors = deserializedResponse.fieldErrors;
                                                response1.errorList = deserializedResponse.errorList;
                                                // A parse or status failure in this second attempt
                                                // escapes to the outer catch, which ends the loop
                                                // for all remaining rows.
                                                switch (deserializedResponse.status.ToUpper())
                                                {
                                                    case "SUCCESS":
                                                        _cls.UpdateStatus(response1, response);
                                                        suc++;
                                                        break;
                                                    case "FAILURE":
                                                        _cls.UpdateStatusFailure(response1, DocNo, response);
                                                        err++;
                                                        break;
                                                    default:
                                                        break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                          
                                            // When the generate call returns false, only a log
                                            // entry is written; the row's database status and the
                                            // counters are left unchanged.
                                            LogMessages.LogMessage("HomeController GenrateEBill() Status", "Data is not proper Status is false", AppLogfilepath);
                                        }
                                        // Ends the retry loop; the only way to loop again is the
                                        // continue in the 702 branch.
                                        break;
                                    }
                                }
                                else
                                {
                                   
                                    LogMessages.LogMessage("HomeController GenrateEBill() Status", "No POB Assign to User !!", AppLogfilepath);
                                   
                                    // The early return reports the total rows found but zero
                                    // successes and failures, whatever happened to earlier rows.
                                    return Json(new { suc = 0, err = 0, RefSuc = 0, RefErr = 0, toetbill = totrcd, fillsucces = 0, fillerror = 0, tablestatus = "No POB Assign to User !!!" }, JsonRequestBehavior.AllowGet);
                                }
                            }
                            else
                            {
                              
                                LogMessages.LogMessage("HomeController GenrateEBill() Status", "No POB Details Found!!", AppLogfilepath);
                               
                                // Same early-return shape as above, with a different status
                                // message for an empty session table.
                                return Json(new { suc = 0, err = 0, RefSuc = 0, RefErr = 0, toetbill = totrcd, fillsucces = 0, fillerror = 0, tablestatus = "No POB Details Found !!!" }, JsonRequestBehavior.AllowGet);
                            }
                        }
                    }
                }
                else
                {
                  
                    LogMessages.LogMessage("HomeController GenrateEBill() Status", "No New Invoice Details Found!!", AppLogfilepath);
                  // No matching documents: the summary goes back with toetbill at 0 and no API
                  // calls made.
                  return Json(new { suc = 0, err = 0, RefSuc = 0, RefErr = 0, toetbill = totrcd, fillsucces = 0, fillerror = 0, tablestatus = "No New Invoice Details Found !!!" }, JsonRequestBehavior.AllowGet);
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed; control falls through to the normal summary below with the
                // counters reached so far.
                LogMessages.LogMessage("HomeController GenrateEBill() Status", ex, AppLogfilepath);
            }
            // suc, err, RefSuc and RefErr are always 0 in this workflow; the generation counts go
            // out in fillsucces and fillerror, and toetbill is the number of rows loaded.
            var return_data = new { suc = 0, err = 0, RefSuc = 0, RefErr = 0, toetbill = totrcd, fillsucces = suc, fillerror = err, tablestatus = "E-Way Bill Generation process completed !!!" };
            LogMessages.LogMessage("Generation process has been Completed", DateTime.Now.ToString(), AppLogfilepath);
            return Json(return_data, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Date-range variant of the generation loop: rows come from the period and invoice type,
        /// and unlike the document-number version it does no empty-table or null-ID check and has
        /// no retry on a distance error.
        /// </summary>
        [NonAction]
        public JsonResult IsGeneration(DateTime FromDate, DateTime Todate, string InvoiceTypeId)
        {
            var _clsApiClient = new ApiClient();
            var _cls = new ClsDataCollection();
            string _baseUri = System.Configuration.ConfigurationSettings.AppSettings["ApiBaseURL"];
            // As in the other overload, these session reads sit outside the try, so the values
            // must be present.
            string _token = Session["token"].ToString();
            string comGSTIN = Session["companyId"].ToString();

            string p_COMGINNEW = string.Empty;
            string distanceResponse = string.Empty;
            string response = string.Empty;
            DataTable dt = new DataTable();
            string DocNo = string.Empty;
            double distance = 0;
            bool _bSuccessFlag = false;
            int suc = 0;
            int err = 0;
            int totrcd = 0;
            string LogMessage = string.Empty;
            try
            {
                // Rows are selected by the date range and invoice type instead of document
                // numbers.
                dt = _cls.GetGeneratedBillResponse(FromDate, Todate, InvoiceTypeId);
                totrcd = dt.Rows.Count;
                LogMessages.LogMessage("HomeController GenrateEBill()  no of record", Convert.ToString(dt.Rows.Count), AppLogfilepath);
                if (dt.Rows.Count > 0)
                {

                    foreach (DataRow dr in dt.Rows)
                    {
                        // Rows without both PIN codes are marked failed and counted without any
                        // API call.
                        if (string.IsNullOrEmpty(dr["FROMPINCODE"].ToString()) || string.IsNullOrEmpty(dr["TOPINCODE"].ToString()))
                        {
                            err++;
                            _cls.UpdateStatusPINCodeFailure(dr["DOCNO"].ToString(), "FROMPINCODE OR TOPINCODE input as null or Empty");
                            LogMessages.LogMessage("HomeController GenrateEBill() Status", "FROMPINCODE OR TOPINCODE input as null or Empty", AppLogfilepath);
                        }


                        else
                        {
                            DataTable _dt = (DataTable)Session["dtCompIDsWithPOB"];
                            DataRow[] foundRows;
                            // Cleared before each lookup so a previous row's ID is never reused.
                            p_COMGINNEW = null;
                            // Only the first matching FinalID is used; when nothing matches,
                            // p_COMGINNEW is still null and is passed to GenerateEwayBill as is.
                            // An empty or missing session table is not checked here.
                            foundRows = _dt.Select("GSTIN = '" + dr["USERGSTIN"].ToString() + "'");
                            foreach (DataRow dr1 in foundRows)
                            {
                                p_COMGINNEW = dr1.Field<string>("FinalID");
                                break;

                            }
                            distance = 0;
                            // As above, a false return from the distance call leaves distance at 0
                            // and generation continues.
                            _bSuccessFlag = _clsApiClient.CalculateTransDistance(_baseUri, _token, comGSTIN, dr["FROMPINCODE"].ToString(), dr["TOPINCODE"].ToString(), out distanceResponse);
                            if (_bSuccessFlag)
                            {
                                if (!string.IsNullOrEmpty(distanceResponse))
                                {
                                    ClsDistanceResponse deserializedResponse = new ClsDistanceResponse();
                                    MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(distanceResponse));
                                    DataContractJsonSerializer ser = new DataContractJsonSerializer(deserializedResponse.GetType());
                                    deserializedResponse = ser.ReadObject(ms) as ClsDistanceResponse;
                                    ms.Close();

                                    if (deserializedResponse.status.ToUpper() == "SUCCESS")
                                    {
                                        // Same conversion as the other overload: the value is
                                        // divided by 1000.0 and rounded, for example 7800 becomes
                                        // 7.8 and then 8.
                                        distance = ((Convert.ToInt32(deserializedResponse.response.distance)) / 1000.0);
                                        distance = Math.Round(distance, 0);
                                    }
                                }
                                else
                                {
                                    // An empty distance body marks the row failed and skips
                                    // generation for it.
                                    err++;
                                    _cls.UpdateStatusPINCodeFailure(dr["DOCNO"].ToString(), "Distance Should not be null or Empty");
                                    LogMessages.LogMessage("HomeController GenrateEBill() Status", "Distance Should not be null or Empty", AppLogfilepath);
                                    continue;
                                }
                            }

                            // Each row gets exactly one generate call here; failures are recorded
                            // without a retry.
                            _bSuccessFlag = _clsApiClient.GenerateEwayBill(_baseUri, _token, comGSTIN, p_COMGINNEW, out response, dr, distance);
                            DocNo = dr["DOCNO"].ToString();
                            if (_bSuccessFlag)
                            {

                                try
                                {
                                    ClsResponseWrite deserializedResponse = new ClsResponseWrite();
                                    MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(response));
                                    DataContractJsonSerializer ser = new DataContractJsonSerializer(deserializedResponse.GetType());
                                    deserializedResponse = ser.ReadObject(ms) as ClsResponseWrite;
                                    ms.Close();

                                    // SUCCESS and FAILURE are written back and counted; any other
                                    // status leaves the row untouched.
                                    switch (deserializedResponse.status.ToUpper())
                                    {
                                        case "SUCCESS":
                                            _cls.UpdateStatus(deserializedResponse, response);
                                            suc++;
                                            break;
                                        case "FAILURE":
                                            _cls.UpdateStatusFailure(deserializedResponse, DocNo, response);
                                            err++;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                catch
                                {
                                    // Reached on any exception in the try above, including one
                                    // from the updates, and reparses the reply with the
                                    // alternative shape before recording it.
                                    ClsResponseWriteForDuplicate deserializedResponse = new ClsResponseWriteForDuplicate();
                                    MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(response));
                                    DataContractJsonSerializer ser = new DataContractJsonSerializer(deserializedResponse.GetType());
                                    deserializedResponse = ser.ReadObject(ms) as ClsResponseWriteForDuplicate;
                                    ms.Close();

                                    ClsResponseWrite response1 = new ClsResponseWrite();
                                    response1.message = deserializedResponse.message;
                                    response1.status = deserializedResponse.status;
                                    response1.response = null;
                                    response1.fieldErrors = deserializedResponse.fieldErrors;
                                    response1.errorList = deserializedResponse.errorList;
                                    switch (deserializedResponse.status.ToUpper())
                                    {
                                        case "SUCCESS":
                                            _cls.UpdateStatus(response1, response);
                                            suc++;
                                            break;
                                        case "FAILURE":
                                            _cls.UpdateStatusFailure(response1, DocNo, response);
                                            err++;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }
                            else
                            {

                                // A false return from the generate call is only logged and is not
                                // counted in suc or err.
                                LogMessages.LogMessage("HomeController GenrateEBill() Status", "Data is not proper Status is false", AppLogfilepath);
                            }
                        }
                    }
                }
                else
                {

                    LogMessages.LogMessage("HomeController GenrateEBill() Status", "No New Invoice Details Found!!", AppLogfilepath);
                  
                  // Returned when the date range holds no pending rows; toetbill is 0 here.
                  return Json(new { suc = 0, err = 0, RefSuc=0,RefErr=0,toetbill=totrcd ,fillsucces = 0, fillerror = 0, tablestatus = "No New Invoice Details Found !!!" }, JsonRequestBehavior.AllowGet);
                }
            }
            catch (Exception ex)
            {
                // Exceptions end the loop early but still produce the completion summary below.
                LogMessages.LogMessage("HomeController GenrateEBill() Status", ex, AppLogfilepath);
            }
            // As in the other overload, only fillsucces, fillerror and toetbill carry counts; the
            // other numeric keys are fixed at 0.
            var return_data = new { suc = 0, err = 0, RefSuc = 0, RefErr = 0, toetbill = totrcd, fillsucces = suc, fillerror = err, tablestatus = "E-Way Bill Generation process completed !!!" };
            LogMessages.LogMessage("Generation process has been Completed", DateTime.Now.ToString(), AppLogfilepath);
            return Json(return_data, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Runs extraction for the period first, then generation over the rows now found for that
        /// period and invoice type; the extraction counts and the generation counts go back
        /// together in one summary.
        /// </summary>
        [NonAction]
        public JsonResult IsExtractedAndGeneration(DateTime FromDate, DateTime Todate, string InvoiceTypeId)
        {
            var _clsApiClient = new ApiClient();
            var _cls = new ClsDataCollection();
            string _baseUri = System.Configuration.ConfigurationSettings.AppSettings["ApiBaseURL"];
            string _token = Session["token"].ToString();
            string comGSTIN = Session["companyId"].ToString();

            string p_COMGINNEW = string.Empty;
            string distanceResponse = string.Empty;
            string response = string.Empty;
            DataTable dt = new DataTable();
            string DocNo = string.Empty;
            double distance = 0;
            bool _bSuccessFlag = false;
            int suc = 0;
            int err = 0;
            int totrcd = 0;
            string LogMessage = string.Empty;
            int FoundCount = 0;
            int InsertCount = 0;
            int ErrorCount = 0;
            int RejectCount = 0;
            bool LStatus = false;
            try
            {
                // Extraction started
                LogMessages.LogMessage("Extraction has been started", DateTime.Now.ToString(), AppLogfilepath);
                // LogMessage comes back as a comma-separated list whose fields one to four hold
                // the extraction counts; field zero is not used.
                LStatus = _cls.ExtractData(FromDate, Todate, InvoiceTypeId, out LogMessage);
                // If extraction reports failure, generation is skipped entirely and the completion
                // summary below goes out with every count at 0.
                if (LStatus)
                {
                    // Example: a message whose fields are "x,10,8,1,1" gives FoundCount 10,
                    // InsertCount 8, ErrorCount 1 and RejectCount 1; fewer than five fields, or a
                    // non-numeric one, throws into the outer catch.
                    string[] operations = Regex.Split(LogMessage, ",");
                    FoundCount = Convert.ToInt32(operations[1]);
                    InsertCount = Convert.ToInt32(operations[2]);
                    ErrorCount = Convert.ToInt32(operations[3]);
                    RejectCount = Convert.ToInt32(operations[4]);
                    LogMessages.LogMessage("Extraction process has been completed", DateTime.Now.ToString(), AppLogfilepath);
                    LogMessages.LogMessage("Generation process has been started", DateTime.Now.ToString(), AppLogfilepath);
                    // Generation reads the same period and invoice type, so it sees rows inserted
                    // by the extraction just run.
                    dt = _cls.GetGeneratedBillResponse(FromDate, Todate, InvoiceTypeId);
                    totrcd = dt.Rows.Count;
                    LogMessages.LogMessage("HomeController GenrateEBill()  no of record", Convert.ToString(dt.Rows.Count), AppLogfilepath);
                    if (dt.Rows.Count > 0)
                    {

                        foreach (DataRow dr in dt.Rows)
                        {
                            // Rows without both PIN codes are marked failed and skipped, as in the
                            // other workflows.
                            if (string.IsNullOrEmpty(dr["FROMPINCODE"].ToString()) || string.IsNullOrEmpty(dr["TOPINCODE"].ToString()))
                            {
                                err++;
                                _cls.UpdateStatusPINCodeFailure(dr["DOCNO"].ToString(), "FROMPINCODE OR TOPINCODE input as null or Empty");
                                LogMessages.LogMessage("HomeController GenrateEBill() Status", "FROMPINCODE OR TOPINCODE input as null or Empty", AppLogfilepath);
                            }

                            else
                            {
                                distance = 0;
                                _bSuccessFlag = _clsApiClient.CalculateTransDistance(_baseUri, _token, comGSTIN, dr["FROMPINCODE"].ToString(), dr["TOPINCODE"].ToString(), out distanceResponse);
                                // Unlike the generation-only methods, an empty distance reply is
                                // not treated as a row failure here; distance just stays 0 and the
                                // bill is still requested.
                                if (_bSuccessFlag && !string.IsNullOrEmpty(distanceResponse))
                                {
                                    ClsDistanceResponse deserializedResponse = new ClsDistanceResponse();
                                    MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(distanceResponse));
                                    DataContractJsonSerializer ser = new DataContractJsonSerializer(deserializedResponse.GetType());
                                    deserializedResponse = ser.ReadObject(ms) as ClsDistanceResponse;
                                    ms.Close();

                                    if (deserializedResponse.status.ToUpper() == "SUCCESS")
                                    {
                                        // Same conversion as elsewhere: for example 4499 becomes
                                        // 4.499 and rounds to 4.
                                        distance = ((Convert.ToInt32(deserializedResponse.response.distance)) / 1000.0);
                                        distance = Math.Round(distance, 0);
                                    }
                                }

                                // The ID is looked up after the distance call, and neither an
                                // empty session table nor a missing match is checked; a null ID is
                                // passed on to the generate call.
                                DataTable _dt = (DataTable)Session["dtCompIDsWithPOB"];
                                DataRow[] foundRows;
                                p_COMGINNEW = null;
                                foundRows = _dt.Select("GSTIN = '" + dr["USERGSTIN"].ToString() + "'");
                                foreach (DataRow dr1 in foundRows)
                                {
                                    p_COMGINNEW = dr1.Field<string>("FinalID");
                                    break;

                                }

                                // One generate call per row, with no retry on a distance error.
                                _bSuccessFlag = _clsApiClient.GenerateEwayBill(_baseUri, _token, comGSTIN, p_COMGINNEW, out response, dr, distance);
                                DocNo = dr["DOCNO"].ToString();
                                if (_bSuccessFlag)
                                {

                                    try
                                    {
                                        ClsResponseWrite deserializedResponse = new ClsResponseWrite();
                                        MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(response));
                                        DataContractJsonSerializer ser = new DataContractJsonSerializer(deserializedResponse.GetType());
                                        deserializedResponse = ser.ReadObject(ms) as ClsResponseWrite;
                                        ms.Close();

                                        // Only SUCCESS and FAILURE change the database and the
                                        // counters.
                                        switch (deserializedResponse.status.ToUpper())
                                        {
                                            case "SUCCESS":
                                                _cls.UpdateStatus(deserializedResponse, response);
                                                suc++;
                                                break;
                                            case "FAILURE":
                                                _cls.UpdateStatusFailure(deserializedResponse, DocNo, response);
                                                err++;
                                                break;
                                            default:
                                                break;
                                        }
                                    }
                                    catch
                                    {
                                        // Fallback parse with the alternative reply shape, reached
                                        // on any exception in the try above.
                                        ClsResponseWriteForDuplicate deserializedResponse = new ClsResponseWriteForDuplicate();
                                        MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(response));
                                        DataContractJsonSerializer ser = new DataContractJsonSerializer(deserializedResponse.GetType());
                                        deserializedResponse = ser.ReadObject(ms) as ClsResponseWriteForDuplicate;
                                        ms.Close();

                                        ClsResponseWrite response1 = new ClsResponseWrite();
                                        response1.message = deserializedResponse.message;
                                        response1.status = deserializedResponse.status;
                                        response1.response = null;
                                        response1.fieldErrors = deserializedResponse.fieldErrors;
                                        response1.errorList = deserializedResponse.errorList;
                                        switch (deserializedResponse.status.ToUpper())
                                        {
                                            case "SUCCESS":
                                                _cls.UpdateStatus(response1, response);
                                                suc++;
                                                break;
                                            case "FAILURE":
                                                _cls.UpdateStatusFailure(response1, DocNo, response);
                                                err++;
                                                break;
                                            default:
                                                break;
                                        }
                                    }
                                }
                                else
                                {

                                    // A false return from the generate call is logged only and
                                    // counted nowhere.
                                    LogMessages.LogMessage("HomeController GenrateEBill() Status", "Data is not proper Status is false", AppLogfilepath);
                                }
                            }
                        }
                    }
                    else
                    {

                        LogMessages.LogMessage("HomeController GenrateEBill() Status", "No New Invoice Details Found!!", AppLogfilepath);
                        // The extraction counts go out under the keys suc, err, RefSuc and RefErr,
                        // in the order found, inserted, error and rejected; the generation counts
                        // stay 0 because no rows were found.
                        return Json(new { suc = FoundCount, err = InsertCount, RefSuc = ErrorCount, RefErr = RejectCount, toetbill = totrcd, fillsucces = 0, fillerror = 0, tablestatus = "No New Invoice Details Found !!!" }, JsonRequestBehavior.AllowGet);
                    }
                }

            }
            catch (Exception ex)
            {
                // Logged and swallowed, so the summary below still returns whatever counts were
                // reached.
                LogMessages.LogMessage("HomeController GenrateEBill() Status", ex, AppLogfilepath);
            }
            // Carries both sets of numbers: the four extraction counts in suc, err, RefSuc and
            // RefErr, and the generation results in fillsucces and fillerror, with toetbill as the
            // number of rows loaded for generation.
            var return_data = new { suc = FoundCount, err = InsertCount, RefSuc = ErrorCount, RefErr = RejectCount, toetbill = totrcd, fillsucces = suc, fillerror = err, tablestatus = "E-Way Bill Generation process completed !!!" };
            LogMessages.LogMessage("Generation process has been completed", DateTime.Now.ToString(), AppLogfilepath);
            return Json(return_data, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Runs extraction for the period and invoice type without generating any bills, and
        /// returns the extraction counts in the shared summary shape.
        /// </summary>
        [NonAction]
        public JsonResult IsExtractionOnly(DateTime FromDate, DateTime Todate, string InvoiceTypeId)
        {
            var _cls = new ClsDataCollection();

            // success, fail, Gsucc and Gfail never change in this method, so the generation fields
            // of the summary are always 0.
            int success = 0;
            int fail = 0;
            int Gsucc = 0;
            int Gfail = 0;
            string LogMessage = string.Empty;
            int FoundCount = 0;
            int InsertCount = 0;
            int ErrorCount = 0;
            int RejectCount = 0;
            bool LStatus = false;

            try
            {
                // A false result means extraction failed as a whole and the early return below is
                // used.
                LStatus = _cls.ExtractData(FromDate, Todate, InvoiceTypeId, out LogMessage);
                if (LStatus)
                {
                    // Same parsing as in the combined workflow: fields one to four become the
                    // found, inserted, error and rejected counts, and field zero is ignored.
                    string[] operations = Regex.Split(LogMessage, ",");
                    FoundCount = Convert.ToInt32(operations[1]);
                    InsertCount = Convert.ToInt32(operations[2]);
                    ErrorCount = Convert.ToInt32(operations[3]);
                    RejectCount = Convert.ToInt32(operations[4]);

                }
                else
                {
                    LogMessages.LogMessage("HomeController IsExtractionOnly()", "Error Occured in Data Extraction!!", AppLogfilepath);
                    // All counts are still 0 at this point, so the summary carries only the "Data
                    // not extracted" status.
                    return Json(new { suc = FoundCount, err = InsertCount, RefSuc = ErrorCount, RefErr = RejectCount, toetbill = 0, fillsucces = 0, fillerror = 0, tablestatus = "Data not extracted  !!!" }, JsonRequestBehavior.AllowGet);


                }
               
            }
            catch (Exception ex)
            {
                // A parse failure lands here, and the summary below then reports any counts parsed
                // before the failing field.
                LogMessages.LogMessage("HomeController IsExtractionOnly() Status", ex, AppLogfilepath);
            }
            // The extraction counts use the same four keys as the combined workflow, so the client
            // can read both responses the same way.
            var return_data = new { suc = FoundCount, err = InsertCount, RefSuc = ErrorCount, RefErr = RejectCount, toetbill = success, fillsucces = Gsucc, fillerror = Gfail, tablestatus = "E-Way Bill Extraction process completed !!!" };
            LogMessages.LogMessage("Extraction  process has been Compeleted only", DateTime.Now.ToString(), AppLogfilepath);
            return Json(return_data, JsonRequestBehavior.AllowGet);

        }
        #endregion
        #region 
        /// <summary>
        /// Asks the API for the latest state of each bill returned by getClsEwayBillForRefresh and
        /// stores every reply through UpdateStatusRefresh, continuing past failures on single
        /// bills.
        /// </summary>
        [HttpPost]
        public JsonResult BulkRefreshGstin()
        {
            if (Session["username"] == null)
            {
                return Json(null, JsonRequestBehavior.AllowGet);
            }
            else
            {
                var _cls = new ClsDataCollection();
                string _baseUri = System.Configuration.ConfigurationSettings.AppSettings["ApiBaseURL"];
                string _Itemid = System.Configuration.ConfigurationSettings.AppSettings["TabId"];
                // These session reads happen before the try block, so the values must already be
                // present.
                string _token = Session["token"].ToString();
                string comGSTIN = Session["companyId"].ToString();
                bool _bFlag;
                string _strresponse = string.Empty;
                string response = string.Empty, response1 = string.Empty;

                ApiClient _objApiClient = new ApiClient();

                try
                {
                    // Both branches run the same steps; the DatabaseType setting does not change
                    // the behaviour of this method.
                    if (System.Configuration.ConfigurationManager.AppSettings["DatabaseType"] == "Oracle")
                    {
                        // Each record supplies its own bill number and user GSTIN, while the token
                        // and company ID come from session and are shared by every call.
                        List<ClsEwayBill> clslst = new ClsEwayBill().getClsEwayBillForRefresh();
                        foreach (ClsEwayBill _objClsRecord in clslst)
                        {
                            ClsResponseWrite refreshResponse = new ClsResponseWrite();
                            // The call result only changes what is logged; the reply is parsed and
                            // stored in either case.
                            if (_objApiClient.GetEwayBillUpdateByEwayBillNo(_baseUri, _token, comGSTIN, _objClsRecord.EWayBillNo, _objClsRecord.userGstin, out _strresponse))
                            {
                                LogMessages.LogMessage("HomeController BulkRefreshGstin() Status", "true", AppLogfilepath);
                                LogMessages.LogMessage("HomeController BulkRefreshGstin() Response", _strresponse, AppLogfilepath);
                            }
                            else
                            {
                                LogMessages.LogMessage("HomeController BulkRefreshGstin() Status", "false", AppLogfilepath);
                                LogMessages.LogMessage("HomeController BulkRefreshGstin() Response", _strresponse, AppLogfilepath);
                            }



                            // A per-record try, so a bad reply or a failed update on one bill is
                            // logged and the loop moves on to the next.
                            try
                            {
                                MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(_strresponse));
                                DataContractJsonSerializer ser = new DataContractJsonSerializer(refreshResponse.GetType());
                                refreshResponse = ser.ReadObject(ms) as ClsResponseWrite;
                                // The parsed object and the raw reply are both stored; an empty or
                                // unparseable reply throws before this call, so nothing is written
                                // for that bill.
                                _cls.UpdateStatusRefresh(refreshResponse, _strresponse);
                                ms.Close();
                            }
                            catch (Exception ex)
                            {
                                LogMessages.LogMessage("HomeController BulkRefreshGstin() Response", ex, AppLogfilepath);
                            }
                        }
                    }
                    else
                    {
                        // Same record list and per-record steps as the Oracle branch above.
                        List<ClsEwayBill> clslst = new ClsEwayBill().getClsEwayBillForRefresh();
                        foreach (ClsEwayBill _objClsRecord in clslst)
                        {
                            ClsResponseWrite refreshResponse = new ClsResponseWrite();
                            if (_objApiClient.GetEwayBillUpdateByEwayBillNo(_baseUri, _token, comGSTIN, _objClsRecord.EWayBillNo, _objClsRecord.userGstin, out _strresponse))
                            {
                                LogMessages.LogMessage("HomeController BulkRefreshGstin() Status", "true", AppLogfilepath);
                                LogMessages.LogMessage("HomeController BulkRefreshGstin() Response", _strresponse, AppLogfilepath);
                            }
                            else
                            {
                                LogMessages.LogMessage("HomeController BulkRefreshGstin() Status", "false", AppLogfilepath);
                                LogMessages.LogMessage("HomeController BulkRefreshGstin() Response", _strresponse, AppLogfilepath);
                            }



                            // Per-record error handling, as in the Oracle branch, keeps one
                            // failure from stopping the refresh.
                            try
                            {
                                MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(_strresponse));
                                DataContractJsonSerializer ser = new DataContractJsonSerializer(refreshResponse.GetType());
                                refreshResponse = ser.ReadObject(ms) as ClsResponseWrite;
                                _cls.UpdateStatusRefresh(refreshResponse, _strresponse);
                                ms.Close();
                            }
                            catch (Exception ex)
                            {
                                LogMessages.LogMessage("HomeController BulkRefreshGstin() Response", ex, AppLogfilepath);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Only a failure outside the per-record handling, such as loading the record
                    // list, reaches this catch.
                    LogMessages.LogMessage("HomeController BulkRefreshGstin() Status", ex, AppLogfilepath);
                }
                // The same message is returned whether or not any bill was refreshed; without
                // AllowGet this JSON is only served to POST requests, which this action requires.
                return Json("E-Way Bill Refresh process completed !!!");
            }
        }

        #endregion
        /// <summary>
        /// Returns the stored details of one document as JSON, or a JSON null when no user is
        /// logged in.
        /// </summary>
        public JsonResult ViewDocNumberDetails(string DocNumber)
        {
            if (Session["username"] == null)
            {
                return Json(null, JsonRequestBehavior.AllowGet);
            }
            var _cls = new ClsDataCollection();
            DataSet _ds = new DataSet();

            try
            {
                // On an exception the empty DataSet created above is serialized instead, so the
                // caller gets an empty result rather than an error.
                _ds = _cls.GetEwayBillDetails(DocNumber);
            }
            catch (Exception ex)
            {
                LogMessages.LogMessage("HomeController ViewDocNumberDetails() Status", ex, AppLogfilepath);
            }

            // As in GetData, the data is serialized to a JSON string and then encoded again by
            // Json(), so the client must parse the returned string a second time.
            string _Data = Newtonsoft.Json.JsonConvert.SerializeObject(_ds, Newtonsoft.Json.Formatting.Indented);
            return Json(_Data, JsonRequestBehavior.AllowGet);
        }

    }
}
