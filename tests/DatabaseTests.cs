/*
 * Tests ClsSqlQueries and the models built on it against the test database: procedure rows through
 * a ref cursor, scalar queries, next ids, rollback of a failing batch, conditional execution,
 * schema listing, a count returned through an output parameter, and extraction counts. It also
 * provides AddErpDocument, which the other test classes call to seed ERP rows. All classes share
 * this one database and reuse role ids and date ranges, so the assembly attribute turns off
 * parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CommonClass;
using lordeTo.Models;
using Oracle.DataAccess.Client;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace lordeTo.Tests
{
    /// <summary>CommonClass through the Oracle provider stand-in, against the test database.</summary>
    public class DatabaseTests
    {
        readonly ClsSqlQueries sql = new ClsSqlQueries();

        /// <summary>Puts an ERP document with one item line into the ERP tables.</summary>
        internal static void AddErpDocument(string docNo, DateTime day, int invoiceType, string fromPincode = "560001", string toPincode = "400001")
        {
            // Sends both INSERTs as one batch: the document header with fixed seller, buyer,
            // values and vehicle, and one item line. A null fromPincode is written as SQL NULL so
            // the missing-pincode path can be seeded, and the day is written as a yyyy-MM-dd DATE
            // literal.
            new ClsSqlQueries().FunPubStaReturnExecuteNonQuery(new[] {
                "INSERT INTO erp_document (docno, invoice_type_id, plant_code, supplytype, subsupplytype, doctype, docdate, fromgstin, fromtrdname, " +
                "fromplace, fromstatecode, frompincode, actfromstatecode, togstin, totrdname, toplace, topincode, tostatecode, acttostatecode, " +
                "totalvalue, cgstvalue, sgstvalue, igstvalue, totinvvalue, transmode, vehicletype, vehicleno, usergstin) VALUES ('" + docNo + "', " +
                invoiceType + ", 'P001', 'O', '1', 'INV', DATE '" + day.ToString("yyyy-MM-dd") + "', '29AAACB1234C1Z5', 'Seller', 'Bengaluru', '29', " +
                (fromPincode == null ? "NULL" : "'" + fromPincode + "'") + ", '29', '27AAACM5678D1Z2', 'Buyer', 'Mumbai', '" + toPincode + "', '27', '27', " +
                "1000, 0, 0, 180, 1180, '1', 'R', 'KA01AB1234', '29AAACB1234C1Z5')",
                "INSERT INTO erp_document_item VALUES ('" + docNo + "', 'Steel rod', 'Steel rod 12 mm', '7214', 10, 'NOS', 1000, 0, 0, 18, 0, NULL, 0)" });
        }

        [Fact]
        public void ProcedureRowsComeThroughRefCursorAndScalarQueriesAnswer()
        {
            // The empty parameter array and "SP" run a stored procedure with no inputs; its rows
            // come back as Admin and then User.
            DataTable roles = sql.FunPubStaReturnDataTable("SP_Get_User_Roles", new IDbDataParameter[0], "get_UserRoles", "SP");
            Assert.Equal(new[] { "Admin", "User" }, roles.AsEnumerable().Select(r => r["ROLE"].ToString()));
            Assert.Equal(3L, Convert.ToInt64(sql.FunPubStaReturnExecuteScalar("select count(*) from invoice_types")));
            // A query that finds no row gives null rather than DBNull.
            Assert.Null(sql.FunPubStaReturnExecuteScalar("select role from roles where role_id = 99"));
            // On the seeded states table the next id is 34.
            Assert.Equal(34, sql.FunPubGetNextId("states", "state_id"));
        }

        [Fact]
        public void BatchThatFailsHalfWayLeavesNothing()
        {
            // The second insert repeats key 50, so the batch throws, and the first insert is
            // undone as well.
            Assert.ThrowsAny<Exception>(() => sql.FunPubStaReturnExecuteNonQuery(new[] {
                "INSERT INTO roles VALUES (50, 'Auditor')", "INSERT INTO roles VALUES (50, 'Twice')" }));
            Assert.Null(sql.FunPubStaReturnExecuteScalar("select role from roles where role_id = 50"));
            // The result holds one affected-row count per statement, in order.
            Assert.Equal(new List<int> { 1, 1 }, sql.FunPubStaReturnExecuteNonQuery(new[] {
                "INSERT INTO roles VALUES (51, 'Auditor')", "DELETE FROM roles WHERE role_id = 51" }));
        }

        [Fact]
        public void ConditionalExecuteRunsOnlyWhenItsConditionFindsNothing()
        {
            var queries = new List<string> { "INSERT INTO roles VALUES (60, 'Viewer')" };
            Dictionary<int, List<int>> first = sql.FunPubConditionalExecuteNonQuery("select 1 from roles where role_id = 60", queries);
            // When the condition query finds nothing, key 1 holds the counts of the queries that
            // ran.
            Assert.Equal(new List<int> { 1 }, first[1]);
            Dictionary<int, List<int>> second = sql.FunPubConditionalExecuteNonQuery("select 1 from roles where role_id = 60", queries);
            // Once the row exists, the result has key -1 with a null value and nothing runs.
            Assert.True(second.ContainsKey(-1));
            Assert.Null(second[-1]);
            string backends = "select count(*) from pg_stat_activity where datname = current_database()";
            long before = Convert.ToInt64(sql.FunPubStaReturnExecuteScalar(backends));
            for (int i = 0; i < 3; i++) sql.FunPubConditionalExecuteNonQuery("select 1 from roles where role_id = 60", queries);
            // The number of open backends is the same after three more calls, so each call closes
            // the connections it opens.
            Assert.Equal(before, Convert.ToInt64(sql.FunPubStaReturnExecuteScalar(backends)));
            sql.FunPubStaReturnExecuteNonQuery("DELETE FROM roles WHERE role_id = 60");
        }

        [Fact]
        public void TablesAndColumnsAreListed()
        {
            // Table and column names come back in upper case, while the column listing accepts a
            // lower-case table name.
            Assert.Contains("EWAYBILL", sql.FunPubReturnDataSetTableName().Select(r => r[0].ToString()));
            Assert.Contains("NIC_EWAY_BILL_NO", sql.FunPubReturnDataSetAllColumn("ewaybill").Select(r => r[0].ToString()));
            Assert.Contains(sql.FunPubReturnDataSetTableDetails(), r => r[0].ToString() == "USERS" && r[1].ToString() == "EMAIL_ID");
        }

        [Fact]
        public void UpdateUserGivesItsCountThroughOutputParameter()
        {
            ClsUser users = new ClsUser();
            // CreateUser gives -1 for a new user.
            Assert.Equal(-1, users.CreateUser("out.param@lordeto.local", "P002", "2", "1"));
            ClsUser created = users.GetUserList().Single(u => u.EmaiId == "out.param@lordeto.local");
            Assert.Equal(1, users.UpdateUser(created.EmaiId, "P003", "1", "0", created.UserId));
            // An unknown user id updates no row, and the 0 arrives through the output parameter.
            Assert.Equal(0, users.UpdateUser(created.EmaiId, "P003", "1", "0", 99999));
            DataRow detail = users.DtGetuserDetail(created.UserId.ToString()).Rows[0];
            Assert.Equal("Mysuru", detail["CITY"]);
            Assert.Equal("0", detail["STATUS"]);
            users.RemoveUser(created.EmaiId);
        }

        [Fact]
        public void ExtractionCopiesRangeOnceAndCountsUpdateOnSecondRun()
        {
            // A fixed far-off date keeps these documents out of the ranges of the other tests,
            // which count back from today.
            DateTime day = new DateTime(2031, 1, 10);
            AddErpDocument("EXT-1", day, 1);
            AddErpDocument("EXT-2", day.AddDays(1), 1);
            AddErpDocument("EXT-CH", day, 2);
            AddErpDocument("EXT-OUT", day.AddDays(5), 1);
            ClsDataCollection data = new ClsDataCollection();
            string counts;

            Assert.True(data.ExtractData(day, day.AddDays(1), "1", out counts));
            // The first run reports the two type-1 documents in range in the second and third
            // places. The second run finds them already copied and reports them in the fourth and
            // fifth places. EXT-CH is type 2, and EXT-OUT lies outside the range.
            Assert.Equal("-1,2,2,0,0", counts);
            Assert.True(data.ExtractData(day, day.AddDays(1), "1", out counts));
            Assert.Equal("-1,0,0,2,2", counts);
            Assert.True(data.ExtractData(day, day, "2", out counts));
            Assert.Equal("-1,1,1,0,0", counts);
            // The range covers day to day+3 for type 1, which includes EXT-1 and EXT-2 and
            // excludes EXT-OUT at day+5.
            Assert.Equal(2, data.GetGeneratedBillResponse(day, day.AddDays(3), "1").Rows.Count);
        }
    }
}
