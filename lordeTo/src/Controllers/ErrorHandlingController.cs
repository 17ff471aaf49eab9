/*
 * Serves logged-in users the documents whose e-way bill submission failed, and turns the stored
 * response text for those documents into readable error rows. The Index actions list failed
 * documents, either all of them or those in a date range, by mapping DataTable rows from
 * ClsDataCollection into ClsEwayBill objects for the view. DownloadFile, ViewFile and
 * DownloadErrorFile each take the first stored response_msg for a document and parse it as a
 * ClsResponseWrite JSON object, then flatten its field errors, errors, e-way bill error list and
 * message into rows. DownloadFile streams one tab-separated file back directly. DownloadErrorFile
 * writes a file under the ErrorFileLocation setting and returns only its name, which the client
 * then passes to Download. Every action first checks Session["username"], and all logging goes to
 * the path held in AppLogfilepath.
 */
using EwayBillApiClient;
using lordeTo.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Web;
using System.Web.Mvc;

namespace lordeTo.Controllers
{
    public class ErrorHandlingController : Controller
    {
        /// <summary>
        /// Resolved from the LogDir setting each time a controller instance is created, and passed
        /// as the target to every log call in this class.
        /// </summary>
        string AppLogfilepath = iDealLogger.Logger.GetFilePath(ConfigurationSettings.AppSettings["LogDir"]);

        /// <summary>
        /// Loads every failed document without a date filter and hands the view a list with one
        /// ClsEwayBill per row.
        /// </summary>
        [HttpGet]
        public ActionResult Index()
        {
            // A missing username means the user is not logged in, so the request goes to the login
            // page before any session value is read with ToString.
            if (Session["username"] == null)
            {
                return RedirectToAction("Index", "Login");
            }
            
            else
            {
                ViewBag.UserName = Session["username"].ToString();
                // The session must also hold EmailId once username is set, because ToString on a
                // missing entry throws before the try block is reached.
                string login_email_id = Session["EmailId"].ToString();
                ClsDataCollection dataCollection = new ClsDataCollection();
                DataTable dt = new DataTable();
                
                try
                {

                    // Only the database call and the count log are guarded, so a failure returns
                    // the view with no model and the view must cope with a null list.
                    dt = dataCollection.FillErrorDetails();
                    iDealLogger.LogMessages.LogMessage("ErrorHandlingController Index() Start Download", Convert.ToString(dt.Rows.Count), AppLogfilepath);
                }
                catch (Exception ex)
                {
                    ViewBag.msg = "Unable to connect with DataBase!!!";
                    return View();
                }
                
                List<ClsEwayBill> error = new List<ClsEwayBill>();
                if (dt.Rows.Count > 0)
                {
                    // Each row must carry DOCNO, FROMGSTIN, TOGSTIN and TOTALVALUE columns; the
                    // values are copied as strings, so DBNull becomes an empty string.
                    foreach (DataRow dr in dt.Rows)
                    {
                        ClsEwayBill read = new ClsEwayBill();
                        read.docNo = dr["DOCNO"].ToString();
                        read.fromGstin = dr["FROMGSTIN"].ToString();
                        read.toGstin = dr["TOGSTIN"].ToString();
                        read.totalValue = dr["TOTALVALUE"].ToString();

                        error.Add(read);
                    }


                }
                // Logged after mapping so that the entry marks that the list was built, not just
                // that the query ran.
                iDealLogger.LogMessages.LogMessage("ErrorHandlingController Index() Start Download", "Record Proccessed", AppLogfilepath);
                
                return View(error);
                
            }
            
        }
        /// <summary>
        /// Date-filtered version of the listing; the dates come from model binding, and a failure
        /// still renders the view with an empty list plus the ViewBag message.
        /// </summary>
        [HttpPost]
        public ActionResult Index(DateTime FromDate, DateTime ToDate)
        {
            if (Session["username"] == null)
            {
                return RedirectToAction("Index", "Login");
            }
            
            else
            {
                List<ClsEwayBill> listError = new List<ClsEwayBill>();
                ViewBag.UserName = Session["username"].ToString();
                ClsDataCollection dataCollection = new ClsDataCollection();

                try
                {
                    // Exceptions from ViewError and from a missing EmailId propagate out of
                    // ViewErorswithDate and are caught here, leaving listError as the empty list
                    // created above.
                    listError = ViewErorswithDate(FromDate, ToDate);
                }
                catch (Exception ex)
                {
                    iDealLogger.LogMessages.LogMessage("ErrorHandlingController Index() ", ex, AppLogfilepath);
                    ViewBag.msg = "Unable to connect with DataBase!!!";
                }

                
                return View(listError);
            }
        }

