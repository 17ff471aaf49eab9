/*
 * Loads lookup data for dropdowns through ClsSqlQueries, and also serves as the row type for
 * invoice types. The DatabaseType app setting picks DB2, SQL Server or Oracle parameter types.
 * GetInvoiceType maps each row of SP_GETACTIVEINVOICETYPE to a new ClsInvoiceType,
 * FillDropDwonVehicleType returns the raw table from sp_select_Vehicle_type, and getRole finds a
 * role id in ClsUser's user list. Both database methods open a connection first, log any exception
 * to the file at AppLogfilepath instead of throwing it, and close the connection in finally. A
 * failed query therefore yields an empty or partial list, or an empty table, rather than an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using CommonClass;
using System.Security.Cryptography;
using iDealLogger;
using System.Management;
using Microsoft.Win32;
using IBM.Data.DB2;
using Oracle.DataAccess.Client;

namespace lordeTo.Models
{
    public class ClsInvoiceType
    {
        /// <summary>
        /// Gets the get invoice type list.
        /// </summary>
        /// <returns></returns>
        public List<ClsInvoiceType> GetInvoiceType()
        {
            // The setting is read on each call and must equal "DB2", "SQLServer" or "Oracle"
            // exactly, since the comparison is case-sensitive. With any other value no branch runs
            // and the single parameter slot stays null.
            string dbtypestr = ConfigurationSettings.AppSettings["DatabaseType"];
            ClsSqlQueries objclssqlqueries = new ClsSqlQueries();
            DataTable DtGetData = new DataTable();
            List<ClsInvoiceType> invList = new List<ClsInvoiceType>();
            IDbDataParameter[] objpm = new IDbDataParameter[1];

            // The connection is opened outside the try, so a failure to open it propagates to the
            // caller instead of reaching the logging handler below.
            IDbConnection conn = objclssqlqueries.FunPubOpenConnection();

            #region [Parameters]

            if (dbtypestr == "DB2")
            {

                // Each branch builds the same input, DOC_NUMBER with the fixed value 23, using
                // only that provider's own parameter type.
                DB2Parameter param1 = new DB2Parameter("DOC_NUMBER", IBM.Data.DB2.DB2Type.Integer, 5);
                param1.Direction = ParameterDirection.Input;
                param1.Value = 23;
                objpm[0] = param1;

            }
            else if (dbtypestr == "SQLServer")
            {


                SqlParameter param1 = new SqlParameter("DOC_NUMBER", SqlDbType.Int, 5);
                param1.Direction = ParameterDirection.Input;
                param1.Value = 23;
                objpm[0] = param1;
            }
            else if (dbtypestr == "Oracle")
            {

                OracleParameter param1 = new OracleParameter("DOC_NUMBER", OracleDbType.Int32, 5);
                param1.Direction = ParameterDirection.Input;
                param1.Value = 23;
                objpm[0] = param1;
            }

            #endregion

            try
            {
                // Oracle gets the extra argument "INVOICETYPE" in the four-argument overload,
                // while the other databases use the three-argument call.
                if (dbtypestr == "Oracle")
                {
                    DtGetData = objclssqlqueries.FunPubStaReturnDataTable("SP_GETACTIVEINVOICETYPE", objpm, "INVOICETYPE", "SP");
                }
                else
                {
                    DtGetData = objclssqlqueries.FunPubStaReturnDataTable("SP_GETACTIVEINVOICETYPE", objpm, "SP");

                }

                // Columns are read by position: 0 is the id, 1 the name, and 2 an integer flag
                // where only 1 means active. For example, a row (4, "Tax", 1) becomes Id 4, Name
                // "Tax", Status true, and a flag of 0 or 2 gives false. If a conversion throws,
                // the loop stops and the rows already added are still returned.
                if (DtGetData.Rows.Count > 0)
                {

                    foreach (DataRow drow in DtGetData.Rows)
                    {
                        ClsInvoiceType c = new ClsInvoiceType();
                        c.Id = Convert.ToInt32(drow[0]);
                        c.Name = Convert.ToString(drow[1]);
                        if (Convert.ToInt32(drow[2]) == 1)
                            c.Status = true;
                        else
                            c.Status = false;
                        invList.Add(c);

                    }


                }
            }
            catch (Exception ex)
            {
                // The log label reads "ClsDataCollection GetInvoiceType()", and that is the text
                // to search for in the log file.
                LogMessages.LogMessage("ClsDataCollection GetInvoiceType() Status", ex, AppLogfilepath);
            }
            finally
            {
                // The connection is closed on success and on a logged failure alike.
                conn.Close();
            }

            return invList;
        }

        /// <summary>
        /// Gets the get role.
        /// </summary>
        /// <param name="EmailId">The email identifier.</param>
        /// <returns></returns>
        public int getRole(string EmailId)
        {



            // Loads the full user list and filters it in memory by exact, case-sensitive email
            // match. If several users match, the last one's RoleId wins, and with no match the
            // result stays 0.
            ClsUser clsUser = new ClsUser();
            List<ClsUser> lstClsUser = clsUser.GetUserList();
            var result = from u in lstClsUser
                         where u.EmaiId == EmailId
                         select u;
            int roleId = 0;

            foreach (ClsUser dr in result)
            {

                roleId = Convert.ToInt32(dr.RoleId);
            }
            return roleId;

        }

        /// <summary>
        /// Gets the fill drop down vehicle type.
        /// </summary>
        /// <returns></returns>
        public DataTable FillDropDwonVehicleType()
        {
            string dbtypestr = ConfigurationSettings.AppSettings["DatabaseType"];
            ClsSqlQueries objclssqlqueries = new ClsSqlQueries();
            DataTable DtGetData = new DataTable();
            IDbDataParameter[] objpm = new IDbDataParameter[1];

            IDbConnection conn = objclssqlqueries.FunPubOpenConnection();

            #region [Parameters]


            // Uses the same provider switch as GetInvoiceType, here with the one input ewaybillid
            // fixed at 23.
            if (dbtypestr == "DB2")
            {

                DB2Parameter param1 = new DB2Parameter("ewaybillid", IBM.Data.DB2.DB2Type.Integer, 5);
                param1.Direction = ParameterDirection.Input;
                param1.Value = 23;
                objpm[0] = param1;

            }
            else if (dbtypestr == "SQLServer")
            {

                SqlParameter param1 = new SqlParameter("ewaybillid", SqlDbType.Int, 5);
                param1.Direction = ParameterDirection.Input;
                param1.Value = 23;
                objpm[0] = param1;
            }
            else if (dbtypestr == "Oracle")
            {

                OracleParameter param1 = new OracleParameter("ewaybillid", OracleDbType.Int32, 5);
                param1.Direction = ParameterDirection.Input;
                param1.Value = 23;
                objpm[0] = param1;
            }

            #endregion



            try
            {
                if (dbtypestr == "Oracle")
                {
                    // On Oracle the extra argument passed is "eway_bill_Out".
                    DtGetData = objclssqlqueries.FunPubStaReturnDataTable("sp_select_Vehicle_type", objpm, "eway_bill_Out", "SP");
                }
                else
                {
                    DtGetData = objclssqlqueries.FunPubStaReturnDataTable("sp_select_Vehicle_type", objpm, "SP");

                }


            }
            catch (Exception ex)
            {
                // After a logged failure the method returns DtGetData as it stands, which is the
                // empty table created above if the query threw before assignment.
                LogMessages.LogMessage("ClsDataCollection FillDropDwonVehicleType() Status", ex, AppLogfilepath);
            }
            finally
            {
                conn.Close();
            }



            return DtGetData;
        }


        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public int Id { get; set; }
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }
        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        public bool Status { get; set; }


        /// <summary>
        /// Gets or sets from date.
        /// </summary>
        /// <value>
        /// From date.
        /// </value>
        public DateTime FromDate { get; set; }

        /// <summary>
        /// Gets or sets to date.
        /// </summary>
        /// <value>
        /// To date.
        /// </value>
        public DateTime ToDate { get; set; }
        /// <summary>
        /// Gets or sets the prop public en sel item invoice type.
        /// </summary>
        /// <value>
        /// The prop public en sel item invoice type.
        /// </value>
        public IEnumerable<SelectListItem> PropPubEnSelItmInvoiceType { get; set; }

        /// <summary>
        /// The app logfilepath
        /// </summary>
        string AppLogfilepath = iDealLogger.Logger.GetFilePath(ConfigurationSettings.AppSettings["LogDir"]);

    }
}
