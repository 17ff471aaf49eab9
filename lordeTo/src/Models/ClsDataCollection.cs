/*
 * Stores the fields of an external API's e-way bill response and reads back bill, vehicle,
 * product, error and lookup rows, all through stored procedures. The DatabaseType app setting
 * decides whether DB2, SQL Server or Oracle parameter objects are built, though some methods use
 * Oracle parameters without checking the setting. Write methods open a connection through
 * ClsSqlQueries, fill a fixed-size parameter array slot by slot and run one procedure.
 * UpdateStatus and UpdateStatusRefresh then pass the same open connection to a per-vehicle helper
 * before closing it. Read methods return a DataTable and add an output name on the Oracle path.
 * Most failures are logged to AppLogfilepath rather than rethrown, so callers usually get an empty
 * table, zero or false.
 */
using System;
using System.Data;
using CommonClass;
using iDealLogger;
using IBM.Data.DB2;
using Oracle.DataAccess.Client;
using System.Configuration;
using System.Web;
using System.Data.SqlClient;
using System.Globalization;

namespace lordeTo.Models
{
    /// <summary>
    /// Holds no state apart from the log path. The methods that branch on the provider read
    /// DatabaseType on every call and build their own ClsSqlQueries, so one instance can serve any
    /// sequence of calls. The setting must equal "DB2", "SQLServer" or "Oracle" exactly, including
    /// case. With any other value, every provider-specific slot stays null, and the procedure call
    /// after the branches still runs with that array.
    /// </summary>
    public class ClsDataCollection
    {
        /// <summary>
        /// Field initializers run on construction, so the LogDir setting is resolved through
        /// Logger.GetFilePath each time a ClsDataCollection is created. Every catch block in the
        /// class writes to this path.
        /// </summary>
        string AppLogfilepath = Logger.GetFilePath(ConfigurationSettings.AppSettings["LogDir"]); 
        /// <summary>
        /// Records a successful API response. objSerialized supplies the parsed fields and
        /// GotResponse the raw text stored under API_Response. The seventeen slots are filled under
        /// the same names and positions for each provider. Then sp_update_API_Rspn_New runs,
        /// insertVehicleResponse adds the vehicle rows on the same connection, and the connection
        /// is closed. A null objSerialized.response makes the first field access throw, and the
        /// outer catch logs it.
        /// </summary>
        public void UpdateStatus(ClsResponseWrite objSerialized, string GotResponse)
        {
            // The instance that opens con here is the one that closes it at the end of the try,
            // after the vehicle rows are written.
            ClsSqlQueries objSqlQueries = new ClsSqlQueries();
            // This try covers parameter building as well as the calls, so an unexpected exception
            // anywhere in the method is logged instead of reaching the caller.
            try
            {
                // Compared with ==, which is ordinal and case-sensitive, so "db2" or "SqlServer"
                // falls through every branch.
                string Databasetype = ConfigurationSettings.AppSettings["DatabaseType"];
                
                // Slot layout: 0 document number, 1 raw response, 2 to 7 transporter name, id,
                // mode, vehicle type, vehicle number and distance, 8 transport document date, 9
                // transport document number, 10 and 11 the two statuses, 12 validity date, 13
                // actual distance, 14 message, 15 and 16 e-way bill number and date. A date slot
                // whose building throws is left null.
                IDbDataParameter[] objUpdateSeriesparams = new IDbDataParameter[17];
                // Opened before any parameter is built and kept open past the main update, because
                // insertVehicleResponse below executes on this same connection.
                IDbConnection con = objSqlQueries.FunPubOpenConnection();

                // The DB2 branch passes every value as received. The three date slots are declared
                // DB2Type.Date but get the response strings without any parsing here.
                if (Databasetype == "DB2")
                {
                    // The sizes used here are 200 for the document number, 4000 for the raw
                    // response, 500 for the message and e-way bill number, and 50 elsewhere. The
                    // SQL Server and Oracle branches repeat them.
                    DB2Parameter objRSPN_DOC_NUMBER = new DB2Parameter("RSPN_DOC_NUMBER", DB2Type.VarChar, 200);
                    objRSPN_DOC_NUMBER.Direction = ParameterDirection.Input;
                    // The same docNo is passed to insertVehicleResponse at the end, which writes
                    // it into every vehicle row as DOC_NO.
                    objRSPN_DOC_NUMBER.Value = objSerialized.response.docNo;
                    objUpdateSeriesparams[0] = objRSPN_DOC_NUMBER;

                    DB2Parameter objAPI_Response = new DB2Parameter("API_Response", DB2Type.VarChar, 4000);
                    objAPI_Response.Direction = ParameterDirection.Input;
                    // The whole unparsed response text, not a field taken from it.
                    objAPI_Response.Value = GotResponse;
                    objUpdateSeriesparams[1] = objAPI_Response;

                    DB2Parameter objTRNSPTR_NAME = new DB2Parameter("TRNSPTR_NAME", DB2Type.VarChar, 50);
                    objTRNSPTR_NAME.Direction = ParameterDirection.Input;
                    objTRNSPTR_NAME.Value = objSerialized.response.transporterName;
                    objUpdateSeriesparams[2] = objTRNSPTR_NAME;

                    DB2Parameter objTRNSPTR_ID = new DB2Parameter("TRNSPTR_ID", DB2Type.VarChar, 50);
                    objTRNSPTR_ID.Direction = ParameterDirection.Input;
                    objTRNSPTR_ID.Value = objSerialized.response.transporterId;
                    objUpdateSeriesparams[3] = objTRNSPTR_ID;

                    DB2Parameter objMODE_OF_TRNSP = new DB2Parameter("MODE_OF_TRNSP", DB2Type.VarChar, 50);
                    objMODE_OF_TRNSP.Direction = ParameterDirection.Input;
                    objMODE_OF_TRNSP.Value = objSerialized.response.transMode;
                    objUpdateSeriesparams[4] = objMODE_OF_TRNSP;

                    DB2Parameter objVEHICLE_TYPE = new DB2Parameter("VEHICLE_TYPE", DB2Type.VarChar, 50);
                    objVEHICLE_TYPE.Direction = ParameterDirection.Input;
                    objVEHICLE_TYPE.Value = objSerialized.response.vehicleType;
                    objUpdateSeriesparams[5] = objVEHICLE_TYPE;

                    DB2Parameter objVEHICLE_NUMBER = new DB2Parameter("VEHICLE_NUMBER", DB2Type.VarChar, 50);
                    objVEHICLE_NUMBER.Direction = ParameterDirection.Input;
                    objVEHICLE_NUMBER.Value = objSerialized.response.vehicleNo;
                    objUpdateSeriesparams[6] = objVEHICLE_NUMBER;

                    DB2Parameter objTRANSPTR_DISTANCE = new DB2Parameter("TRANSPTR_DISTANCE", DB2Type.VarChar, 50);
                    objTRANSPTR_DISTANCE.Direction = ParameterDirection.Input;
                    objTRANSPTR_DISTANCE.Value = objSerialized.response.transDistance;
                    objUpdateSeriesparams[7] = objTRANSPTR_DISTANCE;
                    // Each date slot has its own try. A failure is logged with the offending
                    // input, that slot stays null, the remaining slots are still filled, and the
                    // update still runs.
                    try
                    {
                        DB2Parameter objTRNSPTR_DOC_DATE = new DB2Parameter("TRNSPTR_DOC_DATE", DB2Type.Date, 50);
                        objTRNSPTR_DOC_DATE.Direction = ParameterDirection.Input;
                        objTRNSPTR_DOC_DATE.Value = objSerialized.response.transDocDate;
                        objUpdateSeriesparams[8] = objTRNSPTR_DOC_DATE;
                    }
                    catch
                    {
                        // Logs the raw transDocDate string, so the log shows the exact input that
                        // could not be bound.
                        LogMessages.LogMessage("ClsDataCollection UpdateStatus() response.transDocDate", objSerialized.response.transDocDate, AppLogfilepath);
                    }
                    DB2Parameter objTRNSPTR_DOC_NO = new DB2Parameter("TRNSPTR_DOC_NO", DB2Type.VarChar, 50);
                    objTRNSPTR_DOC_NO.Direction = ParameterDirection.Input;
                    objTRNSPTR_DOC_NO.Value = objSerialized.response.transDocNo;
                    objUpdateSeriesparams[9] = objTRNSPTR_DOC_NO;

                    DB2Parameter objRESPONSE_STATUS = new DB2Parameter("RESPONSE_STATUS", DB2Type.VarChar, 50);
                    objRESPONSE_STATUS.Direction = ParameterDirection.Input;
                    objRESPONSE_STATUS.Value = objSerialized.response.status;
                    objUpdateSeriesparams[10] = objRESPONSE_STATUS;

                    DB2Parameter objREJECT_STATUS = new DB2Parameter("REJECT_STATUS", DB2Type.VarChar, 50);
                    objREJECT_STATUS.Direction = ParameterDirection.Input;
                    objREJECT_STATUS.Value = objSerialized.response.rejectStatus;
                    objUpdateSeriesparams[11] = objREJECT_STATUS;
                    try
                    {
                        // validUpto goes in here as the response string. The other two branches
                        // parse it with a time part and keep only the date.
                        DB2Parameter objVALID_DATE = new DB2Parameter("VALID_DATE", DB2Type.Date, 50);
                        objVALID_DATE.Direction = ParameterDirection.Input;
                        objVALID_DATE.Value = objSerialized.response.validUpto;
                        objUpdateSeriesparams[12] = objVALID_DATE;
                    }
                    catch
                    {
                        LogMessages.LogMessage("ClsDataCollection UpdateStatus() response.validUpto", objSerialized.response.validUpto, AppLogfilepath);
                    }

                    // Actual distance and transport distance are both sent as 50-character text in
                    // UpdateStatus. UpdateStatusRefresh binds the transport distance as Int32
                    // instead.
                    DB2Parameter objACTUAL_DISTANCE = new DB2Parameter("ACTUAL_DISTANCE", DB2Type.VarChar, 50);
                    objACTUAL_DISTANCE.Direction = ParameterDirection.Input;
                    objACTUAL_DISTANCE.Value = objSerialized.response.actualDist;
                    objUpdateSeriesparams[13] = objACTUAL_DISTANCE;

                    DB2Parameter objERROR_MSG = new DB2Parameter("ERROR_MSG", DB2Type.VarChar, 500);
                    objERROR_MSG.Direction = ParameterDirection.Input;
                    // Taken from the wrapper's own message member, not from response, so it is
                    // read even when response carries no error field.
                    objERROR_MSG.Value = objSerialized.message;
                    objUpdateSeriesparams[14] = objERROR_MSG;

                    // The e-way bill number is declared with 500 characters, the same as the
                    // message.
                    DB2Parameter objEWayBillNO = new DB2Parameter("EWayBill_No", DB2Type.VarChar, 500);
                    objEWayBillNO.Direction = ParameterDirection.Input;
                    objEWayBillNO.Value = objSerialized.response.ewbNo;
                    objUpdateSeriesparams[15] = objEWayBillNO;

                    try
                    {
                        DB2Parameter objEWayBillDATE = new DB2Parameter("EWayBill_DATE", DB2Type.Date, 50);
                        objEWayBillDATE.Direction = ParameterDirection.Input;
                        objEWayBillDATE.Value = objSerialized.response.ewbDate;
                        objUpdateSeriesparams[16] = objEWayBillDATE;
                    }
                    catch
                    {
                        LogMessages.LogMessage("ClsDataCollection UpdateStatus() response.EWayBill_DATE", objSerialized.response.validUpto, AppLogfilepath);
                    }
                }
                else if (Databasetype == "SQLServer")
                {
                    // The SQL Server branch keeps the same slot layout, but its three dates are
                    // declared VarChar and are reformatted to dd-MMM-yy text before binding.
                    SqlParameter objRSPN_DOC_NUMBER = new SqlParameter("RSPN_DOC_NUMBER", SqlDbType.VarChar, 200);
                    objRSPN_DOC_NUMBER.Direction = ParameterDirection.Input;
                    objRSPN_DOC_NUMBER.Value = objSerialized.response.docNo;
                    objUpdateSeriesparams[0] = objRSPN_DOC_NUMBER;

                    // Declared with 4000 characters, as in the other two branches.
                    SqlParameter objAPI_Response = new SqlParameter("API_Response", SqlDbType.VarChar, 4000);
                    objAPI_Response.Direction = ParameterDirection.Input;
                    objAPI_Response.Value = GotResponse;
                    objUpdateSeriesparams[1] = objAPI_Response;

                    SqlParameter objTRNSPTR_NAME = new SqlParameter("TRNSPTR_NAME", SqlDbType.VarChar, 50);
                    objTRNSPTR_NAME.Direction = ParameterDirection.Input;
                    objTRNSPTR_NAME.Value = objSerialized.response.transporterName;
                    objUpdateSeriesparams[2] = objTRNSPTR_NAME;

                    SqlParameter objTRNSPTR_ID = new SqlParameter("TRNSPTR_ID", SqlDbType.VarChar, 50);
                    objTRNSPTR_ID.Direction = ParameterDirection.Input;
                    objTRNSPTR_ID.Value = objSerialized.response.transporterId;
                    objUpdateSeriesparams[3] = objTRNSPTR_ID;

                    SqlParameter objMODE_OF_TRNSP = new SqlParameter("MODE_OF_TRNSP", SqlDbType.VarChar, 50);
                    objMODE_OF_TRNSP.Direction = ParameterDirection.Input;
                    objMODE_OF_TRNSP.Value = objSerialized.response.transMode;
                    objUpdateSeriesparams[4] = objMODE_OF_TRNSP;

                    SqlParameter objVEHICLE_TYPE = new SqlParameter("VEHICLE_TYPE", SqlDbType.VarChar, 50);
                    objVEHICLE_TYPE.Direction = ParameterDirection.Input;
                    objVEHICLE_TYPE.Value = objSerialized.response.vehicleType;
                    objUpdateSeriesparams[5] = objVEHICLE_TYPE;

                    SqlParameter objVEHICLE_NUMBER = new SqlParameter("VEHICLE_NUMBER", SqlDbType.VarChar, 50);
                    objVEHICLE_NUMBER.Direction = ParameterDirection.Input;
                    objVEHICLE_NUMBER.Value = objSerialized.response.vehicleNo;
                    objUpdateSeriesparams[6] = objVEHICLE_NUMBER;

                    SqlParameter objTRANSPTR_DISTANCE = new SqlParameter("TRANSPTR_DISTANCE", SqlDbType.VarChar, 50);
                    objTRANSPTR_DISTANCE.Direction = ParameterDirection.Input;
                    objTRANSPTR_DISTANCE.Value = objSerialized.response.transDistance;
                    objUpdateSeriesparams[7] = objTRANSPTR_DISTANCE;

                    try
                    {
                        SqlParameter objTRNSPTR_DOC_DATE = new SqlParameter("TRNSPTR_DOC_DATE", SqlDbType.VarChar, 50);
                        objTRNSPTR_DOC_DATE.Direction = ParameterDirection.Input;
                        // A null transDocDate is bound as null without parsing. Otherwise the text
                        // must match dd/MM/yyyy exactly and is rewritten as dd-MMM-yy: the month
                        // number becomes the current culture's abbreviated month name, and a
                        // four-digit year such as 2031 keeps only 31. Because the pattern is read
                        // with CurrentCulture, its "/" stands for that culture's date separator,
                        // so the accepted input depends on the server culture. A mismatch throws
                        // FormatException, which the catch logs.
                        objTRNSPTR_DOC_DATE.Value = objSerialized.response.transDocDate != null ? DateTime.ParseExact(objSerialized.response.transDocDate, "dd/MM/yyyy", CultureInfo.CurrentCulture).ToString("dd-MMM-yy") : null;
                        objUpdateSeriesparams[8] = objTRNSPTR_DOC_DATE;
                    }
                    catch
                    {
                        // The logged value is the unparsed input, useful for seeing which
                        // separator or shape the parse rejected.
                        LogMessages.LogMessage("ClsDataCollection UpdateStatus() response.transDocDate", objSerialized.response.transDocDate, AppLogfilepath);
                    }
                    
                    SqlParameter objTRNSPTR_DOC_NO = new SqlParameter("TRNSPTR_DOC_NO", SqlDbType.VarChar, 50);
                    objTRNSPTR_DOC_NO.Direction = ParameterDirection.Input;
                    objTRNSPTR_DOC_NO.Value = objSerialized.response.transDocNo;
                    objUpdateSeriesparams[9] = objTRNSPTR_DOC_NO;

                    SqlParameter objRESPONSE_STATUS = new SqlParameter("RESPONSE_STATUS", SqlDbType.VarChar, 50);
                    objRESPONSE_STATUS.Direction = ParameterDirection.Input;
                    objRESPONSE_STATUS.Value = objSerialized.response.status;
                    objUpdateSeriesparams[10] = objRESPONSE_STATUS;

                    SqlParameter objREJECT_STATUS = new SqlParameter("REJECT_STATUS", SqlDbType.VarChar, 50);
                    objREJECT_STATUS.Direction = ParameterDirection.Input;
                    objREJECT_STATUS.Value = objSerialized.response.rejectStatus;
                    objUpdateSeriesparams[11] = objREJECT_STATUS;

                    try
                    {
                        SqlParameter objVALID_DATE = new SqlParameter("VALID_DATE", SqlDbType.VarChar, 50);
                        objVALID_DATE.Direction = ParameterDirection.Input;
                        // validUpto has no null check. A null value makes ParseExact throw
                        // ArgumentNullException, which is logged and leaves slot 12 null. The
                        // pattern needs a 12-hour time and the current culture's AM/PM designator
                        // after the date, and the dd-MMM-yy result drops the time entirely.
                        objVALID_DATE.Value = DateTime.ParseExact(objSerialized.response.validUpto, "dd/MM/yyyy hh:mm:ss tt", CultureInfo.CurrentCulture).ToString("dd-MMM-yy");
                        objUpdateSeriesparams[12] = objVALID_DATE;
                    }
                    catch
                    {
                        LogMessages.LogMessage("ClsDataCollection UpdateStatus() response.validUpto", objSerialized.response.validUpto, AppLogfilepath);
                    }

                    SqlParameter objACTUAL_DISTANCE = new SqlParameter("ACTUAL_DISTANCE", SqlDbType.VarChar, 50);
                    objACTUAL_DISTANCE.Direction = ParameterDirection.Input;
                    objACTUAL_DISTANCE.Value = objSerialized.response.actualDist;
                    objUpdateSeriesparams[13] = objACTUAL_DISTANCE;

                    SqlParameter objERROR_MSG = new SqlParameter("ERROR_MSG", SqlDbType.VarChar, 500);
                    objERROR_MSG.Direction = ParameterDirection.Input;
                    objERROR_MSG.Value = objSerialized.message;
                    objUpdateSeriesparams[14] = objERROR_MSG;

                    SqlParameter objEWayBillNO = new SqlParameter("EWayBill_No", SqlDbType.VarChar, 500);
                    objEWayBillNO.Direction = ParameterDirection.Input;
                    objEWayBillNO.Value = objSerialized.response.ewbNo;
                    objUpdateSeriesparams[15] = objEWayBillNO;

                    try
                    {
                        SqlParameter objEWayBillDATE = new SqlParameter("EWayBill_DATE", SqlDbType.VarChar, 50);
                        objEWayBillDATE.Direction = ParameterDirection.Input;
                        // Uses the same pattern and output as validUpto. A date without its time
                        // and AM/PM part fails to parse and leaves slot 16 null.
                        objEWayBillDATE.Value = DateTime.ParseExact(objSerialized.response.ewbDate, "dd/MM/yyyy hh:mm:ss tt", CultureInfo.CurrentCulture).ToString("dd-MMM-yy");
                        objUpdateSeriesparams[16] = objEWayBillDATE;
                    }
                    catch
                    {
                        LogMessages.LogMessage("ClsDataCollection UpdateStatus() response.EWayBill_DATE", objSerialized.response.ewbDate, AppLogfilepath);
                    }
                }
                else if (Databasetype == "Oracle")
                {
                    // The Oracle branch mirrors SQL Server. Transport document date and validity
                    // date become dd-MMM-yy text in Varchar2 slots, and the e-way bill date is
                    // reformatted the same way.
                    OracleParameter objRSPN_DOC_NUMBER = new OracleParameter("RSPN_DOC_NUMBER", OracleDbType.Varchar2, 200);
                    objRSPN_DOC_NUMBER.Direction = ParameterDirection.Input;
                    objRSPN_DOC_NUMBER.Value = objSerialized.response.docNo;
                    objUpdateSeriesparams[0] = objRSPN_DOC_NUMBER;

                    OracleParameter objAPI_Response = new OracleParameter("API_Response", OracleDbType.Varchar2, 4000);
                    objAPI_Response.Direction = ParameterDirection.Input;
                    objAPI_Response.Value = GotResponse;
                    objUpdateSeriesparams[1] = objAPI_Response;

                    OracleParameter objTRNSPTR_NAME = new OracleParameter("TRNSPTR_NAME", OracleDbType.Varchar2, 50);
                    objTRNSPTR_NAME.Direction = ParameterDirection.Input;
                    objTRNSPTR_NAME.Value = objSerialized.response.transporterName;
                    objUpdateSeriesparams[2] = objTRNSPTR_NAME;

                    OracleParameter objTRNSPTR_ID = new OracleParameter("TRNSPTR_ID", OracleDbType.Varchar2, 50);
                    objTRNSPTR_ID.Direction = ParameterDirection.Input;
                    objTRNSPTR_ID.Value = objSerialized.response.transporterId;
                    objUpdateSeriesparams[3] = objTRNSPTR_ID;

                    OracleParameter objMODE_OF_TRNSP = new OracleParameter("MODE_OF_TRNSP", OracleDbType.Varchar2, 50);
                    objMODE_OF_TRNSP.Direction = ParameterDirection.Input;
                    objMODE_OF_TRNSP.Value = objSerialized.response.transMode;
                    objUpdateSeriesparams[4] = objMODE_OF_TRNSP;

                    OracleParameter objVEHICLE_TYPE = new OracleParameter("VEHICLE_TYPE", OracleDbType.Varchar2, 50);
                    objVEHICLE_TYPE.Direction = ParameterDirection.Input;
                    objVEHICLE_TYPE.Value = objSerialized.response.vehicleType;
                    objUpdateSeriesparams[5] = objVEHICLE_TYPE;

                    OracleParameter objVEHICLE_NUMBER = new OracleParameter("VEHICLE_NUMBER", OracleDbType.Varchar2, 50);
                    objVEHICLE_NUMBER.Direction = ParameterDirection.Input;
                    objVEHICLE_NUMBER.Value = objSerialized.response.vehicleNo;
                    objUpdateSeriesparams[6] = objVEHICLE_NUMBER;

                    OracleParameter objTRANSPTR_DISTANCE = new OracleParameter("TRANSPTR_DISTANCE", OracleDbType.Varchar2, 50);
                    objTRANSPTR_DISTANCE.Direction = ParameterDirection.Input;
                    objTRANSPTR_DISTANCE.Value = objSerialized.response.transDistance;
                    objUpdateSeriesparams[7] = objTRANSPTR_DISTANCE;

                    try
                    {
                        OracleParameter objTRNSPTR_DOC_DATE = new OracleParameter("TRNSPTR_DOC_DATE", OracleDbType.Varchar2, 50);
                        objTRNSPTR_DOC_DATE.Direction = ParameterDirection.Input;
                        // Uses the same null check, pattern and culture-dependent separator as the
                        // SQL Server branch.
                        objTRNSPTR_DOC_DATE.Value = objSerialized.response.transDocDate != null ? DateTime.ParseExact(objSerialized.response.transDocDate, "dd/MM/yyyy", CultureInfo.CurrentCulture).ToString("dd-MMM-yy") : null;
                        objUpdateSeriesparams[8] = objTRNSPTR_DOC_DATE;
                    }
                    catch
                    {
                        LogMessages.LogMessage("ClsDataCollection UpdateStatus() response.transDocDate", objSerialized.response.transDocDate, AppLogfilepath);
                    }

                    OracleParameter objTRNSPTR_DOC_NO = new OracleParameter("TRNSPTR_DOC_NO", OracleDbType.Varchar2, 50);
                    objTRNSPTR_DOC_NO.Direction = ParameterDirection.Input;
                    objTRNSPTR_DOC_NO.Value = objSerialized.response.transDocNo;
                    objUpdateSeriesparams[9] = objTRNSPTR_DOC_NO;

                    OracleParameter objRESPONSE_STATUS = new OracleParameter("RESPONSE_STATUS", OracleDbType.Varchar2, 50);
                    objRESPONSE_STATUS.Direction = ParameterDirection.Input;
                    objRESPONSE_STATUS.Value = objSerialized.response.status;
                    objUpdateSeriesparams[10] = objRESPONSE_STATUS;

                    OracleParameter objREJECT_STATUS = new OracleParameter("REJECT_STATUS", OracleDbType.Varchar2, 50);
                    objREJECT_STATUS.Direction = ParameterDirection.Input;
                    objREJECT_STATUS.Value = objSerialized.response.rejectStatus;
                    objUpdateSeriesparams[11] = objREJECT_STATUS;
                    try
                    {
                        OracleParameter objVALID_DATE = new OracleParameter("VALID_DATE", OracleDbType.Varchar2, 50);
                        objVALID_DATE.Direction = ParameterDirection.Input;
                        // The same parse as SQL Server: a null or time-less value is logged and
                        // slot 12 stays null.
                        objVALID_DATE.Value = DateTime.ParseExact(objSerialized.response.validUpto, "dd/MM/yyyy hh:mm:ss tt", CultureInfo.CurrentCulture).ToString("dd-MMM-yy");
                        objUpdateSeriesparams[12] = objVALID_DATE;
                    }
                    catch
                    {
                        LogMessages.LogMessage("ClsDataCollection UpdateStatus() response.validUpto", objSerialized.response.validUpto, AppLogfilepath);
                    }
                    OracleParameter objACTUAL_DISTANCE = new OracleParameter("ACTUAL_DISTANCE", OracleDbType.Varchar2, 50);
                    objACTUAL_DISTANCE.Direction = ParameterDirection.Input;
                    objACTUAL_DISTANCE.Value = objSerialized.response.actualDist;
                    objUpdateSeriesparams[13] = objACTUAL_DISTANCE;

                    OracleParameter objERROR_MSG = new OracleParameter("ERROR_MSG", OracleDbType.Varchar2, 500);
                    objERROR_MSG.Direction = ParameterDirection.Input;
                    objERROR_MSG.Value = objSerialized.message;
                    objUpdateSeriesparams[14] = objERROR_MSG;

                    OracleParameter objEWayBillNO = new OracleParameter("EWayBill_No", OracleDbType.Varchar2, 500);
                    objEWayBillNO.Direction = ParameterDirection.Input;
                    objEWayBillNO.Value = objSerialized.response.ewbNo;
                    objUpdateSeriesparams[15] = objEWayBillNO;

                    try
                    {
                        OracleParameter objEWayBillDATE = new OracleParameter("EWayBill_DATE", OracleDbType.Date, 50);
                        objEWayBillDATE.Direction = ParameterDirection.Input;
                        objEWayBillDATE.Value = DateTime.ParseExact(objSerialized.response.ewbDate, "dd/MM/yyyy hh:mm:ss tt", CultureInfo.CurrentCulture).ToString("dd-MMM-yy");
                        objUpdateSeriesparams[16] = objEWayBillDATE;
                    }
                    catch
                    {
                        LogMessages.LogMessage("ClsDataCollection UpdateStatus() response.EWayBill_DATE", objSerialized.response.validUpto, AppLogfilepath);
                    }
                }

                int sucess = 0;
                // Only the procedure call is guarded here. A failed update is logged, and
                // execution still goes on to the vehicle inserts, so vehicle rows can be written
                // even when the main update did not succeed.
                try
                {
                    // Runs sp_update_API_Rspn_New on the connection opened above, with the
                    // seventeen-slot array built for the configured provider.
                    sucess = objSqlQueries.FunPubIntExecuteNonQuery(con, "sp_update_API_Rspn_New", objUpdateSeriesparams, "SP");
                }
                catch (Exception ex) { LogMessages.LogMessage("ClsDataCollection objSqlQueries.FunPubIntExecuteNonQuery UpdateStatus() Status", ex, AppLogfilepath); }
                // Must come before FunPubCloseConnection, because the vehicle inserts execute on
                // con.
                insertVehicleResponse(con, objSerialized, objSerialized.response.docNo);
                objSqlQueries.FunPubCloseConnection(con);
            }
            catch (Exception ex) { LogMessages.LogMessage("ClsDataCollection UpdateStatus() Status", ex, AppLogfilepath); }
        }
        /// <summary>
        /// Inserts one row per entry of response.vehicleDetails through sp_insert_API_Rspn_Status.
        /// It runs on a connection the caller has opened and does not close it; UpdateStatus closes
        /// it afterwards. Doc_Number is copied into every row as DOC_NO. An empty list does
        /// nothing. A null list throws on Count, and the outer catch logs it.
        /// </summary>
        public void insertVehicleResponse(IDbConnection con, ClsResponseWrite objSerialized, string Doc_Number)
        {
            string Databasetype = ConfigurationSettings.AppSettings["DatabaseType"];
            ClsSqlQueries objSqlQueries = new ClsSqlQueries();
            try
            {
                // With zero vehicle details, no array is built and no procedure runs.
                if (objSerialized.response.vehicleDetails.Count > 0)
                {
                    // One ten-slot array is created once and reused for every vehicle. When the
                    // provider matches a branch, each iteration overwrites all ten slots with new
                    // parameter objects, so nothing from an earlier row is carried into the next
                    // call.
                    IDbDataParameter[] objVehicleDetailsParams = new IDbDataParameter[10];
                    // Each element gets its own procedure call: with three vehicle details, the
                    // procedure runs three times on the same connection.
                    foreach (ClsVehicleResponse vehicleDetail in objSerialized.response.vehicleDetails)
                    {
                        if (Databasetype == "DB2")
                        {

                            DB2Parameter objVEHICLE_EWBNO = new DB2Parameter("VEHICLE_EWBNO", DB2Type.VarChar, 50);
                            objVEHICLE_EWBNO.Direction = ParameterDirection.Input;
                            objVEHICLE_EWBNO.Value = vehicleDetail.ewbNo;
                            objVehicleDetailsParams[0] = objVEHICLE_EWBNO;

                            DB2Parameter objVEHICLE_NUMBER = new DB2Parameter("VEHICLE_NUMBER", DB2Type.VarChar, 50);
                            objVEHICLE_NUMBER.Direction = ParameterDirection.Input;
                            objVEHICLE_NUMBER.Value = vehicleDetail.vehicleNo;
                            objVehicleDetailsParams[1] = objVEHICLE_NUMBER;

                            DB2Parameter objVEHICLE_TYPE = new DB2Parameter("VEHICLE_TYPE", DB2Type.VarChar, 50);
                            objVEHICLE_TYPE.Direction = ParameterDirection.Input;
                            objVEHICLE_TYPE.Value = vehicleDetail.vehicleType;
                            objVehicleDetailsParams[2] = objVEHICLE_TYPE;

                            DB2Parameter objVEHICLE_TRANS_DOCNO = new DB2Parameter("VEHICLE_TRANS_DOCNO", DB2Type.VarChar, 50);
                            objVEHICLE_TRANS_DOCNO.Direction = ParameterDirection.Input;
                            objVEHICLE_TRANS_DOCNO.Value = vehicleDetail.transDocNo;
                            objVehicleDetailsParams[3] = objVEHICLE_TRANS_DOCNO;

                            DB2Parameter objVEHICLE_PLACE = new DB2Parameter("VEHICLE_PLACE", DB2Type.VarChar, 50);
                            objVEHICLE_PLACE.Direction = ParameterDirection.Input;
                            objVEHICLE_PLACE.Value = vehicleDetail.fromPlace;
                            objVehicleDetailsParams[4] = objVEHICLE_PLACE;

                            DB2Parameter objVEHICLE_STATE = new DB2Parameter("VEHICLE_STATE", DB2Type.VarChar, 50);
                            objVEHICLE_STATE.Direction = ParameterDirection.Input;
                            objVEHICLE_STATE.Value = vehicleDetail.fromState;
                            objVehicleDetailsParams[5] = objVEHICLE_STATE;

                            // The vehicle's transDocDate goes into a DB2 Date parameter as the
                            // unparsed string, while vehDetUpdatedOn stays VarChar.
                            DB2Parameter objVEHICLE_TRANS_DOC_DATE = new DB2Parameter("VEHICLE_TRANS_DOC_DATE", DB2Type.Date, 50);
                            objVEHICLE_TRANS_DOC_DATE.Direction = ParameterDirection.Input;
                            objVEHICLE_TRANS_DOC_DATE.Value = vehicleDetail.transDocDate;
                            objVehicleDetailsParams[6] = objVEHICLE_TRANS_DOC_DATE;

                            DB2Parameter objVEHICLE_DET_UPDATEDON = new DB2Parameter("VEHICLE_DET_UPDATEDON", DB2Type.VarChar, 50);
                            objVEHICLE_DET_UPDATEDON.Direction = ParameterDirection.Input;
                            objVEHICLE_DET_UPDATEDON.Value = vehicleDetail.vehDetUpdatedOn;
                            objVehicleDetailsParams[7] = objVEHICLE_DET_UPDATEDON;

                            DB2Parameter objVEHICLE_TRANS_MODE = new DB2Parameter("VEHICLE_TRANS_MODE", DB2Type.VarChar, 50);
                            objVEHICLE_TRANS_MODE.Direction = ParameterDirection.Input;
                            objVEHICLE_TRANS_MODE.Value = vehicleDetail.transMode;
                            objVehicleDetailsParams[8] = objVEHICLE_TRANS_MODE;

                            DB2Parameter objDOC_NO = new DB2Parameter("DOC_NO", DB2Type.VarChar, 50);
                            objDOC_NO.Direction = ParameterDirection.Input;
                            // Doc_Number comes from the caller, not from the vehicle detail, so
                            // all rows of one call share it.
                            objDOC_NO.Value = Doc_Number;
                            objVehicleDetailsParams[9] = objDOC_NO;
                        }
                        else if (Databasetype == "SQLServer")
                        {
                            SqlParameter objVEHICLE_EWBNO = new SqlParameter("VEHICLE_EWBNO", SqlDbType.VarChar, 50);
                            objVEHICLE_EWBNO.Direction = ParameterDirection.Input;
                            objVEHICLE_EWBNO.Value = vehicleDetail.ewbNo;
                            objVehicleDetailsParams[0] = objVEHICLE_EWBNO;

                            SqlParameter objVEHICLE_NUMBER = new SqlParameter("VEHICLE_NUMBER", SqlDbType.VarChar, 50);
                            objVEHICLE_NUMBER.Direction = ParameterDirection.Input;
                            objVEHICLE_NUMBER.Value = vehicleDetail.vehicleNo;
                            objVehicleDetailsParams[1] = objVEHICLE_NUMBER;

                            SqlParameter objVEHICLE_TYPE = new SqlParameter("VEHICLE_TYPE", SqlDbType.VarChar, 50);
                            objVEHICLE_TYPE.Direction = ParameterDirection.Input;
                            objVEHICLE_TYPE.Value = vehicleDetail.vehicleType;
                            objVehicleDetailsParams[2] = objVEHICLE_TYPE;

                            SqlParameter objVEHICLE_TRANS_DOCNO = new SqlParameter("VEHICLE_TRANS_DOCNO", SqlDbType.VarChar, 50);
                            objVEHICLE_TRANS_DOCNO.Direction = ParameterDirection.Input;
                            objVEHICLE_TRANS_DOCNO.Value = vehicleDetail.transDocNo;
                            objVehicleDetailsParams[3] = objVEHICLE_TRANS_DOCNO;

                            SqlParameter objVEHICLE_PLACE = new SqlParameter("VEHICLE_PLACE", SqlDbType.VarChar, 50);
                            objVEHICLE_PLACE.Direction = ParameterDirection.Input;
                            objVEHICLE_PLACE.Value = vehicleDetail.fromPlace;
                            objVehicleDetailsParams[4] = objVEHICLE_PLACE;

                            SqlParameter objVEHICLE_STATE = new SqlParameter("VEHICLE_STATE", SqlDbType.VarChar, 50);
                            objVEHICLE_STATE.Direction = ParameterDirection.Input;
                            objVEHICLE_STATE.Value = vehicleDetail.fromState;
                            objVehicleDetailsParams[5] = objVEHICLE_STATE;

                            // In the SQL Server and Oracle branches the vehicle's transDocDate is
                            // bound as plain text. UpdateStatus, by contrast, reformats the
                            // top-level document date.
                            SqlParameter objVEHICLE_TRANS_DOC_DATE = new SqlParameter("VEHICLE_TRANS_DOC_DATE", SqlDbType.VarChar, 50);
                            objVEHICLE_TRANS_DOC_DATE.Direction = ParameterDirection.Input;
                            objVEHICLE_TRANS_DOC_DATE.Value = vehicleDetail.transDocDate;
                            objVehicleDetailsParams[6] = objVEHICLE_TRANS_DOC_DATE;

                            SqlParameter objVEHICLE_DET_UPDATEDON = new SqlParameter("VEHICLE_DET_UPDATEDON", SqlDbType.VarChar, 50);
                            objVEHICLE_DET_UPDATEDON.Direction = ParameterDirection.Input;
                            objVEHICLE_DET_UPDATEDON.Value = vehicleDetail.vehDetUpdatedOn;
                            objVehicleDetailsParams[7] = objVEHICLE_DET_UPDATEDON;

                            SqlParameter objVEHICLE_TRANS_MODE = new SqlParameter("VEHICLE_TRANS_MODE", SqlDbType.VarChar, 50);
                            objVEHICLE_TRANS_MODE.Direction = ParameterDirection.Input;
                            objVEHICLE_TRANS_MODE.Value = vehicleDetail.transMode;
                            objVehicleDetailsParams[8] = objVEHICLE_TRANS_MODE;

                            SqlParameter objDOC_NO = new SqlParameter("DOC_NO", SqlDbType.VarChar, 50);
                            objDOC_NO.Direction = ParameterDirection.Input;
                            objDOC_NO.Value = Doc_Number;
                            objVehicleDetailsParams[9] = objDOC_NO;
                        }
                        else if (Databasetype == "Oracle")
                        {
                            OracleParameter objVEHICLE_EWBNO = new OracleParameter("VEHICLE_EWBNO", OracleDbType.Varchar2, 50);
                            objVEHICLE_EWBNO.Direction = ParameterDirection.Input;
                            objVEHICLE_EWBNO.Value = vehicleDetail.ewbNo;
                            objVehicleDetailsParams[0] = objVEHICLE_EWBNO;

                            OracleParameter objVEHICLE_NUMBER = new OracleParameter("VEHICLE_NUMBER", OracleDbType.Varchar2, 50);
                            objVEHICLE_NUMBER.Direction = ParameterDirection.Input;
                            objVEHICLE_NUMBER.Value = vehicleDetail.vehicleNo;
                            objVehicleDetailsParams[1] = objVEHICLE_NUMBER;

                            OracleParameter objVEHICLE_TYPE = new OracleParameter("VEHICLE_TYPE", OracleDbType.Varchar2, 50);
                            objVEHICLE_TYPE.Direction = ParameterDirection.Input;
                            objVEHICLE_TYPE.Value = vehicleDetail.vehicleType;
                            objVehicleDetailsParams[2] = objVEHICLE_TYPE;

                            OracleParameter objVEHICLE_TRANS_DOCNO = new OracleParameter("VEHICLE_TRANS_DOCNO", OracleDbType.Varchar2, 50);
                            objVEHICLE_TRANS_DOCNO.Direction = ParameterDirection.Input;
                            objVEHICLE_TRANS_DOCNO.Value = vehicleDetail.transDocNo;
                            objVehicleDetailsParams[3] = objVEHICLE_TRANS_DOCNO;

                            OracleParameter objVEHICLE_PLACE = new OracleParameter("VEHICLE_PLACE", OracleDbType.Varchar2, 50);
                            objVEHICLE_PLACE.Direction = ParameterDirection.Input;
                            objVEHICLE_PLACE.Value = vehicleDetail.fromPlace;
                            objVehicleDetailsParams[4] = objVEHICLE_PLACE;

                            OracleParameter objVEHICLE_STATE = new OracleParameter("VEHICLE_STATE", OracleDbType.Varchar2, 50);
                            objVEHICLE_STATE.Direction = ParameterDirection.Input;
                            objVEHICLE_STATE.Value = vehicleDetail.fromState;
                            objVehicleDetailsParams[5] = objVEHICLE_STATE;

                            OracleParameter objVEHICLE_TRANS_DOC_DATE = new OracleParameter("VEHICLE_TRANS_DOC_DATE", OracleDbType.Varchar2, 50);
                            objVEHICLE_TRANS_DOC_DATE.Direction = ParameterDirection.Input;
                            objVEHICLE_TRANS_DOC_DATE.Value = vehicleDetail.transDocDate;
                            objVehicleDetailsParams[6] = objVEHICLE_TRANS_DOC_DATE;

                            OracleParameter objVEHICLE_DET_UPDATEDON = new OracleParameter("VEHICLE_DET_UPDATEDON", OracleDbType.Varchar2, 50);
                            objVEHICLE_DET_UPDATEDON.Direction = ParameterDirection.Input;
                            objVEHICLE_DET_UPDATEDON.Value = vehicleDetail.vehDetUpdatedOn;
                            objVehicleDetailsParams[7] = objVEHICLE_DET_UPDATEDON;

                            OracleParameter objVEHICLE_TRANS_MODE = new OracleParameter("VEHICLE_TRANS_MODE", OracleDbType.Varchar2, 50);
                            objVEHICLE_TRANS_MODE.Direction = ParameterDirection.Input;
                            objVEHICLE_TRANS_MODE.Value = vehicleDetail.transMode;
                            objVehicleDetailsParams[8] = objVEHICLE_TRANS_MODE;

                            OracleParameter objDOC_NO = new OracleParameter("DOC_NO", OracleDbType.Varchar2, 50);
                            objDOC_NO.Direction = ParameterDirection.Input;
                            objDOC_NO.Value = Doc_Number;
                            objVehicleDetailsParams[9] = objDOC_NO;
                        }
                        int sucess = 0;
                        // Per-row try: a failing row is logged and the loop moves on to the next
                        // vehicle, so only some of the rows may be inserted.
                        try
                        {
                            sucess = objSqlQueries.FunPubIntExecuteNonQuery(con, "sp_insert_API_Rspn_Status", objVehicleDetailsParams, "SP");
                        }
                        catch (Exception ex) { LogMessages.LogMessage("ClsDataCollection objSqlQueries.FunPubIntExecuteNonQuery()", ex, AppLogfilepath); }
                    }
                }
            }
            catch (Exception ex) { LogMessages.LogMessage("ClsDataCollection insertVehicleResponse() Status", ex, AppLogfilepath); }
        }
        /// <summary>
        /// Records a failure for one document with Oracle parameters, whatever DatabaseType says.
        /// FAILURE_STATUS is the fixed value 2, RESPONSEMSG carries the caller's Response text, and
        /// RSPN_MSG is the fixed text "Validation Error!!". It shares sp_update_Failure_Status and
        /// the four parameter names with UpdateStatusFailure, which takes RSPN_MSG from the
        /// deserialized response instead.
        /// </summary>
        public void UpdateStatusPINCodeFailure(string Doc_Number, string Response)
        {
            ClsSqlQueries objSqlQueries = new ClsSqlQueries();
            OracleParameter[] objUpdateSeriesparams = new OracleParameter[4];
            // Opened outside any try. An exception from opening the connection or from building
            // the parameters reaches the caller unlogged; only the procedure call below is
            // guarded.
            IDbConnection con = objSqlQueries.FunPubOpenConnection();
            OracleParameter objFAILURE_STATUS = new OracleParameter("FAILURE_STATUS", OracleDbType.Varchar2, 200);
            objFAILURE_STATUS.Direction = ParameterDirection.Input;
            // An integer assigned to a Varchar2 parameter. UpdateStatusFailure sends the same 2
            // for every provider.
            objFAILURE_STATUS.Value = 2;
            objUpdateSeriesparams[0] = objFAILURE_STATUS;

            OracleParameter objRESPONSEMSG = new OracleParameter("RESPONSEMSG", OracleDbType.Varchar2, 4000);
            objRESPONSEMSG.Direction = ParameterDirection.Input;
            objRESPONSEMSG.Value = Response;
            objUpdateSeriesparams[1] = objRESPONSEMSG;

            OracleParameter objRSPN_DOC_NUMBER = new OracleParameter("RSPN_DOC_NUMBER", OracleDbType.Varchar2, 200);
            objRSPN_DOC_NUMBER.Direction = ParameterDirection.Input;
            objRSPN_DOC_NUMBER.Value = Doc_Number;
            objUpdateSeriesparams[2] = objRSPN_DOC_NUMBER;

            OracleParameter objRSPN_MSG = new OracleParameter("RSPN_MSG", OracleDbType.Varchar2, 500);
            objRSPN_MSG.Direction = ParameterDirection.Input;
            objRSPN_MSG.Value = "Validation Error!!";
            objUpdateSeriesparams[3] = objRSPN_MSG;

            try
            {
                int sucess = objSqlQueries.FunPubIntExecuteNonQuery(con, "sp_update_Failure_Status", objUpdateSeriesparams, "SP");
            }
            catch (Exception ex) { LogMessages.LogMessage("ClsDataCollection objSqlQueries.FunPubIntExecuteNonQuery UpdateStatus() Status", ex, AppLogfilepath); }
            // Runs after the guarded call whether it succeeded or was logged as failed.
            objSqlQueries.FunPubCloseConnection(con);
        }
        /// <summary>
        /// Provider-aware failure update. It uses the same procedure and parameter names as
        /// UpdateStatusPINCodeFailure, with RSPN_MSG taken from deserialized.message. When a branch
        /// matches, deserialized must be non-null, because its message is read outside any try and
        /// a null would throw to the caller.
        /// </summary>
        public void UpdateStatusFailure(ClsResponseWrite deserialized, string Doc_Number, string Response)
        {
            string Databasetype = ConfigurationSettings.AppSettings["DatabaseType"];
            ClsSqlQueries objSqlQueries = new ClsSqlQueries();
            IDbDataParameter[] objUpdateSeriesparams = new IDbDataParameter[4];
            IDbConnection con = objSqlQueries.FunPubOpenConnection();
            if (Databasetype == "DB2")
            {
                // The DB2 branch declares larger sizes, 8000 for the response, 500 for the
                // document number and 4000 for the message. The SQL Server and Oracle branches use
                // 4000, 200 and 500 for the same three values.
                DB2Parameter objFAILURE_STATUS = new DB2Parameter("FAILURE_STATUS", DB2Type.VarChar, 200);
                objFAILURE_STATUS.Direction = ParameterDirection.Input;
                objFAILURE_STATUS.Value = 2;
                objUpdateSeriesparams[0] = objFAILURE_STATUS;

                DB2Parameter objRESPONSEMSG = new DB2Parameter("RESPONSEMSG", DB2Type.VarChar, 8000);
                objRESPONSEMSG.Direction = ParameterDirection.Input;
                objRESPONSEMSG.Value = Response;
                objUpdateSeriesparams[1] = objRESPONSEMSG;

                DB2Parameter objRSPN_DOC_NUMBER = new DB2Parameter("RSPN_DOC_NUMBER", DB2Type.VarChar, 500);
                objRSPN_DOC_NUMBER.Direction = ParameterDirection.Input;
                objRSPN_DOC_NUMBER.Value = Doc_Number;
                objUpdateSeriesparams[2] = objRSPN_DOC_NUMBER;

                DB2Parameter objRSPN_MSG = new DB2Parameter("RSPN_MSG", DB2Type.VarChar, 4000);
                objRSPN_MSG.Direction = ParameterDirection.Input;
                objRSPN_MSG.Value = deserialized.message;
                objUpdateSeriesparams[3] = objRSPN_MSG;

            }
            else if (Databasetype == "SQLServer")
            {
                SqlParameter objFAILURE_STATUS = new SqlParameter("FAILURE_STATUS", SqlDbType.VarChar, 200);
                objFAILURE_STATUS.Direction = ParameterDirection.Input;
                objFAILURE_STATUS.Value = 2;
                objUpdateSeriesparams[0] = objFAILURE_STATUS;

                SqlParameter objRESPONSEMSG = new SqlParameter("RESPONSEMSG", SqlDbType.VarChar, 4000);
                objRESPONSEMSG.Direction = ParameterDirection.Input;
                objRESPONSEMSG.Value = Response;
                objUpdateSeriesparams[1] = objRESPONSEMSG;

                SqlParameter objRSPN_DOC_NUMBER = new SqlParameter("RSPN_DOC_NUMBER", SqlDbType.VarChar, 200);
                objRSPN_DOC_NUMBER.Direction = ParameterDirection.Input;
                objRSPN_DOC_NUMBER.Value = Doc_Number;
                objUpdateSeriesparams[2] = objRSPN_DOC_NUMBER;

                SqlParameter objRSPN_MSG = new SqlParameter("RSPN_MSG", SqlDbType.VarChar, 500);
                objRSPN_MSG.Direction = ParameterDirection.Input;
                objRSPN_MSG.Value = deserialized.message;
                objUpdateSeriesparams[3] = objRSPN_MSG;
            }
            else if (Databasetype == "Oracle")
            {
                OracleParameter objFAILURE_STATUS = new OracleParameter("FAILURE_STATUS", OracleDbType.Varchar2, 200);
                objFAILURE_STATUS.Direction = ParameterDirection.Input;
                objFAILURE_STATUS.Value = 2;
                objUpdateSeriesparams[0] = objFAILURE_STATUS;

                OracleParameter objRESPONSEMSG = new OracleParameter("RESPONSEMSG", OracleDbType.Varchar2, 4000);
                objRESPONSEMSG.Direction = ParameterDirection.Input;
                objRESPONSEMSG.Value = Response;
                objUpdateSeriesparams[1] = objRESPONSEMSG;

                OracleParameter objRSPN_DOC_NUMBER = new OracleParameter("RSPN_DOC_NUMBER", OracleDbType.Varchar2, 200);
                objRSPN_DOC_NUMBER.Direction = ParameterDirection.Input;
                objRSPN_DOC_NUMBER.Value = Doc_Number;
                objUpdateSeriesparams[2] = objRSPN_DOC_NUMBER;

                OracleParameter objRSPN_MSG = new OracleParameter("RSPN_MSG", OracleDbType.Varchar2, 500);
                objRSPN_MSG.Direction = ParameterDirection.Input;
                objRSPN_MSG.Value = deserialized.message;
                objUpdateSeriesparams[3] = objRSPN_MSG;
            }
            // As in UpdateStatusPINCodeFailure, only the execution is caught, and the connection
            // is closed afterwards whether or not it failed.
            try
            {
                int sucess = objSqlQueries.FunPubIntExecuteNonQuery(con, "sp_update_Failure_Status", objUpdateSeriesparams, "SP");
            }
            catch (Exception ex) { LogMessages.LogMessage("ClsDataCollection objSqlQueries.FunPubIntExecuteNonQuery UpdateStatus() Status", ex, AppLogfilepath); }
            objSqlQueries.FunPubCloseConnection(con);
        }
        /// <summary>
        /// Runs an Oracle procedure that picks invoice data for a date range and hands back a
        /// result string. It uses Oracle parameters and does not read DatabaseType. It returns true
        /// once the helper returns, with result set to the helper's return value, and false only
        /// when something in the try throws, after logging it.
        /// </summary>
        public bool ExtractData(DateTime FromDate, DateTime Todate, string InvoiceTypeId, out string result)
        {
            // Assigned first because an out parameter must be set on every path, including the
            // catch path that returns false.
            result = string.Empty;
            try
            {
                ClsSqlQueries objSqlQueries = new ClsSqlQueries();
                OracleParameter[] objParams = new OracleParameter[6];
                OracleParameter objFromDate = new OracleParameter("P_FROM_DATE", OracleDbType.Date);
                objFromDate.Direction = ParameterDirection.Input;
                // Both dates are sent as dd-MMM-yyyy text built with the current culture's month
                // abbreviations, into parameters declared OracleDbType.Date. Any time of day on
                // FromDate or Todate is dropped by the format.
                objFromDate.Value = FromDate.ToString("dd-MMM-yyyy");
                objParams[0] = objFromDate;

                OracleParameter objToDate = new OracleParameter("P_TO_DATE", OracleDbType.Date);
                objToDate.Direction = ParameterDirection.Input;
                objToDate.Value = Todate.ToString("dd-MMM-yyyy");
                objParams[1] = objToDate;

                // The four outputs are Varchar2, and an output Varchar2 needs an explicit Size so
                // the provider has room for the returned value. Each one gets 100 characters.
                OracleParameter objInsertInvoiceCount = new OracleParameter("P_INSERT_INVOICE_COUNT", OracleDbType.Varchar2);
                objInsertInvoiceCount.Direction = ParameterDirection.Output;
                objInsertInvoiceCount.Size = 100;
                objParams[2] = objInsertInvoiceCount;

                OracleParameter objInsertItemTaxCounter = new OracleParameter("P_INSERT_ITEM_TAX_COUNT", OracleDbType.Varchar2);
                objInsertItemTaxCounter.Direction = ParameterDirection.Output;
                objInsertItemTaxCounter.Size = 100;
                objParams[3] = objInsertItemTaxCounter;

                OracleParameter objUpdateInvoiceCount = new OracleParameter("P_UPDATE_INVOICE_COUNT", OracleDbType.Varchar2);
                objUpdateInvoiceCount.Direction = ParameterDirection.Output;
                objUpdateInvoiceCount.Size = 100;
                objParams[4] = objUpdateInvoiceCount;

                OracleParameter objUpdateItemTaxCount = new OracleParameter("P_UPDATE_ITEM_TAX_COUNT", OracleDbType.Varchar2);
                objUpdateItemTaxCount.Direction = ParameterDirection.Output;
                objUpdateItemTaxCount.Size = 100;
                objParams[5] = objUpdateItemTaxCount;
                
                string SPName = string.Empty;
                // InvoiceTypeId picks the procedure: "1" picks IRISPROC_PICK_INVOICE_EWAYBILL,
                // while "2" and "3" both pick IRISPROC_PICK_CHLBILL_EWAYBILL. Any other value
                // leaves SPName empty, and that empty name is still passed to the helper.
                if (InvoiceTypeId == "1") SPName = "IRISPROC_PICK_INVOICE_EWAYBILL";
                else if (InvoiceTypeId == "2") SPName = "IRISPROC_PICK_CHLBILL_EWAYBILL";
                else if (InvoiceTypeId == "3") SPName = "IRISPROC_PICK_CHLBILL_EWAYBILL";
                // The helper's out value lands in result, and the next line replaces it with the
                // return value, so the caller sees the returned string.
                string success = objSqlQueries.FunPubIntExecuteNonQuery_ExtractData(SPName, objParams, "SP", out result);
                result = success;
                    return true;
            }
            catch (Exception ex) { LogMessages.LogMessage("ClsDataCollection ExtractData() Status", ex, AppLogfilepath); }
            // Reached only when the try threw. result then holds whatever had been assigned before
            // the exception.
            return false;
        }
        /// <summary>
        /// Writes a refreshed API response for one document through sp_refresh_API_Rspn_Update,
        /// always with Oracle parameters and without reading DatabaseType. Compared with
        /// UpdateStatus, it leaves out the statuses, message, e-way bill fields and validity date.
        /// It adds the valid-days count, extension count and QR code, and binds dates as received.
        /// The vehicle rows are then sent through UpdateVehicleResponse on the same connection.
        /// </summary>
        public void UpdateStatusRefresh(ClsResponseWrite objSerialized, string GotResponse)
        {
            ClsSqlQueries objSqlQueries = new ClsSqlQueries();
            try
            {
                // Fourteen slots: 0 to 9 carry the same names as the first ten of UpdateStatus, 10
                // is actual distance under the name ACTUAL_DIST, and 11 to 13 hold valid days,
                // extended times and the QR code.
                OracleParameter[] objUpdateSeriesparams = new OracleParameter[14];

                // Opened inside the try and shared with UpdateVehicleResponse, so it has to stay
                // open until the vehicle rows are done.
                IDbConnection con = objSqlQueries.FunPubOpenConnection();

                OracleParameter objRSPN_DOC_NUMBER = new OracleParameter("RSPN_DOC_NUMBER", OracleDbType.Varchar2, 200);
                objRSPN_DOC_NUMBER.Direction = ParameterDirection.Input;
                objRSPN_DOC_NUMBER.Value = objSerialized.response.docNo;
                objUpdateSeriesparams[0] = objRSPN_DOC_NUMBER;

                OracleParameter objAPI_Response = new OracleParameter("API_Response", OracleDbType.Varchar2, 4000);
                objAPI_Response.Direction = ParameterDirection.Input;
                objAPI_Response.Value = GotResponse;
                objUpdateSeriesparams[1] = objAPI_Response;

                OracleParameter objTRNSPTR_NAME = new OracleParameter("TRNSPTR_NAME", OracleDbType.Varchar2, 50);
                objTRNSPTR_NAME.Direction = ParameterDirection.Input;
                objTRNSPTR_NAME.Value = objSerialized.response.transporterName;
                objUpdateSeriesparams[2] = objTRNSPTR_NAME;

                OracleParameter objTRNSPTR_ID = new OracleParameter("TRNSPTR_ID", OracleDbType.Varchar2, 50);
                objTRNSPTR_ID.Direction = ParameterDirection.Input;
                objTRNSPTR_ID.Value = objSerialized.response.transporterId;
                objUpdateSeriesparams[3] = objTRNSPTR_ID;

                OracleParameter objMODE_OF_TRNSP = new OracleParameter("MODE_OF_TRNSP", OracleDbType.Varchar2, 50);
                objMODE_OF_TRNSP.Direction = ParameterDirection.Input;
                objMODE_OF_TRNSP.Value = objSerialized.response.transMode;
                objUpdateSeriesparams[4] = objMODE_OF_TRNSP;

                OracleParameter objVEHICLE_TYPE = new OracleParameter("VEHICLE_TYPE", OracleDbType.Varchar2, 50);
                objVEHICLE_TYPE.Direction = ParameterDirection.Input;
                objVEHICLE_TYPE.Value = objSerialized.response.vehicleType;
                objUpdateSeriesparams[5] = objVEHICLE_TYPE;

                OracleParameter objVEHICLE_NUMBER = new OracleParameter("VEHICLE_NUMBER", OracleDbType.Varchar2, 50);
                objVEHICLE_NUMBER.Direction = ParameterDirection.Input;
                objVEHICLE_NUMBER.Value = objSerialized.response.vehicleNo;
                objUpdateSeriesparams[6] = objVEHICLE_NUMBER;

                // Declared Int32 here, while UpdateStatus binds the same transDistance field as
                // 50-character text.
                OracleParameter objTRANSPTR_DISTANCE = new OracleParameter("TRANSPTR_DISTANCE", OracleDbType.Int32, 50);
                objTRANSPTR_DISTANCE.Direction = ParameterDirection.Input;
                objTRANSPTR_DISTANCE.Value = objSerialized.response.transDistance;
                objUpdateSeriesparams[7] = objTRANSPTR_DISTANCE;

                OracleParameter objTRNSPTR_DOC_DATE = new OracleParameter("TRNSPTR_DOC_DATE", OracleDbType.Varchar2, 50);
                objTRNSPTR_DOC_DATE.Direction = ParameterDirection.Input;
                // No parsing: transDocDate is stored as the response text, unlike the reformatted
                // value in UpdateStatus.
                objTRNSPTR_DOC_DATE.Value = objSerialized.response.transDocDate;
                objUpdateSeriesparams[8] = objTRNSPTR_DOC_DATE;

                OracleParameter objTRNSPTR_DOC_NO = new OracleParameter("TRNSPTR_DOC_NO", OracleDbType.Varchar2, 50);
                objTRNSPTR_DOC_NO.Direction = ParameterDirection.Input;
                objTRNSPTR_DOC_NO.Value = objSerialized.response.transDocNo;
                objUpdateSeriesparams[9] = objTRNSPTR_DOC_NO;

                OracleParameter objACTUAL_DIST = new OracleParameter("ACTUAL_DIST", OracleDbType.Varchar2, 50);
                objACTUAL_DIST.Direction = ParameterDirection.Input;
                objACTUAL_DIST.Value = objSerialized.response.actualDist;
                objUpdateSeriesparams[10] = objACTUAL_DIST;

                OracleParameter objNOVALID_DAYS = new OracleParameter("NOVALID_DAYS", OracleDbType.Varchar2, 50);
                objNOVALID_DAYS.Direction = ParameterDirection.Input;
                objNOVALID_DAYS.Value = objSerialized.response.noValidDays;
                objUpdateSeriesparams[11] = objNOVALID_DAYS;

                OracleParameter objEXTENDED_TIMES = new OracleParameter("EXTENDED_TIMES", OracleDbType.Varchar2, 50);
                objEXTENDED_TIMES.Direction = ParameterDirection.Input;
                objEXTENDED_TIMES.Value = objSerialized.response.extendedTimes;
                objUpdateSeriesparams[12] = objEXTENDED_TIMES;

                // The QR code gets the largest text field in this method, 1000 characters.
                OracleParameter objQR_CODE = new OracleParameter("QR_CODE", OracleDbType.Varchar2, 1000);
                objQR_CODE.Direction = ParameterDirection.Input;
                objQR_CODE.Value = objSerialized.response.qrCode;
                objUpdateSeriesparams[13] = objQR_CODE;

                int sucess = 0;
                // As in UpdateStatus, a failed refresh is logged and the vehicle update below
                // still runs.
                try
                {
                    sucess = objSqlQueries.FunPubIntExecuteNonQuery(con, "sp_refresh_API_Rspn_Update", objUpdateSeriesparams, "SP");
                }
                catch (Exception ex) { LogMessages.LogMessage("ClsDataCollection:UpdateStatusRefresh() Status:objSqlQueries.FunPubIntExecuteNonQuery", ex, AppLogfilepath); }
                // Executes on con, so it must come before the connection is closed.
                UpdateVehicleResponse(con, objSerialized, objSerialized.response.docNo);
                objSqlQueries.FunPubCloseConnection(con);
            }
            catch (Exception ex) { LogMessages.LogMessage("ClsDataCollection UpdateStatusRefresh() Status", ex, AppLogfilepath); }
        }
        /// <summary>
        /// Oracle-only counterpart of insertVehicleResponse. It calls sp_updt_API_RSPNVhclStatus
        /// once per vehicle detail on the caller's connection and leaves that connection open. The
        /// ten values are the same, but the document number goes under the name VEHICLE_DOC rather
        /// than DOC_NO. An empty list does nothing, and each row's failure is logged separately so
        /// later rows are still sent.
        /// </summary>
        public void UpdateVehicleResponse(IDbConnection con, ClsResponseWrite objSerialized, string Doc_Number)
        {
            ClsSqlQueries objSqlQueries = new ClsSqlQueries();
            OracleParameter[] objVehicleDetailsParams;
            try
            {
                if (objSerialized.response.vehicleDetails.Count > 0)
                {
                    // Allocated only when there is at least one vehicle, then reused for every
                    // row, with each iteration replacing all ten slots.
                    objVehicleDetailsParams = new OracleParameter[10];
                    foreach (ClsVehicleResponse vehicleDetail in objSerialized.response.vehicleDetails)
                    {
                        OracleParameter objVEHICLE_EWBNO = new OracleParameter("VEHICLE_EWBNO", OracleDbType.Varchar2, 50);
                        objVEHICLE_EWBNO.Direction = ParameterDirection.Input;
                        objVEHICLE_EWBNO.Value = vehicleDetail.ewbNo;
                        objVehicleDetailsParams[0] = objVEHICLE_EWBNO;

                        OracleParameter objVEHICLE_NUMBER = new OracleParameter("VEHICLE_NUMBER", OracleDbType.Varchar2, 50);
                        objVEHICLE_NUMBER.Direction = ParameterDirection.Input;
                        objVEHICLE_NUMBER.Value = vehicleDetail.vehicleNo;
                        objVehicleDetailsParams[1] = objVEHICLE_NUMBER;

                        OracleParameter objVEHICLE_TYPE = new OracleParameter("VEHICLE_TYPE", OracleDbType.Varchar2, 50);
                        objVEHICLE_TYPE.Direction = ParameterDirection.Input;
                        objVEHICLE_TYPE.Value = vehicleDetail.vehicleType;
                        objVehicleDetailsParams[2] = objVEHICLE_TYPE;

                        OracleParameter objVEHICLE_TRANS_DOCNO = new OracleParameter("VEHICLE_TRANS_DOCNO", OracleDbType.Varchar2, 50);
                        objVEHICLE_TRANS_DOCNO.Direction = ParameterDirection.Input;
                        objVEHICLE_TRANS_DOCNO.Value = vehicleDetail.transDocNo;
                        objVehicleDetailsParams[3] = objVEHICLE_TRANS_DOCNO;

                        OracleParameter objVEHICLE_PLACE = new OracleParameter("VEHICLE_PLACE", OracleDbType.Varchar2, 50);
                        objVEHICLE_PLACE.Direction = ParameterDirection.Input;
                        objVEHICLE_PLACE.Value = vehicleDetail.fromPlace;
                        objVehicleDetailsParams[4] = objVEHICLE_PLACE;

                        OracleParameter objVEHICLE_STATE = new OracleParameter("VEHICLE_STATE", OracleDbType.Varchar2, 50);
                        objVEHICLE_STATE.Direction = ParameterDirection.Input;
                        objVEHICLE_STATE.Value = vehicleDetail.fromState;
                        objVehicleDetailsParams[5] = objVEHICLE_STATE;

                        OracleParameter objVEHICLE_TRANS_DOC_DATE = new OracleParameter("VEHICLE_TRANS_DOC_DATE", OracleDbType.Varchar2, 50);
                        objVEHICLE_TRANS_DOC_DATE.Direction = ParameterDirection.Input;
                        objVEHICLE_TRANS_DOC_DATE.Value = vehicleDetail.transDocDate;
                        objVehicleDetailsParams[6] = objVEHICLE_TRANS_DOC_DATE;

                        OracleParameter objVEHICLE_DET_UPDATEDON = new OracleParameter("VEHICLE_DET_UPDATEDON", OracleDbType.Varchar2, 50);
                        objVEHICLE_DET_UPDATEDON.Direction = ParameterDirection.Input;
                        objVEHICLE_DET_UPDATEDON.Value = vehicleDetail.vehDetUpdatedOn;
                        objVehicleDetailsParams[7] = objVEHICLE_DET_UPDATEDON;

                        OracleParameter objVEHICLE_TRANS_MODE = new OracleParameter("VEHICLE_TRANS_MODE", OracleDbType.Varchar2, 50);
                        objVEHICLE_TRANS_MODE.Direction = ParameterDirection.Input;
                        objVEHICLE_TRANS_MODE.Value = vehicleDetail.transMode;
                        objVehicleDetailsParams[8] = objVEHICLE_TRANS_MODE;

                        OracleParameter objDOC_NO = new OracleParameter("VEHICLE_DOC", OracleDbType.Varchar2, 50);
                        objDOC_NO.Direction = ParameterDirection.Input;
                        objDOC_NO.Value = Doc_Number;
                        objVehicleDetailsParams[9] = objDOC_NO;
                        int sucess = 0;
                        try
                        {
                            // Per-row try, so one failed update does not stop the remaining
                            // vehicles.
                            sucess = objSqlQueries.FunPubIntExecuteNonQuery(con, "sp_updt_API_RSPNVhclStatus", objVehicleDetailsParams, "SP");
                        }
                        catch (Exception ex) { LogMessages.LogMessage("ClsDataCollection objSqlQueries.FunPubIntExecuteNonQuery()", ex, AppLogfilepath); }
                    }
                }
            }
            catch (Exception ex) { LogMessages.LogMessage("ClsDataCollection insertVehicleResponse() Status", ex, AppLogfilepath); }
        }
        /// <summary>
        /// Returns rows from SP_SELECT_EWAYBILL_ARCHALLAN for a date range and invoice type. The
        /// table starts empty and is returned empty both when the procedure yields no rows and
        /// after a logged failure.
        /// </summary>
        public DataTable GetGeneratedBillResponse(DateTime FromDate, DateTime ToDate, string InvoiceTypeId)
        {
            string Databasetype = ConfigurationSettings.AppSettings["DatabaseType"];
            ClsSqlQueries objSqlQueries = new ClsSqlQueries();
            DataTable objResTable = new DataTable();
            IDbDataParameter[] objSelectParams = new IDbDataParameter[3];
            if (Databasetype == "DB2")
            {
                DB2Parameter objFROMDATE = new DB2Parameter("FROMDATE", DB2Type.Date, 15);
                objFROMDATE.Direction = ParameterDirection.Input;
                // The dates are sent as dd-MMM-yyyy text from the current culture into parameters
                // declared as dates; the format drops any time of day.
                objFROMDATE.Value = FromDate.ToString("dd-MMM-yyyy");
                objSelectParams[0] = objFROMDATE;

                DB2Parameter objTODATE = new DB2Parameter("TODATE", DB2Type.Date, 15);
                objTODATE.Direction = ParameterDirection.Input;
                objTODATE.Value = ToDate.ToString("dd-MMM-yyyy");
                objSelectParams[1] = objTODATE;

                // Declared with size 2 for every provider.
                DB2Parameter objInvoiceTypeId = new DB2Parameter("InvoiceTypeId", DB2Type.VarChar, 2);
                objInvoiceTypeId.Direction = ParameterDirection.Input;
                objInvoiceTypeId.Value = InvoiceTypeId;
                objSelectParams[2] = objInvoiceTypeId;

            }
            else if (Databasetype == "SQLServer")
            {
                SqlParameter objFROMDATE = new SqlParameter("FROMDATE", SqlDbType.Date, 15);
                objFROMDATE.Direction = ParameterDirection.Input;
                objFROMDATE.Value = FromDate.ToString("dd-MMM-yyyy");
                objSelectParams[0] = objFROMDATE;

                SqlParameter objTODATE = new SqlParameter("TODATE", SqlDbType.Date, 15);
                objTODATE.Direction = ParameterDirection.Input;
                objTODATE.Value = ToDate.ToString("dd-MMM-yyyy");
                objSelectParams[1] = objTODATE;

                SqlParameter objInvoiceTypeId = new SqlParameter("InvoiceTypeId", SqlDbType.VarChar, 2);
                objInvoiceTypeId.Direction = ParameterDirection.Input;
                objInvoiceTypeId.Value = InvoiceTypeId;
                objSelectParams[2] = objInvoiceTypeId;

            }
            else if (Databasetype == "Oracle")
            {
                OracleParameter objFROMDATE = new OracleParameter("FROMDATE", OracleDbType.Date, 15);
                objFROMDATE.Direction = ParameterDirection.Input;
                objFROMDATE.Value = FromDate.ToString("dd-MMM-yyyy");
                objSelectParams[0] = objFROMDATE;

                OracleParameter objTODATE = new OracleParameter("TODATE", OracleDbType.Date, 15);
                objTODATE.Direction = ParameterDirection.Input;
                objTODATE.Value = ToDate.ToString("dd-MMM-yyyy");
                objSelectParams[1] = objTODATE;

                OracleParameter objInvoiceTypeId = new OracleParameter("InvoiceTypeId", OracleDbType.Varchar2, 2);
                objInvoiceTypeId.Direction = ParameterDirection.Input;
                objInvoiceTypeId.Value = InvoiceTypeId;
                objSelectParams[2] = objInvoiceTypeId;

            }
            try
            {
                // Only the Oracle call gets the extra name argument, EWAY_BILL_OUT here. The other
                // providers use the three-argument overload of FunPubStaReturnDataTable.
                if (Databasetype == "Oracle")
                {
                    objResTable = objSqlQueries.FunPubStaReturnDataTable("SP_SELECT_EWAYBILL_ARCHALLAN", objSelectParams, "EWAY_BILL_OUT", "SP");
                }
                else
                {
                    objResTable = objSqlQueries.FunPubStaReturnDataTable("SP_SELECT_EWAYBILL_ARCHALLAN", objSelectParams, "SP");
                }
            }
            catch (Exception ex) { LogMessages.LogMessage("ClsDataCollection GetGeneratedBillResponse() Status", ex, AppLogfilepath); }
            return objResTable;
        }
        /// <summary>
        /// Same date-range query shape, but the third input is the plant code from the user's
        /// session instead of an invoice type, and it runs SP_SELECT_EWAYBILL_WITHDATES.
        /// </summary>
        public DataTable GetGeneratedBillResponse(DateTime FromDate, DateTime ToDate)
        {
            string Databasetype = ConfigurationSettings.AppSettings["DatabaseType"];
            ClsSqlQueries objSqlQueries = new ClsSqlQueries();
            DataTable objResTable = new DataTable();
            IDbDataParameter[] objSelectParams = new IDbDataParameter[3];
            if (Databasetype == "DB2")
            {
                DB2Parameter objFROMDATE = new DB2Parameter("FROMDATE", DB2Type.Date, 15);
                objFROMDATE.Direction = ParameterDirection.Input;
                objFROMDATE.Value = FromDate.ToString("dd-MMM-yyyy");
                objSelectParams[0] = objFROMDATE;

                DB2Parameter objTODATE = new DB2Parameter("TODATE", DB2Type.Date, 15);
                objTODATE.Direction = ParameterDirection.Input;
                objTODATE.Value = ToDate.ToString("dd-MMM-yyyy");
                objSelectParams[1] = objTODATE;

                DB2Parameter objPlantCode = new DB2Parameter("PlantCode", DB2Type.VarChar, 15);
                objPlantCode.Direction = ParameterDirection.Input;
                // Needs a live web request whose session holds PlantCode. This read is outside the
                // try, so a missing request, session or key throws NullReferenceException straight
                // to the caller, unlogged.
                objPlantCode.Value = HttpContext.Current.Session["PlantCode"].ToString();
                objSelectParams[2] = objPlantCode;
            }
            else if (Databasetype == "SQLServer")
            {
                SqlParameter objFROMDATE = new SqlParameter("FROMDATE", SqlDbType.Date, 15);
                objFROMDATE.Direction = ParameterDirection.Input;
                objFROMDATE.Value = FromDate.ToString("dd-MMM-yyyy");
                objSelectParams[0] = objFROMDATE;

                SqlParameter objTODATE = new SqlParameter("TODATE", SqlDbType.Date, 15);
                objTODATE.Direction = ParameterDirection.Input;
                objTODATE.Value = ToDate.ToString("dd-MMM-yyyy");
                objSelectParams[1] = objTODATE;

                SqlParameter objPlantCode = new SqlParameter("PlantCode", SqlDbType.VarChar, 15);
                objPlantCode.Direction = ParameterDirection.Input;
                objPlantCode.Value = HttpContext.Current.Session["PlantCode"].ToString();
                objSelectParams[2] = objPlantCode;
            }
            else if (Databasetype == "Oracle")
            {
                OracleParameter objFROMDATE = new OracleParameter("FROMDATE", OracleDbType.Date, 15);
                objFROMDATE.Direction = ParameterDirection.Input;
                objFROMDATE.Value = FromDate.ToString("dd-MMM-yyyy");
                objSelectParams[0] = objFROMDATE;

                OracleParameter objTODATE = new OracleParameter("TODATE", OracleDbType.Date, 15);
                objTODATE.Direction = ParameterDirection.Input;
                objTODATE.Value = ToDate.ToString("dd-MMM-yyyy");
                objSelectParams[1] = objTODATE;

                OracleParameter objPlantCode = new OracleParameter("PlantCode", OracleDbType.Varchar2, 15);
                objPlantCode.Direction = ParameterDirection.Input;
                objPlantCode.Value = HttpContext.Current.Session["PlantCode"].ToString();
                objSelectParams[2] = objPlantCode;

            }
            try
            {
                if (Databasetype == "Oracle")
                {
                    // The Oracle output name is spelled eway_bill_Out here, as in most of the
                    // reads below.
                    objResTable = objSqlQueries.FunPubStaReturnDataTable("SP_SELECT_EWAYBILL_WITHDATES", objSelectParams, "eway_bill_Out", "SP");
                }
                else
                {
                    objResTable = objSqlQueries.FunPubStaReturnDataTable("SP_SELECT_EWAYBILL_WITHDATES", objSelectParams, "SP");
                }
            }
            catch (Exception ex) { LogMessages.LogMessage("ClsDataCollection GetGeneratedBillResponse() Status", ex, AppLogfilepath); }
            return objResTable;
        }
        /// <summary>
        /// Looks up details for the document numbers held in one string, which is passed unchanged
        /// to SP_SELECTED_DOCNO_INFO with a declared size of 50000 for every provider.
        /// </summary>
        public DataTable GetGeneratedBillResponse(string DocNumbers)
        {
            string Databasetype = ConfigurationSettings.AppSettings["DatabaseType"];
            ClsSqlQueries objSqlQueries = new ClsSqlQueries();
            DataTable objResTable = new DataTable();
            IDbDataParameter[] objSelectParams = new IDbDataParameter[1];
            if (Databasetype == "DB2")
            {
                DB2Parameter objDOC_NO = new DB2Parameter("DOCNumbers", DB2Type.VarChar, 50000);
                objDOC_NO.Direction = ParameterDirection.Input;
                objDOC_NO.Value = DocNumbers;
                objSelectParams[0] = objDOC_NO;

            }
            else if (Databasetype == "SQLServer")
            {
                SqlParameter objDOC_NO = new SqlParameter("DOCNumbers", SqlDbType.VarChar, 50000);
                objDOC_NO.Direction = ParameterDirection.Input;
                objDOC_NO.Value = DocNumbers;
                objSelectParams[0] = objDOC_NO;
            }
            else if (Databasetype == "Oracle")
            {
                OracleParameter objDOCNumbers = new OracleParameter("DOCNumbers", OracleDbType.Varchar2, 50000);
                objDOCNumbers.Direction = ParameterDirection.Input;
                objDOCNumbers.Value = DocNumbers;
                objSelectParams[0] = objDOCNumbers;

            }
            try
            {
                if (Databasetype == "Oracle")
                {
                    objResTable = objSqlQueries.FunPubStaReturnDataTable("SP_SELECTED_DOCNO_INFO", objSelectParams, "eway_bill_Out", "SP");
                }
                else
                {
                    objResTable = objSqlQueries.FunPubStaReturnDataTable("SP_SELECTED_DOCNO_INFO", objSelectParams, "SP");
                }
            }
            catch (Exception ex) { LogMessages.LogMessage("ClsDataCollection FillErrorDetails() Status", ex, AppLogfilepath); }
            return objResTable;
        }
        
