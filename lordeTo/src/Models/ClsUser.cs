/*
 * Loads and changes application users through stored procedures on whichever of Oracle, DB2 or SQL
 * Server the "DatabaseType" app setting names. Every method builds a fresh ClsSqlQueries helper,
 * creates provider-specific parameters in a fixed array order, and calls the same procedure names
 * on all three databases. The one exception is the Oracle plant lookup by city. Read methods
 * return DataTables, or lists of ClsUser objects filled only with the columns that query needs.
 * Write methods open a connection, run a non-query and close it in a finally block. Errors inside
 * the try blocks are logged to the file in AppLogfilepath and swallowed, so callers get an empty
 * table, a partial list or 0 rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;
using CommonClass;
using iDealLogger;
using System.Configuration;
using System.Web.Mvc;
using System.Data.SqlClient;
using System.ComponentModel.DataAnnotations;
using IBM.Data.DB2;
using Oracle.DataAccess.Client;



namespace lordeTo.Models
{
    /// <summary>
    /// Serves as both the user view model, whose properties carry grid and dropdown data, and the
    /// data-access object whose methods fill those properties.
    /// </summary>
    public class ClsUser
    {
        #region properties

        /// <summary>
        /// Filled in GetUserList from the User_ID column, converted to an integer.
        /// </summary>
        private Int32 _UserId;

        public Int32 UserId
        {
            get { return _UserId; }
            set { _UserId = value; }
        }

        private string _UserName;

        public string UserName
        {
            get { return _UserName; }
            set { _UserName = value; }
        }




        private string _isActive;

        /// <summary>
        /// Holds the STATUS column text exactly as the procedure returns it; unlike UserActive, it
        /// is not converted to a bool here.
        /// </summary>
        public string isActive
        {
            get { return _isActive; }
            set { _isActive = value; }
        }

        private string _EmaiId;

        /// <summary>
        /// Email address of the user, read from EMAIL_ID; the same value is the lookup key in
        /// CheckExistUser and RemoveUser.
        /// </summary>
        public string EmaiId
        {
            get { return _EmaiId; }
            set { _EmaiId = value; }
        }

        private string _RoleId;

        /// <summary>
        /// Kept as text; CreateUser and UpdateUser pass it on unchanged as a VarChar of length 20.
        /// </summary>
        public string RoleId
        {
            get { return _RoleId; }
            set { _RoleId = value; }
        }
        private string _Role;

        public string Role
        {
            get { return _Role; }
            set { _Role = value; }
        }
        private string _PlantCode;

        /// <summary>
        /// GetUserList fills this from PLANT_CODE, while GetPlant(string) fills it from a column
        /// named Plant_Id.
        /// </summary>
        public string PlantCode
        {
            get { return _PlantCode; }
            set { _PlantCode = value; }
        }




        private string _PlantName;

        public string PlantName
        {
            get { return _PlantName; }
            set { _PlantName = value; }
        }




        private string _City;

        /// <summary>
        /// Only GetCity sets this property; GetUserList leaves it null.
        /// </summary>
        public string City
        {
            get { return _City; }
            set { _City = value; }
        }





        private string _State;

        public string State
        {
            get { return _State; }
            set { _State = value; }
        }





        private string _StateId;

        public string StateId
        {
            get { return _StateId; }
            set { _StateId = value; }
        }



        private string _CityId;

        public string CityId
        {
            get { return _CityId; }
            set { _CityId = value; }
        }


        private bool _UserActive;

        public bool UserActive
        {
            get { return _UserActive; }
            set { _UserActive = value; }
        }

        /// <summary>
        /// Items for an MVC dropdown; note that the public property name differs from the field
        /// name.
        /// </summary>
        private IEnumerable<SelectListItem> _PubListPlants;

        public IEnumerable<SelectListItem> PropPubListPlants
        {
            get { return _PubListPlants; }
            set { _PubListPlants = value; }
        }

        private IEnumerable<SelectListItem> _PubListCity;

        public IEnumerable<SelectListItem> PropPubListCity
        {
            get { return _PubListCity; }
            set { _PubListCity = value; }
        }



        #endregion

        #region Database
        /// <summary>
        /// Read once per instance, when the object is created, including each ClsUser built inside
        /// the result loops. Comparisons are exact and case-sensitive against "Oracle", "DB2" and
        /// "SQLServer". A missing or different value matches no parameter branch and falls into the
        /// non-Oracle call path.
        /// </summary>
        string dbtypestr = ConfigurationSettings.AppSettings["DatabaseType"];
        /// <summary>
        /// Log file location derived from the "LogDir" app setting; every catch block in this class
        /// writes its exception here.
        /// </summary>
        string AppLogfilepath = Logger.GetFilePath(System.Configuration.ConfigurationSettings.AppSettings["LogDir"]);
        #endregion


        #region UserManagement
        /// <summary>
        /// Runs SP_Get_Users with no parameters and maps each row into a new ClsUser carrying id,
        /// name, status, email, role and plant. Returns an empty list when there are no rows or
        /// when the query or mapping throws.
        /// </summary>
        public List<ClsUser> GetUserList()
        {
            ClsSqlQueries ObjSQLQueries = new ClsSqlQueries();
            DataTable dt = new DataTable();
            // An empty array, not null, so the helper receives a parameter list with zero entries.
            IDbDataParameter[] parameters = { };
            List<ClsUser> detailsList = new List<ClsUser>();
            try
            {

                // The Oracle overload takes an extra name argument before "SP" that the DB2 and
                // SQL Server calls omit.
                if (dbtypestr == "Oracle")
                {
                    dt = ObjSQLQueries.FunPubStaReturnDataTable("SP_Get_Users", parameters, "get_Users", "SP");
                }
                else
                {
                    dt = ObjSQLQueries.FunPubStaReturnDataTable("SP_Get_Users", parameters, "SP");
                }

                // The guard only skips the loop; with zero rows the method returns the empty list
                // created above.
                if (dt.Rows.Count > 0)
                {
                    ClsUser addObj;

                    foreach (DataRow dr in dt.Rows)
                    {
                        addObj = new ClsUser();
                        // A DBNull User_ID becomes an empty string, and Convert.ToInt32 then
                        // throws FormatException. The catch logs it, and the list keeps only the
                        // rows mapped before the failing one.
                        addObj.UserId = Convert.ToInt32(dr["User_ID"].ToString());
                        addObj.UserName = dr["USER_NAME"].ToString();
                        addObj.isActive = dr["STATUS"].ToString();
                        addObj.EmaiId = dr["EMAIL_ID"].ToString();
                        addObj.RoleId = dr["ROLE_ID"].ToString();
                        addObj.Role = dr["ROLE"].ToString();
                        addObj.PlantCode = dr["PLANT_CODE"].ToString();
                        addObj.PlantName = dr["PLANT_NAME"].ToString();
                        detailsList.Add(addObj);
                    }


                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so a failing query looks the same to
                // callers as an empty user table.
                LogMessages.LogMessage("ClsUser GetUserList() Status", ex, AppLogfilepath);
            }
            return detailsList;
        }

        #endregion

        /// <summary>
        /// Returns the raw SP_Get_User_State result; on error the empty DataTable created at the
        /// start comes back, with no columns.
        /// </summary>
        public DataTable GetState()
        {
            ClsSqlQueries ObjSQLQueries = new ClsSqlQueries();
            DataTable ST_TABLE = new DataTable();
            IDbDataParameter[] parameters = { };
            List<ClsUser> detailsList = new List<ClsUser>();
            try
            {
                if (dbtypestr == "Oracle")
                {
                    ST_TABLE = ObjSQLQueries.FunPubStaReturnDataTable("SP_Get_User_State", parameters, "get_UserLoaction", "SP");
                }
                else
                {
                    ST_TABLE = ObjSQLQueries.FunPubStaReturnDataTable("SP_Get_User_State", parameters, "SP");
                }

            }
            catch (Exception ex)
            {
                LogMessages.LogMessage("ClsUser GetState() Status", ex, AppLogfilepath);
            }
            return ST_TABLE;
        }

        /// <summary>
        /// Returns every plant from SP_Get_All_Plant as a raw table; the Oracle call reuses the
        /// same extra name argument as GetState.
        /// </summary>
        public DataTable GetPlant()
        {
            ClsSqlQueries ObjSQLQueries = new ClsSqlQueries();
            DataTable PL_TABLE = new DataTable();
            IDbDataParameter[] parameters = { };
            List<ClsUser> detailsList = new List<ClsUser>();
            try
            {
                if (dbtypestr == "Oracle")
                {
                    PL_TABLE = ObjSQLQueries.FunPubStaReturnDataTable("SP_Get_All_Plant", parameters, "get_UserLoaction", "SP");
                }
                else
                {
                    PL_TABLE = ObjSQLQueries.FunPubStaReturnDataTable("SP_Get_All_Plant", parameters, "SP");
                }

            }
            catch (Exception ex)
            {
                LogMessages.LogMessage("ClsUser GetPlant() Status", ex, AppLogfilepath);
            }
            return PL_TABLE;
        }

        /// <summary>
        /// Builds an in-memory table with a single placeholder row, CityId "0" and City
        /// "--Select--", without touching the database. Both columns are string-typed because no
        /// type is given to Columns.Add.
        /// </summary>
        public DataTable GetCityByDefault()
        {
            DataTable dtCity = new DataTable();
            dtCity.Columns.Add("CityId");
            dtCity.Columns.Add("City");
            dtCity.Rows.Add();
            dtCity.Rows[0]["CityId"] = "0";
            dtCity.Rows[0]["City"] = "--Select--";
            return dtCity;
        }

        /// <summary>
        /// Same shape as GetCityByDefault, but with PlantCode and PlantName columns and the
        /// placeholder code "0".
        /// </summary>
        public DataTable GetPlantByDefault()
        {
            DataTable dtCity = new DataTable();
            dtCity.Columns.Add("PlantCode");
            dtCity.Columns.Add("PlantName");
            dtCity.Rows.Add();
            dtCity.Rows[0]["PlantCode"] = "0";
            dtCity.Rows[0]["PlantName"] = "--Select--";
            return dtCity;
        }


        /// <summary>
        /// Fetches one user's details by id through SP_Get_User_Detail. The id arrives as a string
        /// and is converted to an integer before being bound.
        /// </summary>
        public DataTable DtGetuserDetail(string UserId)
        {
            ClsSqlQueries ObjSQLQueries = new ClsSqlQueries();
            DataTable dt = new DataTable();
            IDbDataParameter[] parameters = new IDbDataParameter[1];

            // Only one of the three branches fills parameters[0]; any other DatabaseType value
            // leaves the slot null.
            if (dbtypestr == "DB2")
            {
                DB2Parameter UserID = new DB2Parameter("UserId", DB2Type.VarChar, 150);
                UserID.Direction = ParameterDirection.Input;
                // Convert.ToInt32 runs outside the try, so a non-numeric id such as "abc" throws
                // FormatException to the caller, while a null string becomes 0. The int is bound
                // to a parameter declared VarChar of length 150.
                UserID.Value = Convert.ToInt32(UserId);
                parameters[0] = UserID;
            }
            else if (dbtypestr == "SQLServer")
            {
                SqlParameter UserID = new SqlParameter("UserId", SqlDbType.VarChar, 150);
                UserID.Direction = ParameterDirection.Input;
                UserID.Value = Convert.ToInt32(UserId);
                parameters[0] = UserID;
            }
            else if (dbtypestr == "Oracle")
            {
                OracleParameter UserID = new OracleParameter("UserId", OracleDbType.Varchar2, 150);
                UserID.Direction = ParameterDirection.Input;
                UserID.Value = Convert.ToInt32(UserId);
                parameters[0] = UserID;
            }
            // Only the database call is guarded; any failure here is logged and an empty table
            // with no columns is returned.
            try
            {
                if (dbtypestr == "Oracle")
                {
                    dt = ObjSQLQueries.FunPubStaReturnDataTable("SP_Get_User_Detail", parameters, "get_UserDetails", "SP");
                }
                else
                {
                    dt = ObjSQLQueries.FunPubStaReturnDataTable("SP_Get_User_Detail", parameters, "SP");
                }
            }
            catch (Exception ex)
            {
                LogMessages.LogMessage("ClsUser DtGetuserDetail() Status", ex, AppLogfilepath);
            }


            return dt;
        }

        /// <summary>
        /// Returns all roles from SP_Get_User_Roles as a raw table, or an empty table on error.
        /// </summary>
        public DataTable GetUserRoles()
        {
            ClsSqlQueries ObjSQLQueries = new ClsSqlQueries();
            DataTable dt = new DataTable();
            IDbDataParameter[] parameters = { };
            try
            {
                if (dbtypestr == "Oracle")
                {
                    dt = ObjSQLQueries.FunPubStaReturnDataTable("SP_Get_User_Roles", parameters, "get_UserRoles", "SP");
                }
                else
                {
                    dt = ObjSQLQueries.FunPubStaReturnDataTable("SP_Get_User_Roles", parameters, "SP");
                }

            }
            catch (Exception ex)
            {
                LogMessages.LogMessage("ClsUser GetUserRoles() Status", ex, AppLogfilepath);
            }
            return dt;
        }

        /// <summary>
        /// Looks up cities for a state name and returns ClsUser objects in which only City is set.
        /// An empty list comes back when nothing matches or on error.
        /// </summary>
        public List<ClsUser> GetCity(string State)
        {
            ClsSqlQueries ObjSQLQueries = new ClsSqlQueries();
            DataTable dt = new DataTable();
            IDbDataParameter[] parameters = new IDbDataParameter[1];
            if (dbtypestr == "DB2")
            {
                // The DB2 parameter is named "State" here, while the SQL Server and Oracle
                // parameters are named "StateName".
                DB2Parameter StateName = new DB2Parameter("State", DB2Type.VarChar, 150);
                StateName.Direction = ParameterDirection.Input;
                StateName.Value = State;
                parameters[0] = StateName;
            }
            else if (dbtypestr == "SQLServer")
            {
                SqlParameter StateName = new SqlParameter("StateName", SqlDbType.VarChar, 150);
                StateName.Direction = ParameterDirection.Input;
                StateName.Value = State;
                parameters[0] = StateName;
            }
            else if (dbtypestr == "Oracle")
            {
                OracleParameter StateName = new OracleParameter("StateName", OracleDbType.Varchar2, 150);
                StateName.Direction = ParameterDirection.Input;
                StateName.Value = State;
                parameters[0] = StateName;
            }
            List<ClsUser> detailsList = new List<ClsUser>();
            try
            {
                if (dbtypestr == "Oracle")
                {
                    dt = ObjSQLQueries.FunPubStaReturnDataTable("SP_Get_CityByState", parameters, "get_UserCity", "SP");
                }
                else
                {
                    dt = ObjSQLQueries.FunPubStaReturnDataTable("SP_Get_CityByState", parameters, "SP");
                }
                // Rows without a City value give an empty string from ToString rather than
                // failing, because DBNull converts to "".
                if (dt.Rows.Count > 0)
                {
                    ClsUser addObj;

                    foreach (DataRow dr in dt.Rows)
                    {
                        addObj = new ClsUser();
                        addObj.City = dr["City"].ToString();
                        detailsList.Add(addObj);
                    }


                }
            }
            catch (Exception ex)
            {
                LogMessages.LogMessage("ClsUser GetCity() Status", ex, AppLogfilepath);
            }
            return detailsList;
        }

        /// <summary>
        /// Overload of GetPlant that filters by city and returns ClsUser objects carrying only
        /// PlantCode and PlantName.
        /// </summary>
        public List<ClsUser> GetPlant(string City)
        {
            ClsSqlQueries ObjSQLQueries = new ClsSqlQueries();
            DataTable dt = new DataTable();
            IDbDataParameter[] parameters = new IDbDataParameter[1];
            if (dbtypestr == "DB2")
            {
                // The city value is bound to a parameter named "PlantName" on all three databases.
                DB2Parameter PlantName = new DB2Parameter("PlantName", DB2Type.VarChar, 150);
                PlantName.Direction = ParameterDirection.Input;
                PlantName.Value = City;
                parameters[0] = PlantName;
            }
            else if (dbtypestr == "SQLServer")
            {
                SqlParameter PlantName = new SqlParameter("PlantName", SqlDbType.VarChar, 150);
                PlantName.Direction = ParameterDirection.Input;
                PlantName.Value = City;
                parameters[0] = PlantName;
            }
            else if (dbtypestr == "Oracle")
            {
                OracleParameter PlantName = new OracleParameter("PlantName", OracleDbType.Varchar2, 150);
                PlantName.Direction = ParameterDirection.Input;
                PlantName.Value = City;
                parameters[0] = PlantName;
            }
            List<ClsUser> detailsList = new List<ClsUser>();
            try
            {
                if (dbtypestr == "Oracle")
                {
                    // Oracle calls SP_Get_Plant, while DB2 and SQL Server call SP_Get_User_Plant;
                    // a change to one procedure does not reach the other.
                    dt = ObjSQLQueries.FunPubStaReturnDataTable("SP_Get_Plant", parameters, "get_UserPlant", "SP");
                }
                else
                {
                    dt = ObjSQLQueries.FunPubStaReturnDataTable("SP_Get_User_Plant", parameters, "SP");
                }

                if (dt.Rows.Count > 0)
                {
                    ClsUser addObj;

                    foreach (DataRow dr in dt.Rows)
                    {
                        addObj = new ClsUser();
                        // Plant_Id and Plant_Name are mapped into PlantCode and PlantName, so
                        // callers see the same property names as in GetUserList.
                        addObj.PlantCode = dr["Plant_Id"].ToString();
                        addObj.PlantName = dr["Plant_Name"].ToString();
                        detailsList.Add(addObj);
                    }


                }
            }
            catch (Exception ex)
            {
                LogMessages.LogMessage("ClsUser GetPlant() Status", ex, AppLogfilepath);
            }
            return detailsList;
        }

        /// <summary>
        /// Inserts a user through Sp_Create_User and returns the helper's non-query result. It
        /// returns 0 if the call throws.
        /// </summary>
        public Int32 CreateUser(string EmailId, string PlantCode, string RoleId, string UserStatus)
        {
            ClsSqlQueries ObjSQLQueries = new ClsSqlQueries();
            // The array order is email, status, role id, plant code, and it is the same on all
            // three databases. Email is bound with length 250 and the other three with length 20.
            IDbDataParameter[] parameters = new IDbDataParameter[4];
            if (dbtypestr == "DB2")
            {
                DB2Parameter EmaiId = new DB2Parameter("EmaiId", DB2Type.VarChar, 250);
                EmaiId.Direction = ParameterDirection.Input;
                EmaiId.Value = EmailId;
                parameters[0] = EmaiId;

                DB2Parameter UserStatus1 = new DB2Parameter("UserStatus", DB2Type.VarChar, 20);
                UserStatus1.Direction = ParameterDirection.Input;
                UserStatus1.Value = UserStatus;
                parameters[1] = UserStatus1;

                DB2Parameter UserRole = new DB2Parameter("RoleID", DB2Type.VarChar, 20);
                UserRole.Direction = ParameterDirection.Input;
                UserRole.Value = RoleId;
                parameters[2] = UserRole;

                DB2Parameter UserPlant = new DB2Parameter("PlantCode", DB2Type.VarChar, 20);
                UserPlant.Direction = ParameterDirection.Input;
                UserPlant.Value = PlantCode;
                parameters[3] = UserPlant;

            }
            else if (dbtypestr == "SQLServer")
            {
                SqlParameter EmaiId = new SqlParameter("EmaiId", SqlDbType.VarChar, 250);
                EmaiId.Direction = ParameterDirection.Input;
                EmaiId.Value = EmailId;
                parameters[0] = EmaiId;

                SqlParameter UserStatus1 = new SqlParameter("UserStatus", SqlDbType.VarChar, 20);
                UserStatus1.Direction = ParameterDirection.Input;
                UserStatus1.Value = UserStatus;
                parameters[1] = UserStatus1;

                SqlParameter UserRole = new SqlParameter("RoleID", SqlDbType.VarChar, 20);
                UserRole.Direction = ParameterDirection.Input;
                UserRole.Value = RoleId;
                parameters[2] = UserRole;

                SqlParameter UserPlant = new SqlParameter("PlantCode", SqlDbType.VarChar, 20);
                UserPlant.Direction = ParameterDirection.Input;
                UserPlant.Value = PlantCode;
                parameters[3] = UserPlant;
            }
            else if (dbtypestr == "Oracle")
            {
                OracleParameter EmaiId = new OracleParameter("EmaiId", OracleDbType.Varchar2, 250);
                EmaiId.Direction = ParameterDirection.Input;
                EmaiId.Value = EmailId;
                parameters[0] = EmaiId;

                OracleParameter UserStatus1 = new OracleParameter("UserStatus", OracleDbType.Varchar2, 20);
                UserStatus1.Direction = ParameterDirection.Input;
                UserStatus1.Value = UserStatus;
                parameters[1] = UserStatus1;

                OracleParameter UserRole = new OracleParameter("RoleID", OracleDbType.Varchar2, 20);
                UserRole.Direction = ParameterDirection.Input;
                UserRole.Value = RoleId;
                parameters[2] = UserRole;

                OracleParameter UserPlant = new OracleParameter("PlantCode", OracleDbType.Varchar2, 20);
                UserPlant.Direction = ParameterDirection.Input;
                UserPlant.Value = PlantCode;
                parameters[3] = UserPlant;
            }
            // The connection is opened before the try, so a failure to open it propagates to the
            // caller instead of being logged.
            IDbConnection con = ObjSQLQueries.FunPubOpenConnection();
            int result = 0;
            try
            {
                result = ObjSQLQueries.FunPubIntExecuteNonQuery(con, "Sp_Create_User", parameters, "SP");
            }
            catch (Exception ex)
            {
                LogMessages.LogMessage("ClsUser CreateUser() Status", ex, AppLogfilepath);
            }
            finally
            {
                // Closes the connection whether the procedure succeeded or threw, so each call
                // opens and releases its own connection.
                con.Close();
            }
            return result;
        }

        /// <summary>
        /// Updates a user through Sp_Update_User with five inputs and a sixth output slot. The
        /// integer result comes from whichever helper method runs, or 0 if it throws.
        /// </summary>
        public Int32 UpdateUser(string EmailId, string PlantCode, string RoleId, string UserStatus, int UserID)
        {
            ClsSqlQueries ObjSQLQueries = new ClsSqlQueries();
            IDbDataParameter[] parameters = new IDbDataParameter[6];
            if (dbtypestr == "DB2")
            {
                DB2Parameter EmaiId = new DB2Parameter("EmaiId", DB2Type.VarChar, 250);
                EmaiId.Direction = ParameterDirection.Input;
                EmaiId.Value = EmailId;
                parameters[0] = EmaiId;

                DB2Parameter UserStatus1 = new DB2Parameter("UserStatus", DB2Type.VarChar, 20);
                UserStatus1.Direction = ParameterDirection.Input;
                UserStatus1.Value = UserStatus;
                parameters[1] = UserStatus1;

                DB2Parameter UserRole = new DB2Parameter("RoleID", DB2Type.VarChar, 20);
                UserRole.Direction = ParameterDirection.Input;
                UserRole.Value = RoleId;
                parameters[2] = UserRole;

                DB2Parameter UserPlant = new DB2Parameter("PlantCode", DB2Type.VarChar, 20);
                UserPlant.Direction = ParameterDirection.Input;
                UserPlant.Value = PlantCode;
                parameters[3] = UserPlant;

                // Unlike the four text inputs, the user id is bound as an integer type on every
                // database.
                DB2Parameter UserId = new DB2Parameter("UserID", DB2Type.Integer, 20);
                UserId.Direction = ParameterDirection.Input;
                UserId.Value = UserID;
                parameters[4] = UserId;

                // Output parameter in slot 5; setting Size to 100 replaces the 20 given to the
                // constructor.
                DB2Parameter Pcount = new DB2Parameter("Pcount", DB2Type.Integer, 20);
                Pcount.Direction = ParameterDirection.Output;
                Pcount.Size = 100;
                parameters[5] = Pcount;

            }
            else if (dbtypestr == "SQLServer")
            {
                SqlParameter EmaiId = new SqlParameter("EmaiId", SqlDbType.VarChar, 250);
                EmaiId.Direction = ParameterDirection.Input;
                EmaiId.Value = EmailId;
                parameters[0] = EmaiId;

                SqlParameter UserStatus1 = new SqlParameter("UserStatus", SqlDbType.VarChar, 20);
                UserStatus1.Direction = ParameterDirection.Input;
                UserStatus1.Value = UserStatus;
                parameters[1] = UserStatus1;

                SqlParameter UserRole = new SqlParameter("RoleID", SqlDbType.VarChar, 20);
                UserRole.Direction = ParameterDirection.Input;
                UserRole.Value = RoleId;
                parameters[2] = UserRole;


                SqlParameter UserPlant = new SqlParameter("PlantCode", SqlDbType.VarChar, 20);
                UserPlant.Direction = ParameterDirection.Input;
                UserPlant.Value = PlantCode;
                parameters[3] = UserPlant;




                SqlParameter UserID1 = new SqlParameter("UserID", SqlDbType.Int, 20);
                UserID1.Direction = ParameterDirection.Input;
                UserID1.Value = UserID;
                parameters[4] = UserID1;

                SqlParameter Pcount = new SqlParameter("Pcount", SqlDbType.Int, 20);
                Pcount.Direction = ParameterDirection.Output;
                Pcount.Size = 100;
                parameters[5] = Pcount;
            }
            else if (dbtypestr == "Oracle")
            {
                OracleParameter EmaiId = new OracleParameter("EmaiId", OracleDbType.Varchar2, 250);
                EmaiId.Direction = ParameterDirection.Input;
                EmaiId.Value = EmailId;
                parameters[0] = EmaiId;

                OracleParameter UserStatus1 = new OracleParameter("UserStatus", OracleDbType.Varchar2, 20);
                UserStatus1.Direction = ParameterDirection.Input;
                UserStatus1.Value = UserStatus;
                parameters[1] = UserStatus1;

                OracleParameter UserRole = new OracleParameter("RoleID", OracleDbType.Varchar2, 20);
                UserRole.Direction = ParameterDirection.Input;
                UserRole.Value = RoleId;
                parameters[2] = UserRole;

                OracleParameter UserPlant = new OracleParameter("PlantCode", OracleDbType.Varchar2, 20);
                UserPlant.Direction = ParameterDirection.Input;
                UserPlant.Value = PlantCode;
                parameters[3] = UserPlant;

                OracleParameter UserID1 = new OracleParameter("UserID", OracleDbType.Int32, 20);
                UserID1.Direction = ParameterDirection.Input;
                UserID1.Value = UserID;
                parameters[4] = UserID1;


                // On Oracle the output is named P_COUNT and typed Varchar2, whereas DB2 and SQL
                // Server use an integer Pcount.
                OracleParameter Pcount = new OracleParameter("P_COUNT", OracleDbType.Varchar2);
                Pcount.Direction = ParameterDirection.Output;
                Pcount.Size = 100;
                parameters[5] = Pcount;
            }
            IDbConnection con = ObjSQLQueries.FunPubOpenConnection();
            int result = 0;
            try
            {

                // Oracle goes through a helper that receives no connection argument, so the
                // connection opened above is only closed for that path. DB2 and SQL Server both
                // use the _DB2 helper with the open connection.
                if (dbtypestr == "Oracle")
                {

                    result = ObjSQLQueries.FunPubIntExecuteNonQueryWithOutparameter("Sp_Update_User", parameters, "SP");
                }
                else
                {
                    result = ObjSQLQueries.FunPubIntExecuteNonQuerywithOutputparameter_DB2(con, "Sp_Update_User", parameters, "SP");
                }
            }
            catch (Exception ex)
            {
                LogMessages.LogMessage("ClsUser UpdateUser() Status", ex, AppLogfilepath);
            }
            finally
            {
                con.Close();
            }
            return result;
        }

        /// <summary>
        /// Returns the rows Sp_Exist_User finds for an email, leaving the caller to decide from the
        /// row count whether the user exists. On error an empty table comes back, which looks the
        /// same as "not found".
        /// </summary>
        public DataTable CheckExistUser(string EmailId)
        {
            ClsSqlQueries ObjSQLQueries = new ClsSqlQueries();
            DataTable dt = new DataTable();
            IDbDataParameter[] parameters = new IDbDataParameter[1];
            if (dbtypestr == "DB2")
            {
                DB2Parameter EmaiId = new DB2Parameter("EmaiId", DB2Type.VarChar, 150);
                EmaiId.Direction = ParameterDirection.Input;
                EmaiId.Value = EmailId;
                parameters[0] = EmaiId;
            }
            else if (dbtypestr == "SQLServer")
            {
                SqlParameter EmaiId = new SqlParameter("EmaiId", SqlDbType.VarChar, 150);
                EmaiId.Direction = ParameterDirection.Input;
                EmaiId.Value = EmailId;
                parameters[0] = EmaiId;
            }
            else if (dbtypestr == "Oracle")
            {
                OracleParameter EmaiId = new OracleParameter("EmaiId", OracleDbType.Varchar2, 150);
                EmaiId.Direction = ParameterDirection.Input;
                EmaiId.Value = EmailId;
                parameters[0] = EmaiId;
            }
            try
            {
                if (dbtypestr == "Oracle")
                {
                    // The Oracle call adds its own extra name argument, as the other Oracle reads
                    // do.
                    dt = ObjSQLQueries.FunPubStaReturnDataTable("Sp_Exist_User", parameters, "get_ExistUserinfo", "SP");
                }
                else
                {
                    dt = ObjSQLQueries.FunPubStaReturnDataTable("Sp_Exist_User", parameters, "SP");
                }
            }
            catch (Exception ex)
            {
                LogMessages.LogMessage("ClsUser CheckExistUser() Status", ex, AppLogfilepath);
            }


            return dt;
        }

        /// <summary>
        /// Deletes the user keyed by email through Sp_Delete_User and returns the helper's result,
        /// or 0 on error.
        /// </summary>
        public Int32 RemoveUser(string EmailId)
        {
            ClsSqlQueries ObjSQLQueries = new ClsSqlQueries();
            IDbDataParameter[] parameters = new IDbDataParameter[1];
            if (dbtypestr == "DB2")
            {
                DB2Parameter EmaiId = new DB2Parameter("EmaiId", DB2Type.VarChar, 250);
                EmaiId.Direction = ParameterDirection.Input;
                EmaiId.Value = EmailId;
                parameters[0] = EmaiId;
            }
            else if (dbtypestr == "SQLServer")
            {
                SqlParameter EmaiId = new SqlParameter("EmaiId", SqlDbType.VarChar, 250);
                EmaiId.Direction = ParameterDirection.Input;
                EmaiId.Value = EmailId;
                parameters[0] = EmaiId;
            }
            else if (dbtypestr == "Oracle")
            {
                OracleParameter EmaiId = new OracleParameter("EmaiId", OracleDbType.Varchar2, 250);
                EmaiId.Direction = ParameterDirection.Input;
                EmaiId.Value = EmailId;
                parameters[0] = EmaiId;
            }
            // As in CreateUser, the connection is opened outside the try, and the finally block
            // below always closes it.
            IDbConnection con = ObjSQLQueries.FunPubOpenConnection();
            int result = 0;
            try
            {
                result = ObjSQLQueries.FunPubIntExecuteNonQuery(con, "Sp_Delete_User", parameters, "SP");
            }
            catch (Exception ex)
            {
                LogMessages.LogMessage("ClsUser RemoveUser() Status", ex, AppLogfilepath);
            }
            finally
            {
                con.Close();
            }
            // A 0 here can mean either that the call failed and was logged, or whatever 0 the
            // helper itself returned.
            return result;
        }

    }
}
