// Stand-in for IBM's DB2 ADO.NET provider (IBM.Data.DB2): no DB2 server runs here, so these
// classes are the Oracle stand-in's under DB2's names and hand every call on to Npgsql and
// PostgreSQL the same way. Only the members lordeTo names.
using System.Data;
using Oracle.DataAccess.Client;

namespace IBM.Data.DB2
{
    public enum DB2Type { VarChar, Integer, Date }

    public class DB2Connection : OracleConnection
    {
        public DB2Connection(string connectionString) : base(connectionString) { }
    }

    public class DB2Command : OracleCommand { }

    public class DB2Parameter : OracleParameter
    {
        public DB2Parameter(string parameterName, DB2Type type, int size)
            : base(parameterName, type == DB2Type.Integer ? OracleDbType.Int32 : type == DB2Type.Date ? OracleDbType.Date : OracleDbType.Varchar2, size) { }
    }

    public class DB2DataAdapter : OracleDataAdapter
    {
        public DB2DataAdapter(DB2Command selectCommand) : base(selectCommand) { }
    }
}
