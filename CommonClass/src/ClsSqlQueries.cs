/*
 * Runs SQL text and stored procedures against the database chosen in application settings,
 * returning DataSets, DataTables, scalars and affected-row counts. Most methods read the
 * ConnectionString and DatabaseType settings on each call and build a connection. They open and
 * close it once so that a connection error surfaces as a "Connection Failed" exception, then let
 * ClsDataFactory create a matching command and adapter. Methods that take an IDbConnection expect
 * the caller to open it with FunPubOpenConnection, optionally bracket work with
 * FunPubStartTransaction and FunPubStopTransaction, and close it with FunPubCloseConnection. A
 * group of Oracle-only methods builds OracleConnection and OracleCommand directly and reads output
 * parameters and ref cursors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using Oracle.DataAccess.Client;
using System.Linq;

namespace CommonClass
{
    public class ClsSqlQueries
    {
        #region Connection string
        /// <summary>
        /// Reads the ConnectionString app setting on each call; a missing key yields null, which is
        /// then passed on to the provider's connection constructor.
        /// </summary>
        private string FunPriStaGetConnectionString()
        {
            //returns plain text constr
            string conn_str = ConfigurationSettings.AppSettings["ConnectionString"];
            return conn_str;
        }

        /// <summary>
        /// Same lookup, but uses the caller's key name instead of ConnectionString.
        /// </summary>
        private string FunPriStaGetConnectionString(string ConnString)
        {
            //returns plain text constr
            string conn_str = ConfigurationSettings.AppSettings[ConnString];
            return conn_str;
        }
        #endregion

        /// <summary>
        /// Enum.Parse is case-sensitive here, so the DatabaseType setting must match a member name
        /// exactly, for example Oracle rather than oracle. A missing key gives null, and Parse then
        /// throws ArgumentNullException.
        /// </summary>
        private DatabaseType FunPriStaGetDatabaseType()
        {
            DatabaseType db_type;
            db_type = (DatabaseType)Enum.Parse(typeof(DatabaseType), ConfigurationSettings.AppSettings["DatabaseType"]);
            return db_type;
        }

        /// <summary>
        /// Doubles each single quote so that the value stays inside one quoted SQL literal, e.g.
        /// a'b becomes a''b. A null value is returned unchanged.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region DataTable

        /// <summary>
        /// Runs each query in order and stores its result as a table named by its index, so two
        /// queries give Ds.Tables["0"] and Ds.Tables["1"]. An empty array returns an empty DataSet.
        /// </summary>
        public DataSet FunPubStaReturnDataSet(string[] ParamStrQuery)
        {

            DataSet Ds = new DataSet();
            string conStr = FunPriStaGetConnectionString();
            DatabaseType dbtype = FunPriStaGetDatabaseType();
            IDbConnection Conn;

            // Opening and closing here only tests the connection. The adapter's Fill below opens
            // the closed connection itself and closes it again when done.
            try
            {
                Conn = ClsDataFactory.CreateConnection(conStr, dbtype);
                Conn.Open();
                Conn.Close();
            }
            catch (Exception ex)
            {
                // The new exception carries only the inner message text; the original exception is
                // not attached as InnerException.
                throw new Exception("Connection Failed (" + ex.Message + ")");
            }

            IDbCommand cmd = ClsDataFactory.CreateCommand(dbtype);
            cmd.Connection = Conn;
            // One command object is reused: each pass replaces its text and builds a fresh adapter
            // around it.
            for (int i = 0; i < ParamStrQuery.Count<string>(); i++)
            {
                cmd.CommandText = ParamStrQuery[i];
                DbDataAdapter da = ClsDataFactory.CreateAdapter(cmd, dbtype);
                da.Fill(Ds, i.ToString());
            }
            return Ds;
        }

        /// <summary>
        /// Returns true when the connection opens. Every failure, including a type name that
        /// Enum.Parse rejects, is rethrown with its message and stack trace joined, so false is
        /// never returned.
        /// </summary>
        public Boolean FunPubBoolCheckConnection(string ParamConnectionString, string ParamDatabasetype)
        {
            try
            {
                string conStr = ParamConnectionString;
                DatabaseType dbtype = (DatabaseType)Enum.Parse(typeof(DatabaseType), ParamDatabasetype);
                IDbConnection Conn;
                Conn = ClsDataFactory.CreateConnection(conStr, dbtype);
                Conn.Open();
                Conn.Close();
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + ex.StackTrace);
            }
        }


        /// <summary>
        /// A commandType of exactly "SP" (case-sensitive) runs ParamStrQuery as a stored procedure
        /// name; any other value, including null, runs it as SQL text.
        /// </summary>
        public DataTable FunPubStaReturnDataTable(string ParamStrQuery, string commandType)
        {

            DataTable dt = new DataTable();
            string conStr = FunPriStaGetConnectionString();
            DatabaseType dbtype = FunPriStaGetDatabaseType();
            IDbConnection Conn;

            try
            {
                Conn = ClsDataFactory.CreateConnection(conStr, dbtype);
                Conn.Open();
                Conn.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("Connection Failed (" + ex.Message + ")");
            }

            IDbCommand cmd = ClsDataFactory.CreateCommand(dbtype);
            cmd.CommandText = ParamStrQuery;

            if (commandType == "SP")
                cmd.CommandType = CommandType.StoredProcedure;
            else cmd.CommandType = CommandType.Text;

            cmd.Connection = Conn;

            DbDataAdapter da = ClsDataFactory.CreateAdapter(cmd, dbtype);
            da.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Uses the caller's connection, which must already be open and must belong to the
        /// configured provider. It is neither opened nor closed here, so the caller keeps ownership
        /// of it.
        /// </summary>
        public void FunPubIntExecuteNonQueryWithOutReturn(IDbConnection conObj, String Sp_Query_Name, IDbDataParameter[] paramArray, string commandType)
        {
            IDbCommand cmdObj = conObj.CreateCommand();
            DatabaseType dbtype = FunPriStaGetDatabaseType();
            cmdObj = ClsDataFactory.CreateCommand(dbtype);

            cmdObj.Connection = conObj;

            // paramArray must not be null, but an empty array is fine.
            for (int i = 0; i < paramArray.Length; i++)
                cmdObj.Parameters.Add(paramArray[i]);

            try
            {
                if (commandType == "SP")
                    cmdObj.CommandType = CommandType.StoredProcedure;
                else cmdObj.CommandType = CommandType.Text;

                cmdObj.CommandText = Sp_Query_Name;
                cmdObj.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Works like the text-only overload but adds myParamArray to the command first, so
        /// parameter names must match the placeholders or procedure arguments the provider expects.
        /// </summary>
        public DataTable FunPubStaReturnDataTable(string ParamStrQuery, IDbDataParameter[] myParamArray, string commandType)
        {

            DataTable dt = new DataTable();
            string conStr = FunPriStaGetConnectionString();
            DatabaseType dbtype = FunPriStaGetDatabaseType();
            IDbConnection Conn;

            try
            {
                Conn = ClsDataFactory.CreateConnection(conStr, dbtype);
                Conn.Open();
                Conn.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("Connection Failed (" + ex.Message + ")");
            }

            IDbCommand cmd = ClsDataFactory.CreateCommand(dbtype);
            for (int i = 0; i < myParamArray.Length; i++)
                cmd.Parameters.Add(myParamArray[i]);
            cmd.CommandText = ParamStrQuery;

            if (commandType == "SP")
                cmd.CommandType = CommandType.StoredProcedure;
            else cmd.CommandType = CommandType.Text;

            cmd.Connection = Conn;

            DbDataAdapter da = ClsDataFactory.CreateAdapter(cmd, dbtype);
            da.Fill(dt);
            return dt;
        }

        /// <summary>
        /// This Oracle-only overload builds its connection and command directly but takes the
        /// adapter from ClsDataFactory using the configured type. The DatabaseType setting must
        /// therefore be Oracle for the cast inside CreateAdapter to succeed.
        /// </summary>
        public DataTable FunPubStaReturnDataTable(string ParamStrQuery, IDbDataParameter[] myParamArray, string refCursor, string commandType)
        {

            DataTable dt = new DataTable();
            string conStr = FunPriStaGetConnectionString();
            DatabaseType dbtype = FunPriStaGetDatabaseType();
            OracleConnection Conn = new OracleConnection(conStr);

            try
            {
                Conn.Open();
                Conn.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("Connection Failed (" + ex.Message + ")");
            }
            OracleCommand cmd = new OracleCommand();
            cmd.Connection = Conn;
            for (int i = 0; i < myParamArray.Length; i++)
                cmd.Parameters.Add(myParamArray[i]);
            // When refCursor is given, an output REF CURSOR parameter with that name is appended
            // after the caller's parameters, and Fill reads the procedure's rows through it.
            if (refCursor != null)
                cmd.Parameters.Add(refCursor, OracleDbType.RefCursor).Direction = ParameterDirection.Output;
            cmd.CommandText = ParamStrQuery;

            if (commandType == "SP")
                cmd.CommandType = CommandType.StoredProcedure;
            else cmd.CommandType = CommandType.Text;

            cmd.Connection = Conn;

            DbDataAdapter da = ClsDataFactory.CreateAdapter(cmd, dbtype);
            da.Fill(dt);
            return dt;
        }

        #endregion

        #region ExecuteScalar
        /// <summary>
        /// Returns the first column of the first row, or null when the query yields no rows. The
        /// starting 0 is overwritten on success, and on failure an exception leaves the method, so
        /// the 0 is never returned.
        /// </summary>
        public object FunPubStaReturnExecuteScalar(string ParamStrQuery)
        {

            object RowAffected = 0;

            string conStr = FunPriStaGetConnectionString();
            DatabaseType dbtype = FunPriStaGetDatabaseType();
            IDbConnection Conn;

            try
            {
                Conn = ClsDataFactory.CreateConnection(conStr, dbtype);
                Conn.Open();
                Conn.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("Connection Failed (" + ex.Message + ")");
            }

            IDbCommand cmd = ClsDataFactory.CreateCommand(dbtype);
            cmd.CommandText = ParamStrQuery;
            cmd.Connection = Conn;

            // State 0 is ConnectionState.Closed. The probe above left the connection closed, so it
            // is reopened here, because ExecuteScalar, unlike Fill, does not open the connection
            // itself.
            if (Conn.State == 0 && Conn != null)
                Conn.Open();
            try
            {
                RowAffected = cmd.ExecuteScalar();
            }
            finally
            {
                // This runs in finally, so the connection is closed whether or not the query
                // throws.
                if (Conn.State == ConnectionState.Open)
                    Conn.Close();
            }
            return RowAffected;
        }

        #endregion

        #region ExecuteNonQuery


        /// <summary>
        /// Returns the provider's affected-row count for one statement, opening the connection for
        /// the call and closing it in finally.
        /// </summary>
        public int FunPubStaReturnExecuteNonQuery(string ParamStrQuery)
        {

            int RowAffected = 0;

            string conStr = FunPriStaGetConnectionString();
            DatabaseType dbtype = FunPriStaGetDatabaseType();
            IDbConnection Conn;

            try
            {
                Conn = ClsDataFactory.CreateConnection(conStr, dbtype);
                Conn.Open();
                Conn.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("Connection Failed (" + ex.Message + ")");
            }

            IDbCommand cmd = ClsDataFactory.CreateCommand(dbtype);
            cmd.CommandText = ParamStrQuery;
            cmd.Connection = Conn;

            if (Conn.State == 0 && Conn != null)
                Conn.Open();
            try
            {
                RowAffected = cmd.ExecuteNonQuery();
            }
            finally
            {
                if (Conn.State == ConnectionState.Open)
                    Conn.Close();
            }
            return RowAffected;

        }

        /// <summary>
        /// Runs every statement inside one transaction and returns their affected-row counts in
        /// input order, e.g. three updates touching 2, 0 and 5 rows give [2, 0, 5]. An empty array
        /// commits nothing and returns an empty list.
        /// </summary>
        public List<int> FunPubStaReturnExecuteNonQuery(string[] ParamStrQuery)
        {

            List<int> RowAffected = new List<int>();
            string conStr = FunPriStaGetConnectionString();
            DatabaseType dbtype = FunPriStaGetDatabaseType();
            IDbConnection Conn;

            try
            {
                Conn = ClsDataFactory.CreateConnection(conStr, dbtype);
                // This overload opens the connection at once and keeps it open, because the
                // transaction below needs an open connection for its whole life.
                if (Conn.State == 0 && Conn != null)
                    Conn.Open();
            }
            catch (Exception ex)
            {
                throw new Exception("Connection Failed (" + ex.Message + ")");
            }
            IDbCommand cmd = Conn.CreateCommand();

            IDbTransaction transaction = Conn.BeginTransaction();
            cmd = ClsDataFactory.CreateCommand(dbtype);
            cmd.Connection = Conn;
            // The command must carry the transaction; SqlClient refuses to run a command on a
            // connection with a pending local transaction unless the command is enlisted in it.
            cmd.Transaction = transaction;
            try
            {
                for (int i = 0; i < ParamStrQuery.Count<string>(); i++)
                {
                    cmd.CommandText = ParamStrQuery[i];
                    RowAffected.Add(cmd.ExecuteNonQuery());
                }
                transaction.Commit();
            }
            catch (Exception ex)
            {
                // On any failure the whole batch is rolled back, so no statement's change is kept.
                // If Rollback itself throws, that error is raised instead of the original one.
                try
                {
                    transaction.Rollback();
                }
                catch (Exception exRollback)
                {
                    throw new Exception(exRollback.Message + exRollback.StackTrace);
                }
                throw new Exception(ex.Message + ex.StackTrace);
            }
            finally
            {
                // Closing in finally runs after the commit or after the rollback attempt.
                if (Conn.State == ConnectionState.Open)
                    Conn.Close();
            }
            return RowAffected;
        }


        #endregion

        #region CRUD with Ojdbc connection for extract data process

        /// <summary>
        /// Reads the same ConnectionString key as FunPriStaGetConnectionString, for the methods
        /// that build an OracleConnection directly.
        /// </summary>
        private string getOracleConnString()
        {
            string conn_str = ConfigurationSettings.AppSettings["ConnectionString"];
            return conn_str;
        }

        /// <summary>
        /// Calls stored procedure spName with the caller's parameters plus an output REF CURSOR
        /// named eway_bill_Out, which the procedure must declare. The adapter reads that cursor
        /// into the returned table.
        /// </summary>
        public DataTable fnPubGetJsonData(string spName, OracleParameter[] myParamArray)
        {
            DataTable json_datatable = new DataTable();

            string conn_string = null;
            conn_string = getOracleConnString();

            OracleConnection dbConn = new OracleConnection(conn_string);
            OracleCommand OdbCmd = new OracleCommand();
            OdbCmd.Connection = dbConn;
            try
            {
                dbConn.Open();
                OdbCmd.CommandText = spName;
                OdbCmd.Connection = dbConn;
                OdbCmd.CommandType = CommandType.StoredProcedure;

                for (int i = 0; i < myParamArray.Length; i++)
                {
                    OdbCmd.Parameters.Add(myParamArray[i]);
                }
                OdbCmd.Parameters.Add("eway_bill_Out", OracleDbType.RefCursor).Direction = ParameterDirection.Output;

                OracleDataAdapter OdbDataAdp = new OracleDataAdapter(OdbCmd);
                OdbDataAdp.Fill(json_datatable);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + ex.StackTrace);
            }
            finally
            {
                // The connection is closed in finally whether the fill succeeds or throws.
                dbConn.Close();
            }

            return json_datatable;

        }

        /// <summary>
        /// Returns an open connection for the configured provider. The caller owns it, passes it to
        /// the methods that take an IDbConnection, and closes it with FunPubCloseConnection.
        /// </summary>
        public IDbConnection FunPubOpenConnection()
        {
            string conStr = FunPriStaGetConnectionString();
            DatabaseType dbtype = FunPriStaGetDatabaseType();

            IDbConnection Conn;
            try
            {
                Conn = ClsDataFactory.CreateConnection(conStr, dbtype);
                if (Conn.State == 0 && Conn != null)
                    Conn.Open();

            }
            catch (Exception ex)
            {
                throw new Exception("Connection Failed (" + ex.Message + ")");
            }
            return Conn;
        }

        /// <summary>
        /// Runs Sp_Query_Name as a stored procedure whatever commandType says. It returns the
        /// P_COUNT output parameter rather than the affected-row count, so paramArray must include
        /// an output parameter named P_COUNT.
        /// </summary>
        public int FunPubIntExecuteNonQueryWithOutparameter(String Sp_Query_Name, IDbDataParameter[] paramArray, string commandType)
        {
            string conn_string = null;
            conn_string = getOracleConnString();

            OracleConnection dbConn = new OracleConnection(conn_string);
            int outPutCount = 0;
            int rowCount = 0;
            OracleCommand OdbCmd = new OracleCommand();
            OdbCmd.Connection = dbConn;
            try
            {
                dbConn.Open();
                OdbCmd.CommandText = Sp_Query_Name;
                OdbCmd.Connection = dbConn;
                OdbCmd.CommandType = CommandType.StoredProcedure;

                for (int i = 0; i < paramArray.Length; i++)
                {
                    OdbCmd.Parameters.Add(paramArray[i]);
                }
                rowCount = OdbCmd.ExecuteNonQuery();
                // The value is converted through its string form, e.g. 12 gives "12" and then 12.
                // A value whose text is not an integer throws FormatException, which is rethrown
                // below.
                outPutCount = Convert.ToInt32(OdbCmd.Parameters["P_COUNT"].Value.ToString());
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + ex.StackTrace);
            }
            finally
            {
                dbConn.Close();
            }

            return outPutCount;

        }


        /// <summary>
        /// Runs one statement or procedure on the caller's open connection and returns the
        /// affected-row count, leaving the connection open.
        /// </summary>
        public int FunPubIntExecuteNonQuery(IDbConnection conObj, String Sp_Query_Name, IDbDataParameter[] paramArray, string commandType)
        {
            int RowAffected = 0;
            IDbCommand cmdObj = conObj.CreateCommand();
            DatabaseType dbtype = FunPriStaGetDatabaseType();
            cmdObj = ClsDataFactory.CreateCommand(dbtype);

            cmdObj.Connection = conObj;

            for (int i = 0; i < paramArray.Length; i++)
                cmdObj.Parameters.Add(paramArray[i]);

            try
            {
                if (commandType == "SP")
                    cmdObj.CommandType = CommandType.StoredProcedure;
                else cmdObj.CommandType = CommandType.Text;

                cmdObj.CommandText = Sp_Query_Name;

                RowAffected = cmdObj.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + ex.StackTrace);
            }
            return RowAffected;
        }

        /// <summary>
        /// Same as FunPubIntExecuteNonQuery, but returns the output parameter named Pcount instead
        /// of the row count, so paramArray must contain it; e.g. a Pcount of 7 returns 7.
        /// </summary>
        public int FunPubIntExecuteNonQuerywithOutputparameter_DB2(IDbConnection conObj, String Sp_Query_Name, IDbDataParameter[] paramArray, string commandType)
        {
            int RowAffected = 0;
            IDbCommand cmdObj = conObj.CreateCommand();
            DatabaseType dbtype = FunPriStaGetDatabaseType();
            cmdObj = ClsDataFactory.CreateCommand(dbtype);

            cmdObj.Connection = conObj;

            for (int i = 0; i < paramArray.Length; i++)
                cmdObj.Parameters.Add(paramArray[i]);

            try
            {
                if (commandType == "SP")
                    cmdObj.CommandType = CommandType.StoredProcedure;
                else cmdObj.CommandType = CommandType.Text;

                cmdObj.CommandText = Sp_Query_Name;

                cmdObj.ExecuteNonQuery();
                // An output parameter's value is only filled in once ExecuteNonQuery has returned,
                // so this read must come after the call.
                object count = ((IDbDataParameter)cmdObj.Parameters["Pcount"]).Value;
                RowAffected = Convert.ToInt32(count);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + ex.StackTrace);
            }
            return RowAffected;
        }


        /// <summary>
        /// Same as FunPubIntExecuteNonQuery, but the affected-row count is discarded.
        /// </summary>
        public void FunPubExecuteNonQuery(IDbConnection conObj, String Sp_Query_Name, IDbDataParameter[] paramArray, string commandType)
        {

            IDbCommand cmdObj = conObj.CreateCommand();
            DatabaseType dbtype = FunPriStaGetDatabaseType();
            cmdObj = ClsDataFactory.CreateCommand(dbtype);

            cmdObj.Connection = conObj;

            for (int i = 0; i < paramArray.Length; i++)
                cmdObj.Parameters.Add(paramArray[i]);

            try
            {
                if (commandType == "SP")
                    cmdObj.CommandType = CommandType.StoredProcedure;
                else cmdObj.CommandType = CommandType.Text;

                cmdObj.CommandText = Sp_Query_Name;
                cmdObj.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + ex.StackTrace);
            }

        }

        /// <summary>
        /// Runs an Oracle procedure that reports four output counts and returns them, together with
        /// the affected-row count, as one comma-separated string. The order is rows,
        /// P_INSERT_INVOICE_COUNT, P_INSERT_ITEM_TAX_COUNT, P_UPDATE_INVOICE_COUNT,
        /// P_UPDATE_ITEM_TAX_COUNT, e.g. 5, 10, 25, 3 and 4 give "5,10,25,3,4". commandType is not
        /// read, and the same string goes to result and to the return value.
        /// </summary>
        public string FunPubIntExecuteNonQuery_ExtractData(String Sp_Query_Name, OracleParameter[] paramArray,
                                                        string commandType, out string result)
        {
            string conn_string = null;
            string returnQueryString = string.Empty;
            conn_string = getOracleConnString();

            OracleConnection dbConn = new OracleConnection(conn_string);
            int RowAffected = 0;
            int insert_invoice_count;
            int insert_item_tax_count;
            int updateinvoice_count;
            int update_item_tax_count;
            OracleCommand OdbCmd = new OracleCommand();
            OdbCmd.Connection = dbConn;
            try
            {
                dbConn.Open();
                OdbCmd.CommandText = Sp_Query_Name;
                OdbCmd.Connection = dbConn;
                OdbCmd.CommandType = CommandType.StoredProcedure;

                for (int i = 0; i < paramArray.Length; i++)
                {
                    OdbCmd.Parameters.Add(paramArray[i]);
                }
                RowAffected = OdbCmd.ExecuteNonQuery();
                insert_invoice_count = Convert.ToInt32(OdbCmd.Parameters["P_INSERT_INVOICE_COUNT"].Value.ToString());
                insert_item_tax_count = int.Parse((OdbCmd.Parameters["P_INSERT_ITEM_TAX_COUNT"].Value).ToString());
                updateinvoice_count = int.Parse((OdbCmd.Parameters["P_UPDATE_INVOICE_COUNT"].Value).ToString());
                update_item_tax_count = int.Parse((OdbCmd.Parameters["P_UPDATE_ITEM_TAX_COUNT"].Value).ToString());
                returnQueryString = RowAffected.ToString() + "," + insert_invoice_count + "," +
                    insert_item_tax_count + "," + updateinvoice_count + "," + update_item_tax_count;

                // result is assigned only on success; on failure the exception leaves the method,
                // so a caller never sees result unset.
                result = returnQueryString;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + ex.StackTrace);
            }
            finally
            {
                dbConn.Close();
            }
            return result;

        }
        #endregion

        #region Transaction
        /// <summary>
        /// conObj must be open. The new transaction is attached only to cmdObj, and the returned
        /// object is later passed to FunPubStopTransaction.
        /// </summary>
        public IDbTransaction FunPubStartTransaction(IDbConnection conObj, IDbCommand cmdObj)
        {
            IDbTransaction transaction;
            try
            {
                transaction = conObj.BeginTransaction();
                cmdObj.Transaction = transaction;
                return transaction;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Ends a transaction begun by FunPubStartTransaction: it commits when isCommit is true and
        /// rolls back otherwise.
        /// </summary>
        public void FunPubStopTransaction(IDbTransaction transaction, bool isCommit)
        {
            if (isCommit)
                transaction.Commit();
            else
                transaction.Rollback();
        }

        /// <summary>
        /// Closes conObj only if it is open. Setting the parameter to null changes only this
        /// method's copy of the reference, not the caller's variable.
        /// </summary>
        public Boolean FunPubCloseConnection(IDbConnection conObj)
        {
            try
            {
                if (conObj.State == ConnectionState.Open)
                {
                    conObj.Close();
                    conObj = null;
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return false;
        }
        #endregion

        #region Validation

        /// <summary>
        /// Lists table names with a catalog query for the configured provider. Oracle reads the
        /// tabs view of the current user's tables, SQL Server reads INFORMATION_SCHEMA.TABLES, and
        /// DB2 reads tables in the EWAYBILL_SCHEMA schema. Rows come from the first result table.
        /// </summary>
        public IEnumerable<DataRow> FunPubReturnDataSetTableName()
        {
            DataSet Ds = new DataSet();
            string conStr = FunPriStaGetConnectionString();
            DatabaseType dbtype = FunPriStaGetDatabaseType();
            IDbConnection Conn;

            try
            {
                Conn = ClsDataFactory.CreateConnection(conStr, dbtype);
                Conn.Open();
                Conn.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("Connection Failed (" + ex.Message + ")");
            }

            IDbCommand cmd = ClsDataFactory.CreateCommand(dbtype);
            if (dbtype == DatabaseType.Oracle)
            {
                cmd.CommandText = "select table_name from tabs";
            }
            else if (dbtype == DatabaseType.SQLServer)
            {
                cmd.CommandText = "SELECT TABLE_NAME FROM INFORMATION_SCHEMA.TABLES";
            }
            else if (dbtype == DatabaseType.DB2)
            {
                cmd.CommandText = "select TABNAME from syscat.tables where TABSCHEMA = 'EWAYBILL_SCHEMA'";
            }
            else if (dbtype == DatabaseType.Access)
            {
            }
            cmd.Connection = Conn;
            DbDataAdapter da = ClsDataFactory.CreateAdapter(cmd, dbtype);
            da.Fill(Ds);
            return Ds.Tables[0].AsEnumerable();
        }

        /// <summary>
        /// Returns the column names of ParamTableName, matched case-insensitively by upper-casing
        /// both sides. The name passes through EscapeSqlLiteral because it is spliced into the SQL
        /// text.
        /// </summary>
        public IEnumerable<DataRow> FunPubReturnDataSetAllColumn(string ParamTableName)
        {
            DataSet Ds = new DataSet();
            string conStr = FunPriStaGetConnectionString();
            DatabaseType dbtype = FunPriStaGetDatabaseType();
            IDbConnection Conn;

            try
            {
                Conn = ClsDataFactory.CreateConnection(conStr, dbtype);
                Conn.Open();
                Conn.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("Connection Failed (" + ex.Message + ")");
            }

            IDbCommand cmd = ClsDataFactory.CreateCommand(dbtype);
            if (dbtype == DatabaseType.Oracle)
            {
                cmd.CommandText = "select column_name from all_tab_columns where upper(table_name) =upper('" + EscapeSqlLiteral(ParamTableName) + "')";
            }
            else if (dbtype == DatabaseType.SQLServer)
            {
                cmd.CommandText = "select column_name from information_schema.columns where Upper(table_name) = Upper('" + EscapeSqlLiteral(ParamTableName) + "')";
            }
            else if (dbtype == DatabaseType.DB2)
            {
                cmd.CommandText = "SELECT COLNAME FROM syscat.COLUMNS  WHERE TABSCHEMA = 'EWAYBILL_SCHEMA' AND UPPER(TABNAME) = UPPER('" + EscapeSqlLiteral(ParamTableName) + "')";
            }
            else if (dbtype == DatabaseType.Access)
            {
            }

            cmd.Connection = Conn;
            DbDataAdapter da = ClsDataFactory.CreateAdapter(cmd, dbtype);
            da.Fill(Ds);
            return Ds.Tables[0].AsEnumerable();
        }

        /// <summary>
        /// Returns one row per table-column pair by joining the provider's table and column
        /// catalogs, so a table with three columns contributes three rows.
        /// </summary>
        public IEnumerable<DataRow> FunPubReturnDataSetTableDetails()
        {
            DataSet Ds = new DataSet();
            string conStr = FunPriStaGetConnectionString();
            DatabaseType dbtype = FunPriStaGetDatabaseType();
            IDbConnection Conn;

            try
            {
                Conn = ClsDataFactory.CreateConnection(conStr, dbtype);
                Conn.Open();
                Conn.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("Connection Failed (" + ex.Message + ")");
            }
            IDbCommand cmd = ClsDataFactory.CreateCommand(dbtype);
            switch (dbtype)
            {
                case DatabaseType.Oracle: cmd.CommandText = "select tabs.table_name, all_tab_columns.column_name " +
                                                    "from all_tab_columns join tabs ON tabs.table_name = all_tab_columns.table_name"; break;
                case DatabaseType.SQLServer: cmd.CommandText = "select t.name, c.Column_Name from sys.tables t " +
                    "INNER JOIN information_schema.columns c ON c.Table_Name = t.Name"; break;
                case DatabaseType.DB2: cmd.CommandText = "select t.TABNAME, c.COLNAME from syscat.tables t INNER JOIN syscat.columns c " +
                    "ON c.TABSCHEMA = t.TABSCHEMA AND c.TABNAME = t.TABNAME where t.TABSCHEMA = 'EWAYBILL_SCHEMA'"; break;
                case DatabaseType.Access: break;
                default: break;
            }

            cmd.Connection = Conn;
            DbDataAdapter da = ClsDataFactory.CreateAdapter(cmd, dbtype);
            da.Fill(Ds);
            return Ds.Tables[0].AsEnumerable();
        }

        /// <summary>
        /// Builds a table with table_name and column_name columns, one row per input string, with
        /// column_name set to null in each row.
        /// </summary>
        private DataTable ConvertStrArrToDT(string[] Str)
        {
            DataTable dt = new DataTable();
            DataColumn Column1 = new DataColumn("table_name", typeof(string));
            DataColumn Column2 = new DataColumn("column_name", typeof(string));

            dt.Columns.Add(Column1);
            dt.Columns.Add(Column2);

            foreach (string entry in Str)
            {
                DataRow row = dt.NewRow();
                row["table_name"] = entry;
                row["column_name"] = null;
                dt.Rows.Add(row);
            }
            return dt;
        }

        /// <summary>
        /// Returns the TABLE_NAME of each entry in the OLE DB Tables schema of the source named in
        /// connString, in schema row order. It returns null when no schema table comes back.
        /// </summary>
        public string[] GetExcelSheetNames(string connString)
        {
            OleDbConnection objConn = null;
            DataTable dt = null;
            try
            {
                // Create connection object by using the given connection string.
                objConn = new OleDbConnection(connString);
                // Open connection with the database.
                objConn.Open();
                // Get the data table containg the schema.
                dt = objConn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);

                if (dt == null)
                {
                    return null;
                }

                // Add the sheet name to the string array.
                String[] excelSheets = new String[dt.Rows.Count];
                int i = 0;
                foreach (DataRow row in dt.Rows)
                {
                    excelSheets[i] = row["TABLE_NAME"].ToString();
                    i++;
                }

                return excelSheets;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + ex.StackTrace);
            }
            finally
            {
                // Clean up.
                if (objConn != null)
                {
                    // This runs in finally, so it executes after both the return path and the
                    // throw path.
                    objConn.Close();
                    objConn.Dispose();
                }
                if (dt != null)
                {
                    dt.Dispose();
                }
            }

        }

        #endregion

        /// <summary>
        /// Returns one more than the current maximum of ColumnName in TableName, e.g. a maximum of
        /// 41 gives 42. Both names are spliced into the SQL text unchanged, so they must be valid
        /// identifiers.
        /// </summary>
        public int FunPubGetNextId(string TableName, string ColumnName)
        {
            int NextID = 0;
            string conStr = FunPriStaGetConnectionString();
            DatabaseType dbtype = FunPriStaGetDatabaseType();
            IDbConnection Conn;

            try
            {
                Conn = ClsDataFactory.CreateConnection(conStr, dbtype);
                Conn.Open();
                Conn.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("Connection Failed (" + ex.Message + ")");
            }

            IDbCommand cmd = ClsDataFactory.CreateCommand(dbtype);
            cmd.CommandText = "select max(" + ColumnName + ") AS Id FROM " + TableName;
            cmd.Connection = Conn;

            if (Conn.State == 0 && Conn != null)
                Conn.Open();
            NextID = Convert.ToInt32(cmd.ExecuteScalar());
            if (Conn.State == ConnectionState.Open)
                Conn.Close();
            return NextID + 1;

        }

        /// <summary>
        /// Runs ObjStrLocCondQuery first as a guard. If it returns any row, nothing else runs and
        /// the result is {-1: null}. Otherwise each statement in ObjLstStrLocQuery runs in order
        /// and the result is {1: counts}, e.g. two updates touching 3 and 0 rows give {1: [3, 0]}.
        /// </summary>
        public Dictionary<int, List<int>> FunPubConditionalExecuteNonQuery(string ObjStrLocCondQuery, List<string> ObjLstStrLocQuery)
        {
            Dictionary<int, List<int>> ObjDICRetFlag = new Dictionary<int, List<int>>();

            string conStr = FunPriStaGetConnectionString();
            DatabaseType dbtype = FunPriStaGetDatabaseType();
            IDbConnection Conn;

            try
            {
                Conn = ClsDataFactory.CreateConnection(conStr, dbtype);
                Conn.Open();
                Conn.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("Connection Failed (" + ex.Message + ")");
            }

            IDbCommand cmd = ClsDataFactory.CreateCommand(dbtype);
            cmd.CommandText = ObjStrLocCondQuery;
            cmd.Connection = Conn;

            // The connection is opened before Fill, so Fill leaves it open for the statements that
            // follow.
            if (Conn.State == 0 && Conn != null)
                Conn.Open();

            DataSet ds = new DataSet();
            DbDataAdapter da = ClsDataFactory.CreateAdapter(cmd, dbtype);
            da.Fill(ds);

            // Any row at all, whatever its content, counts as the guard condition being met.
            if (ds.Tables[0].Rows.Count > 0)
            {
                ObjDICRetFlag.Add(-1, null);
                Conn.Close();
                return ObjDICRetFlag;
            }
            else
            {
                List<int> ObjLstIntRetFlag = new List<int>();
                foreach (String ObjStrQuery in ObjLstStrLocQuery)
                {
                    // The same command object is reused, with only its text replaced for each
                    // statement. The statements are not wrapped in a transaction, so earlier
                    // changes stay if a later statement throws.
                    cmd.CommandText = ObjStrQuery;
                    if (Conn.State == 0 && Conn != null)
                        Conn.Open();
                    ObjLstIntRetFlag.Add(cmd.ExecuteNonQuery());
                }
                ObjDICRetFlag.Add(1, ObjLstIntRetFlag);
                if (Conn.State == ConnectionState.Open)
                    Conn.Close();
                return ObjDICRetFlag;
            }
        }

    }
}