        /// <summary>
        /// Takes no input. Its only parameter, ewaybillid, is the fixed integer 23 for every
        /// provider, and sp_select_ewaybill does the selection.
        /// </summary>
        public DataTable GetGeneratedBillResponse()
        {
            string Databasetype = ConfigurationSettings.AppSettings["DatabaseType"];
            ClsSqlQueries objSqlQueries = new ClsSqlQueries();
            DataTable objResTable = new DataTable();
            IDbDataParameter[] objSelectParams = new IDbDataParameter[1];
            if (Databasetype == "DB2")
            {
                DB2Parameter objewaybillid = new DB2Parameter("ewaybillid", DB2Type.Integer, 5);
                objewaybillid.Direction = ParameterDirection.Input;
                objewaybillid.Value = 23;
                objSelectParams[0] = objewaybillid;

            }
            else if (Databasetype == "SQLServer")
            {
                SqlParameter objewaybillid = new SqlParameter("ewaybillid", SqlDbType.Int, 5);
                objewaybillid.Direction = ParameterDirection.Input;
                objewaybillid.Value = 23;
                objSelectParams[0] = objewaybillid;

            }
            else if (Databasetype == "Oracle")
            {
                OracleParameter objewaybillid = new OracleParameter("ewaybillid", OracleDbType.Int32, 5);
                objewaybillid.Direction = ParameterDirection.Input;
                objewaybillid.Value = 23;
                objSelectParams[0] = objewaybillid;

            }
            try
            {
                if (Databasetype == "Oracle")
                {
                    objResTable = objSqlQueries.FunPubStaReturnDataTable("sp_select_ewaybill", objSelectParams, "eway_bill_Out", "SP");
                }
                else
                {
                    objResTable = objSqlQueries.FunPubStaReturnDataTable("sp_select_ewaybill", objSelectParams, "SP");
                }
            }
            catch (Exception ex) { LogMessages.LogMessage("ClsDataCollection GetGeneratedBillResponse() Status", ex, AppLogfilepath); }
            return objResTable;
        }
        /// <summary>
        /// Reads sp_select_DataCorrection with the same fixed ewaybillid of 23 plus the session's
        /// plant code. The plant code is read outside the try, so a missing session value throws to
        /// the caller.
        /// </summary>
        public DataTable GetCorrectedData()
        {
            string Databasetype = ConfigurationSettings.AppSettings["DatabaseType"];
            ClsSqlQueries objSqlQueries = new ClsSqlQueries();
            DataTable objResTable = new DataTable();
            IDbDataParameter[] objSelectParams = new IDbDataParameter[2];
            if (Databasetype == "DB2")
            {
                DB2Parameter objewaybillid = new DB2Parameter("ewaybillid", DB2Type.Integer, 50);
                objewaybillid.Direction = ParameterDirection.Input;
                objewaybillid.Value = 23;
                objSelectParams[0] = objewaybillid;

                DB2Parameter objPlantCode = new DB2Parameter("PlantCode", DB2Type.VarChar, 15);
                objPlantCode.Direction = ParameterDirection.Input;
                objPlantCode.Value = HttpContext.Current.Session["PlantCode"].ToString();
                objSelectParams[1] = objPlantCode;

            }
            else if (Databasetype == "SQLServer")
            {
                SqlParameter objewaybillid = new SqlParameter("ewaybillid", SqlDbType.Int, 50);
                objewaybillid.Direction = ParameterDirection.Input;
                objewaybillid.Value = 23;
                objSelectParams[0] = objewaybillid;

                SqlParameter objPlantCode = new SqlParameter("PlantCode", SqlDbType.VarChar, 15);
                objPlantCode.Direction = ParameterDirection.Input;
                objPlantCode.Value = HttpContext.Current.Session["PlantCode"].ToString();
                objSelectParams[1] = objPlantCode;
            }
            else if (Databasetype == "Oracle")
            {
                OracleParameter objewaybillid = new OracleParameter("ewaybillid", OracleDbType.Int32, 50);
                objewaybillid.Direction = ParameterDirection.Input;
                objewaybillid.Value = 23;
                objSelectParams[0] = objewaybillid;

                OracleParameter objPlantCode = new OracleParameter("PlantCode", OracleDbType.Varchar2, 15);
                objPlantCode.Direction = ParameterDirection.Input;
                objPlantCode.Value = HttpContext.Current.Session["PlantCode"].ToString();
                objSelectParams[1] = objPlantCode;
            }
            try
            {
                if (Databasetype == "Oracle")
                {
                    objResTable = objSqlQueries.FunPubStaReturnDataTable("sp_select_DataCorrection", objSelectParams, "eway_bill_Out", "SP");
                }
                else
                {
                    objResTable = objSqlQueries.FunPubStaReturnDataTable("sp_select_DataCorrection", objSelectParams, "SP");
                }
            }
            catch (Exception ex) { LogMessages.LogMessage("ClsDataCollection GetGeneratedBillResponse() Status", ex, AppLogfilepath); }
            return objResTable;
        }
        /// <summary>
        /// Returns the rows for a vehicle type list from sp_select_Vehicle_type, again sending only
        /// the fixed ewaybillid 23.
        /// </summary>
        public DataTable FillDropDwonVehicleType()
        {
            string Databasetype = ConfigurationSettings.AppSettings["DatabaseType"];
            ClsSqlQueries objSqlQueries = new ClsSqlQueries();
            DataTable objResTable = new DataTable();
            IDbDataParameter[] objSelectParams = new IDbDataParameter[1];
            IDbConnection con = objSqlQueries.FunPubOpenConnection();
            if (Databasetype == "DB2")
            {
                DB2Parameter objewaybillid = new DB2Parameter("ewaybillid", DB2Type.Integer, 50);
                objewaybillid.Direction = ParameterDirection.Input;
                objewaybillid.Value = 23;
                objSelectParams[0] = objewaybillid;
            }
            else if (Databasetype == "SQLServer")
            {
                SqlParameter objewaybillid = new SqlParameter("ewaybillid", SqlDbType.Int, 50);
                objewaybillid.Direction = ParameterDirection.Input;
                objewaybillid.Value = 23;
                objSelectParams[0] = objewaybillid;

            }
            else if (Databasetype == "Oracle")
            {
                OracleParameter objewaybillid = new OracleParameter("ewaybillid", OracleDbType.Int32, 50);
                objewaybillid.Direction = ParameterDirection.Input;
                objewaybillid.Value = 23;
                objSelectParams[0] = objewaybillid;

            }
            try
            {
                if (Databasetype == "Oracle")
                {
                    objResTable = objSqlQueries.FunPubStaReturnDataTable("sp_select_Vehicle_type", objSelectParams, "eway_bill_Out", "SP");
                }
                else
                {
                    objResTable = objSqlQueries.FunPubStaReturnDataTable("sp_select_Vehicle_type", objSelectParams, "SP");
                }
            }
            catch (Exception ex) { LogMessages.LogMessage("ClsDataCollection FillDropDwonVehicleType() Status", ex, AppLogfilepath); }
            finally { con.Close(); }
            return objResTable;
        }
        /// <summary>
        /// Follows the same pattern as FillDropDwonVehicleType for transport modes, via
        /// SP_SELECT_TRANSPORT_MODE. An empty table comes back if the query fails.
        /// </summary>
        public DataTable FillDropDwonTransportMode()
        {
            string Databasetype = ConfigurationSettings.AppSettings["DatabaseType"];
            ClsSqlQueries objSqlQueries = new ClsSqlQueries();
            DataTable objResTable = new DataTable();
            IDbDataParameter[] objSelectParams = new IDbDataParameter[1];
            if (Databasetype == "DB2")
            {
                DB2Parameter objewaybillid = new DB2Parameter("ewaybillid", DB2Type.Integer, 50);
                objewaybillid.Direction = ParameterDirection.Input;
                objewaybillid.Value = 23;
                objSelectParams[0] = objewaybillid;

            }
            else if (Databasetype == "SQLServer")
            {
                SqlParameter objewaybillid = new SqlParameter("ewaybillid", SqlDbType.Int, 50);
                objewaybillid.Direction = ParameterDirection.Input;
                objewaybillid.Value = 23;
                objSelectParams[0] = objewaybillid;

            }
            else if (Databasetype == "Oracle")
            {
                OracleParameter objewaybillid = new OracleParameter("ewaybillid", OracleDbType.Int32, 50);
                objewaybillid.Direction = ParameterDirection.Input;
                objewaybillid.Value = 23;
                objSelectParams[0] = objewaybillid;

            }
            try
            {
                if (Databasetype == "Oracle")
                {
                    objResTable = objSqlQueries.FunPubStaReturnDataTable("SP_SELECT_TRANSPORT_MODE", objSelectParams, "eway_bill_Out", "SP");
                }
                else
                {
                    objResTable = objSqlQueries.FunPubStaReturnDataTable("SP_SELECT_TRANSPORT_MODE", objSelectParams, "SP");
                }
            }
            catch (Exception ex) { LogMessages.LogMessage("ClsDataCollection FillDropDwonTransportMode() Status", ex, AppLogfilepath); }
            finally { }
            return objResTable;
        }
        /// <summary>
        /// Returns the vehicle rows for one document from SP_SELECT_VEHICLE_DETAILS. The document
        /// number is sent as DOC_NUMBER, declared 50 characters, for every provider.
        /// </summary>
        public DataTable FillVehicleDetails(string DocNo)
        {
            string Databasetype = ConfigurationSettings.AppSettings["DatabaseType"];
            ClsSqlQueries objSqlQueries = new ClsSqlQueries();
            DataTable objResTable = new DataTable();
            IDbDataParameter[] objSelectParams = new IDbDataParameter[1];
            if (Databasetype == "DB2")
            {
                DB2Parameter objDOC_NO = new DB2Parameter("DOC_NUMBER", DB2Type.VarChar, 50);
                objDOC_NO.Direction = ParameterDirection.Input;
                objDOC_NO.Value = DocNo;
                objSelectParams[0] = objDOC_NO;

            }
            else if (Databasetype == "SQLServer")
            {
                SqlParameter objDOC_NO = new SqlParameter("DOC_NUMBER", SqlDbType.VarChar, 50);
                objDOC_NO.Direction = ParameterDirection.Input;
                objDOC_NO.Value = DocNo;
                objSelectParams[0] = objDOC_NO;

            }
            else if (Databasetype == "Oracle")
            {
                OracleParameter objewaybillid = new OracleParameter("DOC_NUMBER", OracleDbType.Varchar2, 50);
                objewaybillid.Direction = ParameterDirection.Input;
                objewaybillid.Value = DocNo;
                objSelectParams[0] = objewaybillid;

            }
            try
            {
                if (Databasetype == "Oracle")
                {
                    objResTable = objSqlQueries.FunPubStaReturnDataTable("SP_SELECT_VEHICLE_DETAILS", objSelectParams, "eway_bill_Out", "SP");
                }
                else
                {
                    objResTable = objSqlQueries.FunPubStaReturnDataTable("SP_SELECT_VEHICLE_DETAILS", objSelectParams, "SP");
                }
            }
            catch (Exception ex) { LogMessages.LogMessage("ClsDataCollection FillVehicleDetails() Status", ex, AppLogfilepath); }
            finally { }
            return objResTable;
        }

