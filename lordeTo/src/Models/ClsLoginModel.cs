/*
 * Binds the login form's two required fields, LoginId and Password, with display names and a
 * password data type for MVC validation, and records a login through Sp_Update_LoginDetails.
 * UpdateUserLoginDetails builds three input parameters for the provider named by the DatabaseType
 * setting and opens a connection through ClsSqlQueries. It then runs the procedure, logs any
 * exception to the file at AppLogfilepath without rethrowing it, and closes the connection in
 * finally.
 */
using CommonClass;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Configuration;
using iDealLogger;
using System;
using IBM.Data.DB2;
using Oracle.DataAccess.Client;

namespace lordeTo.Models
{
    public class ClsLoginModel
    {
        /// <summary>
        /// Read once, when an instance is created, so a configuration change affects only models
        /// built afterwards. A value other than "DB2", "SQLServer" or "Oracle" matches no branch in
        /// UpdateUserLoginDetails.
        /// </summary>
        string dbtypestr = ConfigurationSettings.AppSettings["DatabaseType"];
        /// <summary>
        /// The Login identifier
        /// </summary>
        private string _LoginId;
        /// <summary>
        /// The password
        /// </summary>
        private string _Password;

        /// <summary>
        /// Gets or sets the login identifier.
        /// </summary>
        /// <value>
        /// The login identifier.
        /// </value>
        [Required(ErrorMessage = "* Required")]
        [DisplayName("Login-Id")]
        public string LoginId
        {
            get { return _LoginId; }
            set { _LoginId = value; }
        }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        [Required(ErrorMessage = "* Required")]
        [DataType(DataType.Password)]
        [DisplayName("Password")]
        public string Password
        {
            get { return _Password; }
            set { _Password = value; }
        }

        /// <summary>
        /// The app logfilepath
        /// </summary>
        string AppLogfilepath = iDealLogger.Logger.GetFilePath(ConfigurationSettings.AppSettings["LogDir"]);


        /// <summary>
        /// Updates the user login details.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="emailId">The email identifier.</param>
        /// <param name="companyId">The company identifier.</param>
        public void UpdateUserLoginDetails(string token, string emailId, string companyId)
        {
            ClsSqlQueries objclssqlqueries = new ClsSqlQueries();
            // The three slots are filled by position. On DB2 and SQL Server the order is token,
            // emailId, companyId. With an unmatched DatabaseType all three stay null.
            IDbDataParameter[] objpm = new IDbDataParameter[3];



            #region [Parameters]

            if (dbtypestr == "DB2")
            {

                // DB2 names the token parameter Logintoken with size 8000 and allows 50 characters
                // for companyId. SQL Server and Oracle name it token with size 250 and give
                // companyId 20.
                DB2Parameter param1 = new DB2Parameter("Logintoken", IBM.Data.DB2.DB2Type.VarChar, 8000);
                param1.Direction = ParameterDirection.Input;
                param1.Value = token;
                objpm[0] = param1;

                DB2Parameter param2 = new DB2Parameter("emailId", IBM.Data.DB2.DB2Type.VarChar, 250);
                param2.Direction = ParameterDirection.Input;
                param2.Value = emailId;
                objpm[1] = param2;

                DB2Parameter param3 = new DB2Parameter("companyId", IBM.Data.DB2.DB2Type.VarChar, 50);
                param3.Direction = ParameterDirection.Input;
                param3.Value = companyId;
                objpm[2] = param3;

            }
            else if (dbtypestr == "SQLServer")
            {


                SqlParameter param1 = new SqlParameter("token", SqlDbType.VarChar, 250);
                param1.Direction = ParameterDirection.Input;
                param1.Value = token;
                objpm[0] = param1;

                SqlParameter param2 = new SqlParameter("emailId", SqlDbType.VarChar, 250);
                param2.Direction = ParameterDirection.Input;
                param2.Value = emailId;
                objpm[1] = param2;

                SqlParameter param3 = new SqlParameter("companyId", SqlDbType.VarChar, 20);
                param3.Direction = ParameterDirection.Input;
                param3.Value = companyId;
                objpm[2] = param3;
            }
            else if (dbtypestr == "Oracle")
            {

                OracleParameter param1 = new OracleParameter("token", OracleDbType.Varchar2, 250);
                param1.Direction = ParameterDirection.Input;
                param1.Value = token;
                // Oracle fills the slots in a different order: token goes to slot 1 and emailId to
                // slot 0, while companyId stays in slot 2.
                objpm[1] = param1;

                OracleParameter param2 = new OracleParameter("emailId", OracleDbType.Varchar2, 250);
                param2.Direction = ParameterDirection.Input;
                param2.Value = emailId;
                objpm[0] = param2;

                OracleParameter param3 = new OracleParameter("companyId", OracleDbType.Varchar2, 20);
                param3.Direction = ParameterDirection.Input;
                param3.Value = companyId;
                objpm[2] = param3;
            }

            #endregion

            // The connection is opened after the parameters are built and outside the try, so a
            // failure to open it reaches the caller rather than the log.
            IDbConnection conn = objclssqlqueries.FunPubOpenConnection();

            try
            {
                // Both branches pass the same connection, procedure name, parameters and "SP"
                // flag, so the database type does not change the call made here.
                if (dbtypestr == "Oracle")
                {
                    objclssqlqueries.FunPubExecuteNonQuery(conn, "Sp_Update_LoginDetails", objpm, "SP");
                }
                else
                {
                    objclssqlqueries.FunPubExecuteNonQuery(conn, "Sp_Update_LoginDetails", objpm, "SP");
                }





            }
            catch (Exception ex)
            {
                // Failures are logged under the label "ClsDataCollection
                // GetGeneratedBillResponse()". Because the method returns void and does not
                // rethrow, the caller gets no sign that the update failed.
                LogMessages.LogMessage("ClsDataCollection GetGeneratedBillResponse() Status", ex, AppLogfilepath);
            }
            finally
            {
                // The connection is closed whether or not the procedure succeeded.
                conn.Close();
            }
        }
    }
}
