/*
 * Tests parts that run without the web app: the two log writers, the JSON body ClsEwayBill builds
 * from a bill row for generation, and the registration check's refusal of keys that do not
 * decrypt.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using EwayBillApiClient;
using iDealLogger;
using lordeTo.Models;
using Xunit;

namespace lordeTo.Tests
{
    public class PartsTests
    {
        [Fact]
        public void LoggerWritesEntryIntoTodaysFile()
        {
            // Each run gets its own folder, so the file contents checked below hold only this
            // run's lines.
            string dir = Path.Combine(Path.GetTempPath(), "lordeto-log-" + Guid.NewGuid().ToString("N"));
            string path = Logger.GetFilePath(dir);
            // The file name carries today's date as _dd_MM_yyyy.
            Assert.EndsWith("lordeToLog" + DateTime.Now.ToString("_dd_MM_yyyy") + ".txt", path);
            Logger.WriteLogIntoFile("first entry", path);
            Logger.WriteLogIntoFile("second entry", path);
            // Each call appends one line, in call order.
            Assert.Equal(new[] { "first entry", "second entry" }, File.ReadAllLines(path));

            string current = Directory.GetCurrentDirectory();
            // A bare file name is resolved against the current directory, which is restored in
            // finally.
            Directory.SetCurrentDirectory(dir);
            try { Logger.WriteLogIntoFile("bare entry", "bare.txt"); }
            finally { Directory.SetCurrentDirectory(current); }
            Assert.Equal(new[] { "bare entry" }, File.ReadAllLines(Path.Combine(dir, "bare.txt")));

            System.Threading.Tasks.Parallel.For(0, 40, i => LogMessages.LogMessage("entry " + i, "PartsTests", Path.Combine(dir, "app.txt")));
            // Forty parallel writes must all land in the single app_*.txt file, with none lost.
            Assert.Equal(40, File.ReadAllLines(Directory.GetFiles(dir, "app_*.txt").Single()).Count(l => l.StartsWith("Message: entry ")));
        }

        [Fact]
        public void EwayBillJsonTakesDayMonthYearDatesAndLeavesBlankColumnsOut()
        {
            DataTable table = new DataTable();
            // Date columns are typed object so that DateTime values can be stored in them.
            foreach (string column in ("SUPPLYTYPE SUBSUPPLYTYPE SUBSUPPLYDESC DOCTYPE INVTYPE DOCNO DOCDATE FROMGSTIN FROMTRDNAME FROMADDR1 FROMADDR2 " +
                "FROMPLACE FROMSTATECODE FROMPINCODE ACTFROMSTATECODE TOGSTIN TOTRDNAME TOADDR1 TOADDR2 TOPLACE TOPINCODE TOSTATECODE ACTTOSTATECODE " +
                "TOTALVALUE CGSTVALUE SGSTVALUE IGSTVALUE CESSVALUE NIC_EWAY_BILL_NO TRANSMODE TRANSDOCNO TRANSDOCDATE TRANSPORTERNAME TRANSPORTERID " +
                "VEHICLETYPE VEHICLENO TOTINVVALUE REFRENCINUM REFRENCEIDT USERGSTIN TRANSACTION_TYPE DISPATCHFROMGSTIN DISPATCHFROMTRADENAME " +
                "SHIPTOGSTIN SHIPTOTRADENAME CESSNONADVOLVALUE OTHERVALUE").Split(' '))
                table.Columns.Add(column, column.EndsWith("DATE") || column == "REFRENCEIDT" ? typeof(object) : typeof(string));
            DataRow row = table.NewRow();
            row["SUPPLYTYPE"] = "O";
            row["DOCNO"] = "INV/7";
            row["DOCDATE"] = new DateTime(2024, 3, 5);
            row["TRANSDOCDATE"] = new DateTime(2024, 12, 25);
            row["FROMGSTIN"] = "29AAACB1234C1Z5";
            // An empty TOPINCODE, like the columns never set such as VEHICLENO, is left out of the
            // JSON.
            row["TOPINCODE"] = "";
            table.Rows.Add(row);

            string json = new ClsEwayBill().getEwayBillJson("41", row, 12);

            // Dates are written day/month/year without leading zeros, so 5 March 2024 becomes
            // 5/3/2024.
            Assert.Contains("\"docDate\":\"5/3/2024\"", json);
            Assert.Contains("\"transDocDate\":\"25/12/2024\"", json);
            Assert.Contains("\"docNo\":\"INV/7\"", json);
            Assert.Contains("\"transDistance\":\"12\"", json);
            Assert.Contains("\"companyId\":\"41\"", json);
            Assert.DoesNotContain("toPincode", json);
            Assert.DoesNotContain("vehicleNo", json);
            // The slash in INV/7 is written unescaped.
            Assert.DoesNotContain("\\/", json);
        }

        [Fact]
        public void RegistrationRefusesKeyThatDoesNotDecryptAndIsOffWithoutKeyFile()
        {
            ClsRegistration registration = new ClsRegistration();
            Assert.Equal(-1, registration.FunPubRegister("not a key"));
            // A well-formed base64 string that does not decrypt is refused the same way as text
            // that is not base64.
            Assert.Equal(-1, registration.FunPubRegister(Convert.ToBase64String(new byte[64])));
            Assert.False(registration.FunPubIsRegistered());
        }
    }
}