        /// <summary>
        /// Applies transport details entered for one document through SP_UPDATE_TRANSPORT_MODE. It
        /// returns the helper's result, or 0 when the call throws. transDocDate must be null or
        /// exactly yyyy-MM-dd, and it is rewritten as dd-MMM-yy.
        /// </summary>
        public int UpdateVehicleData(string transporterName, string vehicleType, string vehicleNo, string transporterId, string transDocDate, string transMode, string transDocNo, string DocNo)
        {
            string Databasetype = ConfigurationSettings.AppSettings["DatabaseType"];
            ClsSqlQueries objSqlQueries = new ClsSqlQueries();
            IDbDataParameter[] objUpdateSeriesparams = new IDbDataParameter[8];
            // Stays 0 unless the procedure call returns, so 0 is what callers see after a logged
            // failure.
            int sucess =0;
            if (Databasetype == "DB2")
            {

                DB2Parameter objTRANSPORTER_NAME = new DB2Parameter("TRANSPORTER_NAME", DB2Type.VarChar, 200);
                objTRANSPORTER_NAME.Direction = ParameterDirection.Input;
                objTRANSPORTER_NAME.Value = transporterName;
                objUpdateSeriesparams[0] = objTRANSPORTER_NAME;

                // VEHICLE_TYPE is declared with 4000 characters in all three branches.
                DB2Parameter objVEHICLE_TYPE = new DB2Parameter("VEHICLE_TYPE", DB2Type.VarChar, 4000);
                objVEHICLE_TYPE.Direction = ParameterDirection.Input;
                objVEHICLE_TYPE.Value = vehicleType;
                objUpdateSeriesparams[1] = objVEHICLE_TYPE;

                DB2Parameter objVEHICLE_NO = new DB2Parameter("VEHICLE_NO", DB2Type.VarChar, 200);
                objVEHICLE_NO.Direction = ParameterDirection.Input;
                objVEHICLE_NO.Value = vehicleNo;
                objUpdateSeriesparams[2] = objVEHICLE_NO;

                DB2Parameter objTRANSPORTER_ID = new DB2Parameter("TRANSPORTER_ID", DB2Type.VarChar, 500);
                objTRANSPORTER_ID.Direction = ParameterDirection.Input;
                objTRANSPORTER_ID.Value = transporterId;
                objUpdateSeriesparams[3] = objTRANSPORTER_ID;

                DB2Parameter objTRANSDOC_DATE = new DB2Parameter("TRANSDOC_DATE", DB2Type.Date, 50);
                objTRANSDOC_DATE.Direction = ParameterDirection.Input;
                // The input order here is year-month-day, the reverse of the response dates. A
                // four-digit year such as 2031 becomes 31 after the day and the culture's month
                // abbreviation. The "-" in this pattern is literal, so unlike the "/" patterns it
                // does not depend on the culture's date separator. Parsing is outside any try, so
                // a malformed value throws FormatException to the caller.
                objTRANSDOC_DATE.Value = transDocDate != null ? DateTime.ParseExact(transDocDate, "yyyy-MM-dd", CultureInfo.CurrentCulture).ToString("dd-MMM-yy") : null;
                objUpdateSeriesparams[4] = objTRANSDOC_DATE;

                DB2Parameter objTRANS_MODE = new DB2Parameter("TRANS_MODE", DB2Type.VarChar, 500);
                objTRANS_MODE.Direction = ParameterDirection.Input;
                objTRANS_MODE.Value = transMode;
                objUpdateSeriesparams[5] = objTRANS_MODE;

                DB2Parameter objTRANSDOC_NO = new DB2Parameter("TRANSDOC_NO", DB2Type.VarChar, 500);
                objTRANSDOC_NO.Direction = ParameterDirection.Input;
                objTRANSDOC_NO.Value = transDocNo;
                objUpdateSeriesparams[6] = objTRANSDOC_NO;

                DB2Parameter objDOC_NO = new DB2Parameter("DOC_NO", DB2Type.VarChar, 500);
                objDOC_NO.Direction = ParameterDirection.Input;
                objDOC_NO.Value = DocNo;
                objUpdateSeriesparams[7] = objDOC_NO;

            }
            else if (Databasetype == "SQLServer")
            {
                SqlParameter objTRANSPORTER_NAME = new SqlParameter("TRANSPORTER_NAME", SqlDbType.VarChar, 200);
                objTRANSPORTER_NAME.Direction = ParameterDirection.Input;
                objTRANSPORTER_NAME.Value = transporterName;
                objUpdateSeriesparams[0] = objTRANSPORTER_NAME;

                SqlParameter objVEHICLE_TYPE = new SqlParameter("VEHICLE_TYPE", SqlDbType.VarChar, 4000);
                objVEHICLE_TYPE.Direction = ParameterDirection.Input;
                objVEHICLE_TYPE.Value = vehicleType;
                objUpdateSeriesparams[1] = objVEHICLE_TYPE;

                SqlParameter objVEHICLE_NO = new SqlParameter("VEHICLE_NO", SqlDbType.VarChar, 200);
                objVEHICLE_NO.Direction = ParameterDirection.Input;
                objVEHICLE_NO.Value = vehicleNo;
                objUpdateSeriesparams[2] = objVEHICLE_NO;

                SqlParameter objTRANSPORTER_ID = new SqlParameter("TRANSPORTER_ID", SqlDbType.VarChar, 500);
                objTRANSPORTER_ID.Direction = ParameterDirection.Input;
                objTRANSPORTER_ID.Value = transporterId;
                objUpdateSeriesparams[3] = objTRANSPORTER_ID;

                SqlParameter objTRANSDOC_DATE = new SqlParameter("TRANSDOC_DATE", SqlDbType.Date, 50);
                objTRANSDOC_DATE.Direction = ParameterDirection.Input;
                // Same parse and null rule as the DB2 branch, here into a parameter declared
                // SqlDbType.Date.
                objTRANSDOC_DATE.Value = transDocDate != null ? DateTime.ParseExact(transDocDate, "yyyy-MM-dd", CultureInfo.CurrentCulture).ToString("dd-MMM-yy") : null; 
                objUpdateSeriesparams[4] = objTRANSDOC_DATE;

                SqlParameter objTRANS_MODE = new SqlParameter("TRANS_MODE", SqlDbType.VarChar, 500);
                objTRANS_MODE.Direction = ParameterDirection.Input;
                objTRANS_MODE.Value = transMode;
                objUpdateSeriesparams[5] = objTRANS_MODE;

                SqlParameter objTRANSDOC_NO = new SqlParameter("TRANSDOC_NO", SqlDbType.VarChar, 500);
                objTRANSDOC_NO.Direction = ParameterDirection.Input;
                objTRANSDOC_NO.Value = transDocNo;
                objUpdateSeriesparams[6] = objTRANSDOC_NO;

                SqlParameter objDOC_NO = new SqlParameter("DOC_NO", SqlDbType.VarChar, 500);
                objDOC_NO.Direction = ParameterDirection.Input;
                objDOC_NO.Value = DocNo;
                objUpdateSeriesparams[7] = objDOC_NO;

            }
            else if (Databasetype == "Oracle")
            {
                OracleParameter objTRANSPORTER_NAME = new OracleParameter("TRANSPORTER_NAME", OracleDbType.Varchar2, 200);
                objTRANSPORTER_NAME.Direction = ParameterDirection.Input;
                objTRANSPORTER_NAME.Value = transporterName;
                objUpdateSeriesparams[0] = objTRANSPORTER_NAME;

                OracleParameter objVEHICLE_TYPE = new OracleParameter("VEHICLE_TYPE", OracleDbType.Varchar2, 4000);
                objVEHICLE_TYPE.Direction = ParameterDirection.Input;
                objVEHICLE_TYPE.Value = vehicleType;
                objUpdateSeriesparams[1] = objVEHICLE_TYPE;

                OracleParameter objVEHICLE_NO = new OracleParameter("VEHICLE_NO", OracleDbType.Varchar2, 200);
                objVEHICLE_NO.Direction = ParameterDirection.Input;
                objVEHICLE_NO.Value = vehicleNo;
                objUpdateSeriesparams[2] = objVEHICLE_NO;

                OracleParameter objTRANSPORTER_ID = new OracleParameter("TRANSPORTER_ID", OracleDbType.Varchar2, 500);
                objTRANSPORTER_ID.Direction = ParameterDirection.Input;
                objTRANSPORTER_ID.Value = transporterId;
                objUpdateSeriesparams[3] = objTRANSPORTER_ID;

                OracleParameter objTRANSDOC_DATE = new OracleParameter("TRANSDOC_DATE", OracleDbType.Date, 50);
                objTRANSDOC_DATE.Direction = ParameterDirection.Input;
                objTRANSDOC_DATE.Value = transDocDate != null ? DateTime.ParseExact(transDocDate, "yyyy-MM-dd", CultureInfo.CurrentCulture).ToString("dd-MMM-yy") : null; 
                objUpdateSeriesparams[4] = objTRANSDOC_DATE;

                OracleParameter objTRANS_MODE = new OracleParameter("TRANS_MODE", OracleDbType.Varchar2, 500);
                objTRANS_MODE.Direction = ParameterDirection.Input;
                objTRANS_MODE.Value = transMode;
                objUpdateSeriesparams[5] = objTRANS_MODE;

                OracleParameter objTRANSDOC_NO = new OracleParameter("TRANSDOC_NO", OracleDbType.Varchar2, 500);
                objTRANSDOC_NO.Direction = ParameterDirection.Input;
                objTRANSDOC_NO.Value = transDocNo;
                objUpdateSeriesparams[6] = objTRANSDOC_NO;

                OracleParameter objDOC_NO = new OracleParameter("DOC_NO", OracleDbType.Varchar2, 500);
                objDOC_NO.Direction = ParameterDirection.Input;
                objDOC_NO.Value = DocNo;
                objUpdateSeriesparams[7] = objDOC_NO;

            }
            // The connection opens after the parameters are built, so a date that does not parse
            // leaves none open.
            IDbConnection con = objSqlQueries.FunPubOpenConnection();
            // The close call comes after the catch, so it runs both after success and after a
            // logged failure.
            try
            {
                 sucess = objSqlQueries.FunPubIntExecuteNonQuery(con, "SP_UPDATE_TRANSPORT_MODE", objUpdateSeriesparams, "SP");
            }
            catch (Exception ex) { LogMessages.LogMessage("ClsDataCollection objSqlQueries.FunPubIntExecuteNonQuery UpdateStatus() Status", ex, AppLogfilepath); }
            objSqlQueries.FunPubCloseConnection(con);
            return sucess;
        }
        /// <summary>
        /// Lists errors for the session's plant from SP_SELECT_ERRORS. DOC_NUMBER is the fixed
        /// integer 23 rather than a caller value. The plant code is read before the try, so a
        /// missing session value throws to the caller.
        /// </summary>
        public DataTable FillErrorDetails()
        {
            string Databasetype = ConfigurationSettings.AppSettings["DatabaseType"];
            ClsSqlQueries objSqlQueries = new ClsSqlQueries();
            DataTable objResTable = new DataTable();
            IDbDataParameter[] objSelectParams = new IDbDataParameter[2];
            if (Databasetype == "DB2")
            {
                DB2Parameter objDOCNUMBER = new DB2Parameter("DOC_NUMBER", DB2Type.Integer, 25);
                objDOCNUMBER.Direction = ParameterDirection.Input;
                objDOCNUMBER.Value = 23;
                objSelectParams[0] = objDOCNUMBER;

                DB2Parameter objPlantCode = new DB2Parameter("PlantCode", DB2Type.VarChar, 15);
                objPlantCode.Direction = ParameterDirection.Input;
                objPlantCode.Value = HttpContext.Current.Session["PlantCode"].ToString();
                objSelectParams[1] = objPlantCode;
            }
            else if (Databasetype == "SQLServer")
            {
                SqlParameter objDOCNUMBER = new SqlParameter("DOC_NUMBER", SqlDbType.Int, 25);
                objDOCNUMBER.Direction = ParameterDirection.Input;
                objDOCNUMBER.Value = 23;
                objSelectParams[0] = objDOCNUMBER;

                SqlParameter objPlantCode = new SqlParameter("PlantCode", SqlDbType.VarChar, 15);
                objPlantCode.Direction = ParameterDirection.Input;
                objPlantCode.Value = HttpContext.Current.Session["PlantCode"].ToString();
                objSelectParams[1] = objPlantCode;
            }
            else if (Databasetype == "Oracle")
            {
                OracleParameter objDOCUMENT = new OracleParameter("DOC_NUMBER", OracleDbType.Int32, 25);
                objDOCUMENT.Direction = ParameterDirection.Input;
                objDOCUMENT.Value = 23;
                objSelectParams[0] = objDOCUMENT;

                OracleParameter objPlantCode = new OracleParameter("PlantCode", OracleDbType.Varchar2, 15);
                objPlantCode.Direction = ParameterDirection.Input;
                objPlantCode.Value = HttpContext.Current.Session["PlantCode"].ToString();
                objSelectParams[1] = objPlantCode;
            }
            try
            {
                if (Databasetype == "Oracle")
                {
                    objResTable = objSqlQueries.FunPubStaReturnDataTable("SP_SELECT_ERRORS", objSelectParams, "eway_bill_Out", "SP");
                }
                else
                {
                    objResTable = objSqlQueries.FunPubStaReturnDataTable("SP_SELECT_ERRORS", objSelectParams, "SP");
                }
            }
            catch (Exception ex) { LogMessages.LogMessage("ClsDataCollection FillErrorDetails() Status", ex, AppLogfilepath); }
            finally { }
            return objResTable;
        }

