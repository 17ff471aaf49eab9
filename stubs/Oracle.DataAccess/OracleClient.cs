// Stand-in for Oracle's ADO.NET provider (Oracle.DataAccess.Client): no Oracle server runs here,
// so every call is handed on to Npgsql and a PostgreSQL database. Only the members lordeTo calls.
// A stored procedure runs as "SELECT * FROM name(inputs in slot order)", since Oracle binds by
// position; a RefCursor output becomes the function's rows, other outputs are filled from its
// first row, and ExecuteNonQuery of a procedure returns -1 as Oracle's does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using Npgsql;
using NpgsqlTypes;

namespace Oracle.DataAccess.Client
{
    public enum OracleDbType { Varchar2, Int32, Date, RefCursor }

    public class OracleConnection : DbConnection
    {
        internal readonly NpgsqlConnection Inner;

        public OracleConnection(string connectionString) { Inner = new NpgsqlConnection(connectionString); }

        public override string ConnectionString { get { return Inner.ConnectionString; } set { Inner.ConnectionString = value; } }
        public override string Database { get { return Inner.Database; } }
        public override string DataSource { get { return Inner.DataSource; } }
        public override string ServerVersion { get { return Inner.ServerVersion; } }
        public override ConnectionState State { get { return Inner.State; } }
        public override void ChangeDatabase(string databaseName) { Inner.ChangeDatabase(databaseName); }
        public override void Open() { Inner.Open(); }
        public override void Close() { Inner.Close(); }
        protected override DbCommand CreateDbCommand() { return new OracleCommand { Connection = this }; }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new OracleTransaction(this, Inner.BeginTransaction(isolationLevel));
        }
        protected override void Dispose(bool disposing) { if (disposing) Inner.Dispose(); base.Dispose(disposing); }
    }

    public class OracleTransaction : DbTransaction
    {
        readonly OracleConnection connection;
        internal readonly NpgsqlTransaction Inner;

        internal OracleTransaction(OracleConnection connection, NpgsqlTransaction inner) { this.connection = connection; Inner = inner; }
        protected override DbConnection DbConnection { get { return connection; } }
        public override IsolationLevel IsolationLevel { get { return Inner.IsolationLevel; } }
        public override void Commit() { Inner.Commit(); }
        public override void Rollback() { Inner.Rollback(); }
    }

    public class OracleParameter : DbParameter
    {
        public OracleParameter() { }
        public OracleParameter(string parameterName, OracleDbType type) { ParameterName = parameterName; OracleDbType = type; }
        public OracleParameter(string parameterName, OracleDbType type, int size) : this(parameterName, type) { Size = size; }

        public OracleDbType OracleDbType { get; set; }
        /// <summary>
        /// This is kept apart from OracleDbType, and only OracleDbType is read when binding. In
        /// Oracle's class, setting either of the two sets the other.
        /// </summary>
        public override DbType DbType { get; set; }
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override object Value { get; set; }
        /// <summary>
        /// The body is empty here, whereas Oracle's class resets the parameter's type to its
        /// default.
        /// </summary>
        public override void ResetDbType() { }

        internal bool IsInput { get { return Direction == ParameterDirection.Input || Direction == ParameterDirection.InputOutput; } }

        /// <summary>The value as the declared Oracle type, as Oracle converts it on binding.</summary>
        internal NpgsqlParameter ToNpgsql()
        {
            var p = new NpgsqlParameter { Value = DBNull.Value };
            string text = Value == null || Value == DBNull.Value ? null : Convert.ToString(Value, CultureInfo.InvariantCulture);
            switch (OracleDbType)
            {
                case OracleDbType.Int32:
                    p.NpgsqlDbType = NpgsqlDbType.Integer;
                    if (!string.IsNullOrWhiteSpace(text)) p.Value = Convert.ToInt32(Value, CultureInfo.InvariantCulture);
                    break;
                case OracleDbType.Date:
                    p.NpgsqlDbType = NpgsqlDbType.Timestamp;
                    if (Value is DateTime) p.Value = Value;
                    else if (!string.IsNullOrWhiteSpace(text)) p.Value = ParseDate(text);
                    break;
                default:
                    p.NpgsqlDbType = NpgsqlDbType.Text;
                    if (Value is DateTime) p.Value = ((DateTime)Value).ToString("dd-MMM-yy", CultureInfo.InvariantCulture).ToUpperInvariant();
                    else if (text != null) p.Value = text;
                    break;
            }
            return p;
        }

        static DateTime ParseDate(string text)
        {
            DateTime day;
            string[] formats = { "dd-MMM-yy", "dd-MMM-yyyy", "d-MMM-yy", "d-MMM-yyyy", "dd/MM/yyyy", "d/M/yyyy", "yyyy-MM-dd" };
            if (DateTime.TryParseExact(text.Trim(), formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out day)) return day;
            return DateTime.Parse(text, CultureInfo.CurrentCulture);
        }
    }

    public class OracleParameterCollection : DbParameterCollection
    {
        readonly List<OracleParameter> items = new List<OracleParameter>();

        public OracleParameter Add(OracleParameter value) { items.Add(value); return value; }
        public OracleParameter Add(string name, OracleDbType type) { return Add(new OracleParameter(name, type)); }
        public new OracleParameter this[string name] { get { return items[IndexOf(name)]; } }
        internal IEnumerable<OracleParameter> Items { get { return items; } }

        public override int Add(object value) { items.Add((OracleParameter)value); return items.Count - 1; }
        public override void AddRange(Array values) { foreach (object v in values) Add(v); }
        public override void Clear() { items.Clear(); }
        public override bool Contains(object value) { return items.Contains(value as OracleParameter); }
        public override bool Contains(string value) { return IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)items).CopyTo(array, index); }
        public override int Count { get { return items.Count; } }
        public override IEnumerator GetEnumerator() { return items.GetEnumerator(); }
        public override int IndexOf(object value) { return items.IndexOf(value as OracleParameter); }
        public override int IndexOf(string parameterName)
        {
            return items.FindIndex(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase));
        }
        public override void Insert(int index, object value) { items.Insert(index, (OracleParameter)value); }
        public override bool IsFixedSize { get { return false; } }
        public override bool IsReadOnly { get { return false; } }
        public override bool IsSynchronized { get { return false; } }
        public override void Remove(object value) { items.Remove(value as OracleParameter); }
        public override void RemoveAt(int index) { items.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { items.RemoveAt(IndexOf(parameterName)); }
        public override object SyncRoot { get { return items; } }
        protected override DbParameter GetParameter(int index) { return items[index]; }
        protected override DbParameter GetParameter(string parameterName) { return items[IndexOf(parameterName)]; }
        protected override void SetParameter(int index, DbParameter value) { items[index] = (OracleParameter)value; }
        protected override void SetParameter(string parameterName, DbParameter value) { items[IndexOf(parameterName)] = (OracleParameter)value; }
    }

    public class OracleCommand : DbCommand
    {
        readonly OracleParameterCollection parameters = new OracleParameterCollection();

        public OracleCommand() { CommandType = CommandType.Text; }

        public new OracleConnection Connection { get; set; }
        public new OracleParameterCollection Parameters { get { return parameters; } }
        public override string CommandText { get; set; }
        /// <summary>
        /// Oracle's OracleCommand defaults to 0, meaning no time limit. This stub starts at 30
        /// seconds and hands the value on to Npgsql.
        /// </summary>
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get { return Connection; } set { Connection = (OracleConnection)value; } }
        protected override DbParameterCollection DbParameterCollection { get { return parameters; } }
        protected override DbTransaction DbTransaction { get; set; }
        /// <summary>
        /// The body is empty, so a running PostgreSQL query goes on. Oracle's Cancel tries to stop
        /// a command that is running.
        /// </summary>
        public override void Cancel() { }
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { return new OracleParameter(); }

        NpgsqlCommand Build()
        {
            var cmd = new NpgsqlCommand { Connection = Connection.Inner, CommandTimeout = CommandTimeout };
            var tx = DbTransaction as OracleTransaction;
            if (tx != null) cmd.Transaction = tx.Inner;
            if (CommandType != CommandType.StoredProcedure)
            {
                cmd.CommandText = CommandText;
                foreach (OracleParameter p in parameters.Items.Where(p => p.IsInput))
                {
                    NpgsqlParameter np = p.ToNpgsql();
                    np.ParameterName = p.ParameterName;
                    cmd.Parameters.Add(np);
                }
                return cmd;
            }
            var args = new List<string>();
            foreach (OracleParameter p in parameters.Items.Where(p => p.IsInput))
            {
                NpgsqlParameter np = p.ToNpgsql();
                np.ParameterName = "p" + args.Count;
                args.Add("@" + np.ParameterName);
                cmd.Parameters.Add(np);
            }
            cmd.CommandText = "SELECT * FROM " + CommandText + "(" + string.Join(", ", args) + ")";
            return cmd;
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return Build().ExecuteReader(behavior);
        }

        public override int ExecuteNonQuery()
        {
            if (CommandType != CommandType.StoredProcedure) return Build().ExecuteNonQuery();
            using (NpgsqlDataReader reader = Build().ExecuteReader())
            {
                var outputs = parameters.Items.Where(p => p.Direction != ParameterDirection.Input && p.OracleDbType != OracleDbType.RefCursor).ToList();
                if (reader.Read())
                {
                    for (int i = 0; i < outputs.Count; i++)
                    {
                        string name = outputs[i].ParameterName;
                        int column = Enumerable.Range(0, reader.FieldCount).Where(c => string.Equals(reader.GetName(c), name, StringComparison.OrdinalIgnoreCase)).DefaultIfEmpty(i).First();
                        if (column < reader.FieldCount) outputs[i].Value = reader.GetValue(column);
                    }
                }
            }
            return -1;
        }

        public override object ExecuteScalar() { return Build().ExecuteScalar(); }
    }

    public class OracleDataAdapter : DbDataAdapter
    {
        public OracleDataAdapter(OracleCommand selectCommand) { SelectCommand = selectCommand; }
    }
}