        /// <summary>
        /// Marked NonAction so MVC routing can never call it as an action; it is only a helper for
        /// the POST Index.
        /// </summary>
        [NonAction]
        public List<ClsEwayBill> ViewErorswithDate(DateTime FromDate, DateTime ToDate)
        {
            ClsDataCollection dataCollection = new ClsDataCollection();
            DataTable dt = new DataTable();
            string login_email_id = Session["EmailId"].ToString();
            // Kept outside the try block so that database failures reach the caller, which sets
            // the user-facing message.
            dt = dataCollection.ViewError(FromDate, ToDate);
            List<ClsEwayBill> error = new List<ClsEwayBill>();
            // Only the row mapping is guarded, so a missing column is logged and the rows mapped
            // before the failure are still returned.
            try
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        ClsEwayBill read = new ClsEwayBill();
                        read.docNo = dr["DOCNO"].ToString();
                        read.fromGstin = dr["FROMGSTIN"].ToString();
                        read.toGstin = dr["TOGSTIN"].ToString();
                        read.totalValue = dr["TOTALVALUE"].ToString();

                        error.Add(read);
                    }
                }
            }
            catch (Exception ex)
            {
                iDealLogger.LogMessages.LogMessage("ErrorHandlingController ViewErorswithDate() ", ex, AppLogfilepath);
            }
           
            // Logs the raw row count, which can be higher than the list size when mapping stopped
            // early.
            iDealLogger.LogMessages.LogMessage("ErrorHandlingController ViewErorswithDate() ", Convert.ToString(dt.Rows.Count), AppLogfilepath);
            return error;
        }

        /// <summary>
        /// Builds one tab-separated error file for a single document and returns it as a download
        /// named after the document number.
        /// </summary>
        public ActionResult DownloadFile(string DocNumber)
        {
            if (Session["username"] == null)
            {
                return RedirectToAction("Index", "Login");
            }
            // The Guid in "N" format is 32 hex digits without hyphens, giving each request its own
            // file. The setting is joined by plain concatenation, so it must end with a path
            // separator.
            string fileName = ConfigurationSettings.AppSettings["ErrorFileLocation"] + "ErrorFile_" + Guid.NewGuid().ToString("N") + ".xls";
            string sresponsemsg = string.Empty;
            ClsDataCollection dataCollection = new ClsDataCollection();
            DataTable dt = new DataTable();
            if (System.Configuration.ConfigurationManager.AppSettings["DatabaseType"] == "Oracle")
            {
                dt = dataCollection.FillErrorDocDetails(DocNumber);
            }
            else
            {
                dt = dataCollection.FillErrorDocDetails(DocNumber);
            }

            if (dt.Rows.Count > 0)
            {
                // Picks the rows whose DOCNO matches exactly, and the loop below keeps only the
                // first response_msg. If no row matches, sresponsemsg stays empty and the parse
                // below falls into the catch.
                var data = from type in dt.AsEnumerable()
                           where type.Field<string>("DOCNO") == DocNumber
                           select new
                           {
                               response_msg = type.Field<string>("response_msg")
                           };

                foreach (var oneitem in data)
                {
                     sresponsemsg = oneitem.response_msg.ToString();
                    break;
                }

                // Columns added by name alone are string columns. ErrorId, defaultMessage,
                // objectName, field and rejectedValue mirror the fields of the parsed error
                // objects.
                DataTable newtable = new DataTable();
                newtable.Columns.Add("ErrorId");
                newtable.Columns.Add("defaultMessage");
                newtable.Columns.Add("objectName");
                newtable.Columns.Add("field");
                newtable.Columns.Add("rejectedValue");

                try
                {
                    // This exact text is stored as plain text rather than JSON, so it is turned
                    // into a row directly, with the document number placed in the objectName
                    // column, instead of being parsed.
                    if(sresponsemsg== "FROMPINCODE OR TOPINCODE input as null or Empty")
                    {
                        newtable.Rows.Add(1, "FROMPINCODE OR TOPINCODE input as null or Empty", DocNumber, "FROMPIN Or TOPIN", "");
                    }
                    else
                    {
                        ClsResponseWrite resresult = new ClsResponseWrite();
                        // The response text is read as UTF-8 bytes and deserialized with the
                        // data-contract JSON serializer into ClsResponseWrite. A non-JSON or
                        // mismatched text throws and is handled by the catch below.
                        MemoryStream streamserialize = new MemoryStream(Encoding.UTF8.GetBytes(sresponsemsg));
                        DataContractJsonSerializer dcserialize = new DataContractJsonSerializer(resresult.GetType());
                        resresult = dcserialize.ReadObject(streamserialize) as ClsResponseWrite;
                        if (resresult.fieldErrors != null)
                        {
                            // Each section numbers its rows from 1 again, so ErrorId values
                            // repeat. For example, two field errors followed by one error give ids
                            // 1, 2, 1.
                            for (int i = 0; i < resresult.fieldErrors.Count(); i++)
                            {
                                string defaultMessage = resresult.fieldErrors[i].defaultMessage == null ? "" : resresult.fieldErrors[i].defaultMessage.ToString();
                                string objectName = resresult.fieldErrors[i].objectName == null ? "" : resresult.fieldErrors[i].objectName.ToString();
                                string field = resresult.fieldErrors[i].field == null ? "" : resresult.fieldErrors[i].field.ToString();
                                string rejectedValue = resresult.fieldErrors[i].rejectedValue == null ? "" : resresult.fieldErrors[i].rejectedValue.ToString();
                                newtable.Rows.Add(i + 1, defaultMessage, objectName, field, rejectedValue);
                                // The object has already been read from the stream, so closing it
                                // here, even more than once, does not affect the values being
                                // copied.
                                streamserialize.Close();
                            }
                        }
                        if (resresult.errors != null)
                        {
                            for (int i = 0; i < resresult.errors.Count; i++)
                            {
                                string defaultMessage = resresult.errors[i].defaultMessage == null ? "" : resresult.errors[i].defaultMessage.ToString();
                                string objectName = resresult.errors[i].objectName == null ? "" : resresult.errors[i].objectName.ToString();
                                string field = resresult.errors[i].field == null ? "" : resresult.errors[i].field.ToString();
                                string rejectedValue = resresult.errors[i].rejectedValue == null ? "" : resresult.errors[i].rejectedValue.ToString();
                                newtable.Rows.Add(i + 1, defaultMessage, objectName, field, rejectedValue);
                                streamserialize.Close();
                            }
                        }
                        // E-way bill errors have only a code and a description, so the description
                        // goes in defaultMessage, the code in objectName, and the last two columns
                        // stay empty.
                        if (resresult.response != null)
                        {
                            for (int i = 0; i < resresult.response.ewbErrorList.Count(); i++)
                            {
                                string ewbErrorCode = resresult.response.ewbErrorList[i].ewbErrorCode == null ? "" : resresult.response.ewbErrorList[i].ewbErrorCode.ToString();
                                string ewbErrorDesc = resresult.response.ewbErrorList[i].ewbErrorDesc == null ? "" : resresult.response.ewbErrorList[i].ewbErrorDesc.ToString();
                                newtable.Rows.Add(i + 1, ewbErrorDesc, ewbErrorCode, "", "");
                                streamserialize.Close();
                            }
                        }
                        // A top-level message adds one more row with ErrorId 1, after any rows
                        // from the lists above.
                        if (resresult.message != null)
                        {
                            string message = resresult.message;
                            newtable.Rows.Add(1, message, " ", "", "");
                            streamserialize.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // On any parse or mapping failure, the raw response text becomes the message
                    // and the exception object is placed in the objectName column, so the user
                    // still sees why the submission failed.
                    newtable.Rows.Add(1, sresponsemsg, ex, "", "");
                }


                // Writes plain tab-separated text under an .xls name. The header is the
                // upper-cased column names, and every value, including the last in a row, is
                // followed by a tab.
                StreamWriter wr = new StreamWriter(fileName);
                try
                {
                    for (int i = 0; i < newtable.Columns.Count; i++)
                    {
                        wr.Write(newtable.Columns[i].ToString().ToUpper() + "\t");
                    }
                    wr.WriteLine();
                    for (int i = 0; i < (newtable.Rows.Count); i++)
                    {
                        for (int j = 0; j < newtable.Columns.Count; j++)
                        {
                            // Empty cells hold DBNull rather than null, and Convert.ToString turns
                            // DBNull into an empty string, so both paths leave a blank cell.
                            if (newtable.Rows[i][j] != null)
                            {
                                wr.Write(Convert.ToString(newtable.Rows[i][j]) + "\t");
                            }
                            else
                            {
                                wr.Write("\t");
                            }

                        }
                        wr.WriteLine();
                    }
                    wr.Close();
                }
                catch (Exception ex)
                {
                    iDealLogger.LogMessages.LogMessage("ErrorHandlingController DownloadFile() ", "Data Write Issue", AppLogfilepath);
                }

            }
            else
            {
                iDealLogger.LogMessages.LogMessage("ErrorHandlingController DownloadFile() ", Convert.ToString(dt.Rows.Count), AppLogfilepath);
            }
            // Returns the file from disk with the generic binary content type; the user sees the
            // document number followed by _ErrorFile.xls.
            var result = File(fileName, "application/octet-stream", DocNumber + "_ErrorFile.xls");
            
            return result;
        }

        /// <summary>
        /// Returns the stored e-way bill details for one document; a caller without a session gets
        /// a JSON null.
        /// </summary>
        public JsonResult ViewDetails(string DocNumber)
        {
            if (Session["username"] == null)
            {
                return Json(null, JsonRequestBehavior.AllowGet);
            }
            ClsDataCollection dataCollection = new ClsDataCollection();
            DataSet ds = new DataSet();
            try
            {
                // If the lookup fails, the error is logged and the empty DataSet created above is
                // serialized instead.
                ds = dataCollection.GetEwayBillDetails(DocNumber);
            }
            catch (Exception ex)
            {
                iDealLogger.LogMessages.LogMessage("ErrorHandlingController ViewDetails() ", ex, AppLogfilepath);
            }
            
            // Json.NET turns the DataSet into an indented JSON text, which Json then encodes again
            // as one string, so the client must parse the returned value a second time to get the
            // tables.
            string data2 = JsonConvert.SerializeObject(ds, Formatting.Indented);

            return Json(data2, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Builds the same error rows as DownloadFile for one document but returns them as JSON
        /// instead of a file.
        /// </summary>
        public JsonResult ViewFile(string DocNumber)
        {
            if (Session["username"] == null)
            {
                return Json(null, JsonRequestBehavior.AllowGet);
            }
            string fileName = ConfigurationSettings.AppSettings["ErrorFileLocation"] + "ErrorFile.xls";
            string sresponsemsg = string.Empty;
            ClsDataCollection dataCollection = new ClsDataCollection();
            DataTable dt = new DataTable();
            DataTable Excelerror = new DataTable();
            if (System.Configuration.ConfigurationManager.AppSettings["DatabaseType"] == "Oracle")
            {
                Excelerror = dataCollection.FillErrorDocDetails(DocNumber);
            }
            else
            {
                Excelerror = dataCollection.FillErrorDocDetails(DocNumber);
            }

            // When no rows come back, dt gets no columns and no rows, so the response is an outer
            // list holding one empty list.
            if (Excelerror.Rows.Count > 0)
            {
                var data = from type in Excelerror.AsEnumerable()
                           where type.Field<string>("DOCNO") == DocNumber
                           select new
                           {
                               response_msg = type.Field<string>("response_msg")
                           };

                foreach (var oneitem in data)
                {
                    sresponsemsg = oneitem.response_msg.ToString();
                    break;
                }


                dt.Columns.Add("ErrorId");
                dt.Columns.Add("defaultMessage");
                dt.Columns.Add("objectName");
                dt.Columns.Add("field");
                dt.Columns.Add("rejectedValue");
                // Declared outside the try block so the catch can read status and message. If
                // ReadObject itself threw, this is still the freshly constructed object.
                ClsResponseWrite resresult = new ClsResponseWrite();
                try
                {
                    if (sresponsemsg == "FROMPINCODE OR TOPINCODE input as null or Empty")
                    {
                        dt.Rows.Add(1, "FROMPINCODE OR TOPINCODE input as null or Empty", DocNumber, "FROMPIN Or TOPIN", "");
                    }
                    else
                    {
                        MemoryStream streamserialize = new MemoryStream(Encoding.UTF8.GetBytes(sresponsemsg));
                        DataContractJsonSerializer dcserialize = new DataContractJsonSerializer(resresult.GetType());
                        resresult = dcserialize.ReadObject(streamserialize) as ClsResponseWrite;
                        if (resresult.fieldErrors != null)
                        {
                            for (int i = 0; i < resresult.fieldErrors.Count(); i++)
                            {
                                // The null-conditional reads turn a null list entry, as well as a
                                // null property, into an empty string instead of throwing.
                                string defaultMessage = resresult.fieldErrors[i]?.defaultMessage == null ? "" : resresult.fieldErrors[i]?.defaultMessage.ToString();
                                string objectName = resresult.fieldErrors[i]?.objectName == null ? "" : resresult.fieldErrors[i]?.objectName.ToString();
                                string field = resresult.fieldErrors[i]?.field == null ? "" : resresult.fieldErrors[i]?.field.ToString();
                                string rejectedValue = resresult.fieldErrors[i]?.rejectedValue == null ? "" : resresult.fieldErrors[i]?.rejectedValue.ToString();
                                dt.Rows.Add(i + 1, defaultMessage, objectName, field, rejectedValue);
                                streamserialize.Close();
                            }
                        }
                        if (resresult.errors != null)
                        {
                            for (int i = 0; i < resresult.errors.Count; i++)
                            {
                                string defaultMessage = resresult.errors[i]?.defaultMessage == null ? "" : resresult.errors[i]?.defaultMessage.ToString();
                                string objectName = resresult.errors[i]?.objectName == null ? "" : resresult.errors[i]?.objectName.ToString();
                                string field = resresult.errors[i]?.field == null ? "" : resresult.errors[i]?.field.ToString();
                                string rejectedValue = resresult.errors[i]?.rejectedValue == null ? "" : resresult.errors[i]?.rejectedValue.ToString();
                                dt.Rows.Add(i + 1, defaultMessage, objectName, field, rejectedValue);
                                streamserialize.Close();
                            }
                        }
                        if (resresult.response != null)
                        {
                            for (int i = 0; i < resresult.response.ewbErrorList.Count(); i++)
                            {
                                string ewbErrorCode = resresult.response.ewbErrorList[i]?.ewbErrorCode == null ? "" : resresult.response.ewbErrorList[i]?.ewbErrorCode.ToString();
                                string ewbErrorDesc = resresult.response.ewbErrorList[i]?.ewbErrorDesc == null ? "" : resresult.response.ewbErrorList[i]?.ewbErrorDesc.ToString();
                                dt.Rows.Add(i + 1, ewbErrorDesc, ewbErrorCode, "", "");
                                streamserialize.Close();
                            }
                        }
                        if (resresult.message != null)
                        {
                            string message = resresult.message;
                            dt.Rows.Add(1, message, " ", "", "");
                            streamserialize.Close();
                        }
                    }

                }
                catch (Exception ex)
                {
                    // When deserialization succeeded and the status is FAILURE, the parsed message
                    // is shown with the raw text in objectName. Otherwise the raw text and the
                    // exception are shown, as in DownloadFile.
                    if(resresult.status=="FAILURE")
                    {
                        string message = resresult.message;
                        dt.Rows.Add(1, message, sresponsemsg, "", "");
                    }
                    else
                    {
                        dt.Rows.Add(1, sresponsemsg, ex, "", "");
                    }                  
                }

            }
                // Rows are copied into ClsErrorhanding objects with the same five names, so the
                // client reads the same fields the file columns hold.
                var listEwbError = new List<ClsErrorhanding>();

            foreach (DataRow dr in dt.Rows)
                {
                    ClsErrorhanding errorDetail = new ClsErrorhanding();
                    errorDetail.ErrorId = dr["ErrorId"].ToString();
                    errorDetail.defaultMessage = dr["defaultMessage"].ToString();
                    errorDetail.objectName = dr["objectName"].ToString();
                    errorDetail.field = dr["field"].ToString();
                    errorDetail.rejectedValue = dr["rejectedValue"].ToString();

                    listEwbError.Add(errorDetail);
                }
            // The error list is wrapped in an outer list, so the JSON has the shape [[{...}, ...]]
            // and the client must index into the first element.
            var list_errordata = new List<object>();
            list_errordata.Add(listEwbError);
            return Json(list_errordata, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Writes one combined error file for several documents into the error folder and returns
        /// its name as JSON; the file itself is fetched later through Download.
        /// </summary>
        public ActionResult DownloadErrorFile(string DocNumbers)
        {
            if (Session["username"] == null)
            {
                // Returns JSON null rather than a redirect because this action answers a script
                // call that expects JSON.
                return Json(null, JsonRequestBehavior.AllowGet);
            }
            // The local timestamp goes down to milliseconds, which keeps file names distinct and
            // in time order within the folder that Download serves.
            string ErrorFileLocation = ConfigurationSettings.AppSettings["ErrorFileLocation"] + "ErrorFile_" +
                                        DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".xls";
            iDealLogger.LogMessages.LogMessage("ErrorHandlingController DownloadErrorFile() Start Download", ErrorFileLocation + DocNumbers, AppLogfilepath);
            string sresponsemsg = string.Empty;
            ClsDataCollection dataCollection = new ClsDataCollection();

            // Same columns as the single-document table, plus DocNumber in second place so that
            // rows from different documents can be told apart.
            DataTable dt = new DataTable();
            dt.Columns.Add("ErrorId");
            dt.Columns.Add("DocNumber");
            dt.Columns.Add("defaultMessage");
            dt.Columns.Add("objectName");
            dt.Columns.Add("field");
            dt.Columns.Add("rejectedValue");

            DataTable Excelerror = new DataTable();
            if (System.Configuration.ConfigurationManager.AppSettings["DatabaseType"] == "Oracle")
            {
                // DocNumbers is passed through unchanged; its format is whatever
                // FillErrorDetailsForDocs accepts.
                Excelerror = dataCollection.FillErrorDetailsForDocs(DocNumbers);
            }
            else
            {
                Excelerror = dataCollection.FillErrorDetailsForDocs(DocNumbers);
            }

             

            // The same setting that prefixes ErrorFileLocation; both must name the folder that
            // Download resolves files against.
            string path = ConfigurationSettings.AppSettings["ErrorFileLocation"].ToString();

            DirectoryInfo folder = new DirectoryInfo(path);
            iDealLogger.LogMessages.LogMessage("ErrorHandlingController DownloadErrorFile() Deleted file", path, AppLogfilepath);
            // Only earlier days' files go, so a file another user still has to fetch stays.
            foreach (FileInfo file in folder.GetFiles())
            {
                // DateTime.Today is local midnight, so a file written at 23:59 the day before is
                // deleted, while one written at 00:01 today is kept.
                if (file.LastWriteTime < DateTime.Today)
                    file.Delete();
            }


            if (Excelerror.Rows.Count > 0)
            {
                foreach (DataRow Items in Excelerror.Rows)
                {
                   
                    // DataRow lookup by column name falls back to a case-insensitive match, so
                    // "DocNo" finds the DOCNO column.
                    var DocNumber = Items["DocNo"].ToString();
                    // Each row looks up the first row with its own DOCNO, so every row of one
                    // document parses that same first response_msg and adds its rows again.
                    var data = from type in Excelerror.AsEnumerable()
                               where type.Field<string>("DOCNO") == DocNumber
                               select new
                               {
                                   response_msg = type.Field<string>("response_msg")
                               };

                    foreach (var oneitem in data)
                    {
                        sresponsemsg = oneitem.response_msg.ToString();
                        break;
                    }
                    try
                    {
                        if (sresponsemsg == "FROMPINCODE OR TOPINCODE input as null or Empty")
                        {
                            dt.Rows.Add(1, DocNumber, "FROMPINCODE OR TOPINCODE input as null or Empty", "FROMPIN Or TOPIN", "");
                        }
                        else
                        {
                            ClsResponseWrite resresult = new ClsResponseWrite();
                            MemoryStream streamserialize = new MemoryStream(Encoding.UTF8.GetBytes(sresponsemsg));
                            DataContractJsonSerializer dcserialize = new DataContractJsonSerializer(resresult.GetType());
                            resresult = dcserialize.ReadObject(streamserialize) as ClsResponseWrite;
                            if (resresult.fieldErrors != null)
                            {
                                for (int i = 0; i < resresult.fieldErrors.Count(); i++)
                                {
                                    string defaultMessage = resresult.fieldErrors[i].defaultMessage == null ? "" : resresult.fieldErrors[i].defaultMessage.ToString();
                                    string objectName = resresult.fieldErrors[i].objectName == null ? "" : resresult.fieldErrors[i].objectName.ToString();
                                    string field = resresult.fieldErrors[i].field == null ? "" : resresult.fieldErrors[i].field.ToString();
                                    string rejectedValue = resresult.fieldErrors[i].rejectedValue == null ? "" : resresult.fieldErrors[i].rejectedValue.ToString();
                                    // Same flattening as DownloadFile, with the document number
                                    // inserted as the second value to match the six-column layout.
                                    dt.Rows.Add(i + 1, DocNumber, defaultMessage, objectName, field, rejectedValue);
                                    streamserialize.Close();
                                }
                            }
                            if (resresult.errors != null)
                            {
                                for (int i = 0; i < resresult.errors.Count; i++)
                                {
                                    string defaultMessage = resresult.errors[i].defaultMessage == null ? "" : resresult.errors[i].defaultMessage.ToString();
                                    string objectName = resresult.errors[i].objectName == null ? "" : resresult.errors[i].objectName.ToString();
                                    string field = resresult.errors[i].field == null ? "" : resresult.errors[i].field.ToString();
                                    string rejectedValue = resresult.errors[i].rejectedValue == null ? "" : resresult.errors[i].rejectedValue.ToString();
                                    dt.Rows.Add(i + 1, DocNumber, defaultMessage, objectName, field, rejectedValue);
                                    streamserialize.Close();
                                }
                            }
                            if (resresult.response != null)
                            {
                                for (int i = 0; i < resresult.response.ewbErrorList.Count(); i++)
                                {
                                    string ewbErrorCode = resresult.response.ewbErrorList[i].ewbErrorCode == null ? "" : resresult.response.ewbErrorList[i].ewbErrorCode.ToString();
                                    string ewbErrorDesc = resresult.response.ewbErrorList[i].ewbErrorDesc == null ? "" : resresult.response.ewbErrorList[i].ewbErrorDesc.ToString();
                                    dt.Rows.Add(i + 1, DocNumber, ewbErrorDesc, ewbErrorCode, "", "");
                                    streamserialize.Close();
                                }
                            }

                            if (resresult.message != null)
                            {
                                string message = resresult.message;
                                dt.Rows.Add(1, DocNumber, message, " ", "", "");
                                streamserialize.Close();
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        // Five values fill the first five of six columns, so rejectedValue is left
                        // empty. Unlike DownloadFile, the exception is not written to the row.
                        dt.Rows.Add(1, DocNumber, sresponsemsg, "", "");
                    }

                    
                }
                // Writes every document's rows into one tab-separated file, in the same format as
                // DownloadFile, under the timestamped name.
                StreamWriter wr = new StreamWriter(ErrorFileLocation);
                try
                {
                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        wr.Write(dt.Columns[i].ToString().ToUpper() + "\t");
                    }
                    wr.WriteLine();
                    for (int i = 0; i < (dt.Rows.Count); i++)
                    {
                        for (int j = 0; j < dt.Columns.Count; j++)
                        {
                            if (dt.Rows[i][j] != null)
                            {
                                wr.Write(Convert.ToString(dt.Rows[i][j]) + "\t");
                            }
                            else
                            {
                                wr.Write("\t");
                            }

                        }
                        wr.WriteLine();
                    }
                    wr.Close();
                }
                catch (Exception ex)
                {
                    iDealLogger.LogMessages.LogMessage("ErrorHandlingController DownloadErrorFile() Start Download", ex, AppLogfilepath);
                }

            }

            iDealLogger.LogMessages.LogMessage("ErrorHandlingController DownloadErrorFile() End Download", "Successfully download from download", AppLogfilepath);
            // Only the bare file name is returned, never the folder, so the client must send it
            // back to Download to get the contents.
            var result = Json(new { fileName = Path.GetFileName(ErrorFileLocation), errorMessage = "Successfully downloaded" }, JsonRequestBehavior.AllowGet);
           
            return result;

        }

        /// <summary>
        /// Serves a file from the error folder by name. Requests whose resolved path leaves that
        /// folder get a 404 instead of the file.
        /// </summary>
        [HttpGet]
        public ActionResult Download(string file)
        {
            if (Session["username"] == null)
            {
                return RedirectToAction("Index", "Login");
            }
           
            string errorFolder = ConfigurationSettings.AppSettings["ErrorFileLocation"];
            // Path.Combine returns file unchanged when it is rooted, and it keeps ".." segments,
            // so the result is checked below rather than trusted as lying in the folder.
            var path = Path.Combine(errorFolder, file);

            // The containment test runs on the fully resolved path. For example, errorFolder
            // "D:\Err" with file "..\web.config" resolves to "D:\web.config", which fails the
            // test.
            if (!IsInsideFolder(errorFolder, path))
            {
                return HttpNotFound();
            }

            iDealLogger.LogMessages.LogMessage("ErrorHandlingController Download() End Download", file, AppLogfilepath);

            // Sent with the Excel content type and the requested name as the download name, which
            // matches the tab-separated .xls files written above.
            return File(path, "application/vnd.ms-excel", file);


        }

        /// <summary>
        /// Resolves both paths to absolute form, collapsing "." and "..", and reports whether the
        /// path lies under the base folder. An empty or null base folder means the current
        /// directory.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
            // Adding a trailing separator stops a sibling folder from passing the prefix test:
            // "C:\Err" would otherwise match "C:\Errors\x.xls", while "C:\Err\" does not.
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            string full = Path.GetFullPath(path);
            // Compared without regard to case, matching Windows paths where "D:\ERR" and "D:\err"
            // name the same folder.
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

    }
}
