/*
 * Maps a DatabaseType value to an ADO.NET provider, so callers can build connections, commands and
 * data adapters without naming a provider class. The three factory methods switch on the same
 * cases. Access and Excel share OLE DB, while SQL Server, Oracle and DB2 each get their own
 * provider, and any other value falls back to SQL Server. A caller must pass the same DatabaseType
 * to all three methods, because the adapter step casts the command to that provider's concrete
 * type.
 */
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using Oracle.DataAccess.Client;
using IBM.Data.DB2;

namespace CommonClass
{
    internal class ClsDataFactory
    {
        /// <summary>
        /// The constructor is private, so the class is used only through its static methods.
        /// </summary>
        private ClsDataFactory() { }

        public static IDbConnection CreateConnection(string ConnectionString, DatabaseType dbtype)
        {
            IDbConnection Conn = null;
            switch (dbtype)
            {
                case DatabaseType.Access:
                case DatabaseType.Excel:
                    Conn = new OleDbConnection(ConnectionString);
                    break;
                case DatabaseType.SQLServer:
                    Conn = new SqlConnection(ConnectionString);
                    break;
                case DatabaseType.Oracle:
                    Conn = new OracleConnection(ConnectionString);
                    break;
                case DatabaseType.DB2:
                    Conn = new DB2Connection(ConnectionString);
                    break;
                // Any value not matched above, including a numeric value with no named member,
                // gets the SQL Server provider.
                default:
                    Conn = new SqlConnection(ConnectionString);
                    break;
            }
            return Conn;
        }

        public static IDbCommand CreateCommand(DatabaseType dbtype)
        {
            IDbCommand Command = null;
            switch (dbtype)
            {
                case DatabaseType.Access:
                case DatabaseType.Excel:
                    Command = new OleDbCommand();
                    break;
                case DatabaseType.SQLServer:
                    Command = new SqlCommand();
                    break;
                case DatabaseType.Oracle:
                    Command = new OracleCommand();
                    break;
                case DatabaseType.DB2:
                    Command = new DB2Command();
                    break;
                default:
                    Command = new SqlCommand();
                    break;
            }
            return Command;
        }

        /// <summary>
        /// cmdObj is cast to the provider's concrete command type before it is wrapped, so a
        /// command built for a different provider than dbtype throws InvalidCastException here.
        /// </summary>
        public static DbDataAdapter CreateAdapter(IDbCommand cmdObj, DatabaseType dbtype)
        {
            DbDataAdapter Adapter = null;
            switch (dbtype)
            {
                case DatabaseType.Access:
                case DatabaseType.Excel:
                    Adapter = new OleDbDataAdapter((OleDbCommand)cmdObj);
                    break;
                case DatabaseType.SQLServer:
                    Adapter = new SqlDataAdapter((SqlCommand)cmdObj);
                    break;
                case DatabaseType.Oracle:
                    Adapter = new OracleDataAdapter((OracleCommand)cmdObj);
                    break;
                case DatabaseType.DB2:
                    Adapter = new DB2DataAdapter((DB2Command)cmdObj);
                    break;
                default:
                    Adapter = new SqlDataAdapter((SqlCommand)cmdObj);
                    break;
            }
            return Adapter;
        }

    }
}