        /// <summary>
        /// Returns errors for one document through SP_SELECT_DOC_ERRORS. Here DOC_NUMBER is the
        /// caller's string, declared 25 characters, rather than the integer 23 sent by
        /// FillErrorDetails.
        /// </summary>
        public DataTable FillErrorDocDetails(string DocNumber)
        {
            string Databasetype = ConfigurationSettings.AppSettings["DatabaseType"];
            ClsSqlQueries objSqlQueries = new ClsSqlQueries();
            DataTable objResTable = new DataTable();
            IDbDataParameter[] objSelectParams = new IDbDataParameter[1];
            if (Databasetype == "DB2")
            {
                DB2Parameter objDOCNUMBER = new DB2Parameter("DOC_NUMBER", DB2Type.VarChar, 25);
                objDOCNUMBER.Direction = ParameterDirection.Input;
                objDOCNUMBER.Value = DocNumber;
                objSelectParams[0] = objDOCNUMBER;

                
            }
            else if (Databasetype == "SQLServer")
            {
                SqlParameter objDOCNUMBER = new SqlParameter("DOC_NUMBER", SqlDbType.VarChar, 25);
                objDOCNUMBER.Direction = ParameterDirection.Input;
                objDOCNUMBER.Value = DocNumber;
                objSelectParams[0] = objDOCNUMBER;

               
            }
            else if (Databasetype == "Oracle")
            {
                OracleParameter objDOCUMENT = new OracleParameter("DOC_NUMBER", OracleDbType.Varchar2, 25);
                objDOCUMENT.Direction = ParameterDirection.Input;
                objDOCUMENT.Value = DocNumber;
                objSelectParams[0] = objDOCUMENT;

               
            }
            try
            {
                if (Databasetype == "Oracle")
                {
                    objResTable = objSqlQueries.FunPubStaReturnDataTable("SP_SELECT_DOC_ERRORS", objSelectParams, "eway_bill_Out", "SP");
                }
                else
                {
                    objResTable = objSqlQueries.FunPubStaReturnDataTable("SP_SELECT_DOC_ERRORS", objSelectParams, "SP");
                }
            }
            catch (Exception ex) { LogMessages.LogMessage("ClsDataCollection FillErrorDetails() Status", ex, AppLogfilepath); }
            finally { }
            return objResTable;
        }
        /// <summary>
        /// Builds a DataSet whose first table holds the document's details from
        /// SP_SELECT_DOC_Details and whose second holds its products from GetProductDetails, in
        /// that order. If the details query throws, neither table is added and an empty DataSet is
        /// returned after logging.
        /// </summary>
        public DataSet GetEwayBillDetails(string DocNumber)
        {
            string Databasetype = ConfigurationSettings.AppSettings["DatabaseType"];
            ClsSqlQueries objSqlQueries = new ClsSqlQueries();
            // Replaced by the query result below. This initial table is only what would remain if
            // the query threw, and in that case it is not added to the DataSet.
            DataTable objResTable = new DataTable();
            DataTable prdTable = new DataTable();
            IDbDataParameter[] objSelectParams = new IDbDataParameter[1];
            DataSet objds = new DataSet();
            if (Databasetype == "DB2")
            {
                DB2Parameter objDOCNUMBER = new DB2Parameter("DOC_NUMBER", DB2Type.VarChar, 20);
                objDOCNUMBER.Direction = ParameterDirection.Input;
                objDOCNUMBER.Value = DocNumber;
                objSelectParams[0] = objDOCNUMBER;

            }
            else if (Databasetype == "SQLServer")
            {
                SqlParameter objDOCNUMBER = new SqlParameter("DOC_NUMBER", SqlDbType.VarChar, 20);
                objDOCNUMBER.Direction = ParameterDirection.Input;
                objDOCNUMBER.Value = DocNumber;
                objSelectParams[0] = objDOCNUMBER;
            }
            else if (Databasetype == "Oracle")
            {
                OracleParameter objDOCUMENT = new OracleParameter("DOC_NUMBER", OracleDbType.Varchar2, 20);
                objDOCUMENT.Direction = ParameterDirection.Input;
                objDOCUMENT.Value = DocNumber;
                objSelectParams[0] = objDOCUMENT;
            }
            try
            {
                if (Databasetype == "Oracle")
                {
                    objResTable = objSqlQueries.FunPubStaReturnDataTable("SP_SELECT_DOC_Details", objSelectParams, "eway_bill_Out", "SP");
                }
                else
                {
                    objResTable = objSqlQueries.FunPubStaReturnDataTable("SP_SELECT_DOC_Details", objSelectParams, "SP");
                }
                // GetProductDetails catches its own errors, so a failed product query still yields
                // an empty second table instead of stopping this method.
                prdTable = GetProductDetails(DocNumber);
                // Added only after both queries have returned, so position 0 holds the details and
                // position 1 the products.
                objds.Tables.Add(objResTable);
                objds.Tables.Add(prdTable);
            }
            catch (Exception ex) { LogMessages.LogMessage("ClsDataCollection FillErrorDetails() Status", ex, AppLogfilepath); }
            finally { }
            return objds;
        }
        /// <summary>
        /// Returns the products of one document from SP_SELECT_PRODUCT. On Oracle the output name
        /// is PRODUCT_BILL_OUT, not the eway_bill_Out used by the other document reads.
        /// </summary>
        public DataTable GetProductDetails(string DocNumber)
        {
            string Databasetype = ConfigurationSettings.AppSettings["DatabaseType"];
            ClsSqlQueries objSqlQueries = new ClsSqlQueries();
            DataTable objResTable = new DataTable();
            IDbDataParameter[] objSelectParams = new IDbDataParameter[1];
            if (Databasetype == "DB2")
            {
                DB2Parameter objDOCNUMBER = new DB2Parameter("DOC_NUMBER", DB2Type.VarChar, 20);
                objDOCNUMBER.Direction = ParameterDirection.Input;
                objDOCNUMBER.Value = DocNumber;
                objSelectParams[0] = objDOCNUMBER;

            }
            else if (Databasetype == "SQLServer")
            {
                SqlParameter objDOCNUMBER = new SqlParameter("DOC_NUMBER", SqlDbType.VarChar, 20);
                objDOCNUMBER.Direction = ParameterDirection.Input;
                objDOCNUMBER.Value = DocNumber;
                objSelectParams[0] = objDOCNUMBER;
            }
            else if (Databasetype == "Oracle")
            {
                OracleParameter objDOCUMENT = new OracleParameter("DOC_NUMBER", OracleDbType.Varchar2, 20);
                objDOCUMENT.Direction = ParameterDirection.Input;
                objDOCUMENT.Value = DocNumber;
                objSelectParams[0] = objDOCUMENT;
            }
            try
            {
                if (Databasetype == "Oracle")
                {
                    objResTable = objSqlQueries.FunPubStaReturnDataTable("SP_SELECT_PRODUCT", objSelectParams, "PRODUCT_BILL_OUT", "SP");
                }
                else
                {
                    objResTable = objSqlQueries.FunPubStaReturnDataTable("SP_SELECT_PRODUCT", objSelectParams, "SP");
                }
            }
            catch (Exception ex) { LogMessages.LogMessage("ClsDataCollection FillErrorDetails() Status", ex, AppLogfilepath); }
            finally { }
            return objResTable;
        }
        /// <summary>
        /// Returns errors for several documents in one call. DocNos is a single string, declared
        /// 8000 characters, passed unchanged to SP_SELECT_DOCS_ERRORS.
        /// </summary>
        public DataTable FillErrorDetailsForDocs(string DocNos)
        {
            string Databasetype = ConfigurationSettings.AppSettings["DatabaseType"];
            ClsSqlQueries objSqlQueries = new ClsSqlQueries();
            DataTable objResTable = new DataTable();
            IDbDataParameter[] objSelectParams = new IDbDataParameter[1];
            if (Databasetype == "DB2")
            {
                DB2Parameter objDOCNUMBER = new DB2Parameter("DOC_NUMBER", DB2Type.VarChar, 8000);
                objDOCNUMBER.Direction = ParameterDirection.Input;
                objDOCNUMBER.Value = DocNos;
                objSelectParams[0] = objDOCNUMBER;


            }
            else if (Databasetype == "SQLServer")
            {
                SqlParameter objDOCNUMBER = new SqlParameter("DOC_NUMBER", SqlDbType.VarChar, 8000);
                objDOCNUMBER.Direction = ParameterDirection.Input;
                objDOCNUMBER.Value = DocNos;
                objSelectParams[0] = objDOCNUMBER;


            }
            else if (Databasetype == "Oracle")
            {
                OracleParameter objDOCUMENT = new OracleParameter("DOC_NUMBER", OracleDbType.Varchar2, 8000);
                objDOCUMENT.Direction = ParameterDirection.Input;
                objDOCUMENT.Value = DocNos;
                objSelectParams[0] = objDOCUMENT;


            }
            try
            {
                if (Databasetype == "Oracle")
                {
                    objResTable = objSqlQueries.FunPubStaReturnDataTable("SP_SELECT_DOCS_ERRORS", objSelectParams, "eway_bill_Out", "SP");
                }
                else
                {
                    objResTable = objSqlQueries.FunPubStaReturnDataTable("SP_SELECT_DOCS_ERRORS", objSelectParams, "SP");
                }
            }
            catch (Exception ex) { LogMessages.LogMessage("ClsDataCollection FillErrorDetails() Status", ex, AppLogfilepath); }
            finally { }
            return objResTable;
        }
        /// <summary>
        /// Returns errors for the session's plant within a date range from SP_VIEW_ERRORS. The
        /// dates are sent as dd-MMM-yyyy text, and PlantCode is read before the try, as in the
        /// two-argument GetGeneratedBillResponse.
        /// </summary>
        public DataTable ViewError(DateTime FromDate, DateTime ToDate)
        {
            string Databasetype = ConfigurationSettings.AppSettings["DatabaseType"];
            ClsSqlQueries objSqlQueries = new ClsSqlQueries();
            DataTable objResTable = new DataTable();
            IDbDataParameter[] objSelectParams = new IDbDataParameter[3];
            if (Databasetype == "DB2")
            {
                DB2Parameter objFROMDATE = new DB2Parameter("FROMDATE", DB2Type.Date, 15);
                objFROMDATE.Direction = ParameterDirection.Input;
                objFROMDATE.Value = FromDate.ToString("dd-MMM-yyyy");
                objSelectParams[0] = objFROMDATE;

                DB2Parameter objTODATE = new DB2Parameter("TODATE", DB2Type.Date, 15);
                objTODATE.Direction = ParameterDirection.Input;
                objTODATE.Value = ToDate.ToString("dd-MMM-yyyy");
                objSelectParams[1] = objTODATE;

                DB2Parameter objPlantCode = new DB2Parameter("PlantCode", DB2Type.VarChar, 15);
                objPlantCode.Direction = ParameterDirection.Input;
                // Outside the try: a request without a session or without PlantCode throws to the
                // caller before any query runs.
                objPlantCode.Value = HttpContext.Current.Session["PlantCode"].ToString();
                objSelectParams[2] = objPlantCode;

            }
            else if (Databasetype == "SQLServer")
            {
                SqlParameter objFROMDATE = new SqlParameter("FROMDATE", SqlDbType.Date, 15);
                objFROMDATE.Direction = ParameterDirection.Input;
                objFROMDATE.Value = FromDate.ToString("dd-MMM-yyyy");
                objSelectParams[0] = objFROMDATE;

                SqlParameter objTODATE = new SqlParameter("TODATE", SqlDbType.Date, 15);
                objTODATE.Direction = ParameterDirection.Input;
                objTODATE.Value = ToDate.ToString("dd-MMM-yyyy");
                objSelectParams[1] = objTODATE;

                SqlParameter objPlantCode = new SqlParameter("PlantCode", SqlDbType.VarChar, 15);
                objPlantCode.Direction = ParameterDirection.Input;
                objPlantCode.Value = HttpContext.Current.Session["PlantCode"].ToString();
                objSelectParams[2] = objPlantCode;

            }
            else if (Databasetype == "Oracle")
            {
                OracleParameter objFROMDATE = new OracleParameter("FROMDATE", OracleDbType.Date, 15);
                objFROMDATE.Direction = ParameterDirection.Input;
                objFROMDATE.Value = FromDate.ToString("dd-MMM-yyyy");
                objSelectParams[0] = objFROMDATE;

                OracleParameter objTODATE = new OracleParameter("TODATE", OracleDbType.Date, 15);
                objTODATE.Direction = ParameterDirection.Input;
                objTODATE.Value = ToDate.ToString("dd-MMM-yyyy");
                objSelectParams[1] = objTODATE;

                OracleParameter objPlantCode = new OracleParameter("PlantCode", OracleDbType.Varchar2, 15);
                objPlantCode.Direction = ParameterDirection.Input;
                objPlantCode.Value = HttpContext.Current.Session["PlantCode"].ToString();
                objSelectParams[2] = objPlantCode;

            }
            try
            {
                if (Databasetype == "Oracle")
                {
                    objResTable = objSqlQueries.FunPubStaReturnDataTable("SP_VIEW_ERRORS", objSelectParams, "eway_bill_Out", "SP");
                }
                else
                {
                    objResTable = objSqlQueries.FunPubStaReturnDataTable("SP_VIEW_ERRORS", objSelectParams, "SP");
                }
            }
            catch (Exception ex) { LogMessages.LogMessage("ClsDataCollection GetGeneratedBillResponse() Status", ex, AppLogfilepath); }
            // Empty when the procedure returns no rows or when the call threw and was logged.
            return objResTable;
        }
    }
}
