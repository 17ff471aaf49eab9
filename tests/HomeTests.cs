/*
 * Drives the Home screen's GenrateEBill post through Run, which the error tests also call. The
 * steps field chooses extraction, generation or both, the docs field lists selected documents, and
 * InvoiceTypeId picks the type. Each test uses its own day in the past, so its date ranges do not
 * pick up other tests' documents. The tests check the JSON counts in the reply and the rows left
 * in the ewaybill tables.
 */
using System;
using CommonClass;
using Xunit;

namespace lordeTo.Tests
{
    /// <summary>The Home screen's jobs through the running app, with ERP documents each test puts in.</summary>
    public class HomeTests
    {
        static string Day(DateTime day) { return day.ToString("yyyy-MM-dd"); }

        static object Scalar(string query) { return new ClsSqlQueries().FunPubStaReturnExecuteScalar(query); }

        internal static string Run(Browser browser, DateTime from, DateTime to, string steps, string docs, string invoiceType)
        {
            // The field names must match what the form posts. With an empty docs value, generation
            // selects bills by date range and type.
            return browser.Post("/Home/GenrateEBill", "FromDate", Day(from), "Todate", Day(to), "SelectDocNumbes", docs,
                "IsExtractOrGenrtn", steps, "InvoiceTypeId", invoiceType);
        }

        [Fact]
        public void HomeListsInvoiceTypesBillsOfRangeAndDocumentDetails()
        {
            DateTime day = DateTime.Today.AddDays(-40);
            DatabaseTests.AddErpDocument("HOME-LIST-1", day, 1);
            Browser browser = Browser.SignedIn();
            Assert.Contains("Job Work Challan", browser.Get("/Home"));
            Assert.Contains("\"suc\":1", Run(browser, day, day, "IsExtraction", "", "1"));
            string bills = browser.Get("/Home/GetData?FromDate=" + Day(day) + "&ToDate=" + Day(day));
            Assert.Contains("HOME-LIST-1", bills);
            // The next two days hold no such document.
            Assert.DoesNotContain("HOME-LIST-1", browser.Get("/Home/GetData?FromDate=" + Day(day.AddDays(1)) + "&ToDate=" + Day(day.AddDays(2))));
            string details = browser.Get("/Home/ViewDocNumberDetails?DocNumber=HOME-LIST-1");
            Assert.Contains("27AAACM5678D1Z2", details);
            Assert.Contains("Steel rod 12 mm", details);
        }

        [Fact]
        public void ExtractionOnlyReportsItsCounts()
        {
            DateTime day = DateTime.Today.AddDays(-50);
            DatabaseTests.AddErpDocument("HOME-EXT-1", day, 2);
            DatabaseTests.AddErpDocument("HOME-EXT-2", day, 2);
            Browser browser = Browser.SignedIn();
            Assert.Contains("\"suc\":2,\"err\":2,\"RefSuc\":0,\"RefErr\":0", Run(browser, day, day, "IsExtraction", "", "2"));
            // Repeating the extraction moves both counts into the refresh fields, e.g. 2,2,0,0
            // becomes 0,0,2,2.
            Assert.Contains("\"suc\":0,\"err\":0,\"RefSuc\":2,\"RefErr\":2", Run(browser, day, day, "IsExtraction", "", "2"));
            // Extraction alone leaves every copied bill at status 0.
            Assert.Equal(0L, Convert.ToInt64(Scalar("select count(*) from ewaybill where docno like 'HOME-EXT-%' and status <> 0")));
        }

        [Fact]
        public void GenerationOfSelectedDocumentsStoresNumberAndRecordsFailures()
        {
            DateTime day = DateTime.Today.AddDays(-60);
            DatabaseTests.AddErpDocument("HOME-SEL-OK", day, 1, "560001", "411001");
            DatabaseTests.AddErpDocument("HOME-SEL-BAD", day, 1, "560001", "999999");
            DatabaseTests.AddErpDocument("HOME-SEL-NOPIN", day, 1, null, "411001");
            DatabaseTests.AddErpDocument("HOME-SEL-NOPOB", day, 1, "560001", "411001");
            // Moving the document to another GSTIN leaves the signed-in user with no place of
            // business for it.
            new ClsSqlQueries().FunPubStaReturnExecuteNonQuery(new[] { "UPDATE erp_document SET usergstin = '33AAACB1234C1Z9' WHERE docno = 'HOME-SEL-NOPOB'" });
            Browser browser = Browser.SignedIn();
            Run(browser, day, day, "IsExtraction", "", "1");
            string reply = Run(browser, day, day, "", "HOME-SEL-OK,HOME-SEL-BAD,HOME-SEL-NOPIN", "Undefind");
            // Three bills are tried: one succeeds, and the bad pincode and the missing pincode
            // fail.
            Assert.Contains("\"toetbill\":3,\"fillsucces\":1,\"fillerror\":2", reply);
            Assert.Matches("^[0-9]{12}$", Scalar("select nic_eway_bill_no from ewaybill where docno = 'HOME-SEL-OK' and status = 1").ToString());
            // The stored distance for 560001 to 411001 is 846.
            Assert.Equal(846, Convert.ToInt32(Scalar("select transdistance from ewaybill where docno = 'HOME-SEL-OK'")));
            // Failed bills keep status 2, with the refused field named in response_msg.
            Assert.Contains("toPincode", Scalar("select response_msg from ewaybill where docno = 'HOME-SEL-BAD' and status = 2").ToString());
            // A null pincode is caught before any API call, and the fixed message is stored.
            Assert.Equal("FROMPINCODE OR TOPINCODE input as null or Empty", Scalar("select response_msg from ewaybill where docno = 'HOME-SEL-NOPIN' and status = 2"));
            Assert.Equal("KA01AB1234", Scalar("select vehicleno from ewaybill_vehicle where docno = 'HOME-SEL-OK'"));

            // A retry of the failed bill fails again.
            Assert.Contains("\"fillsucces\":0,\"fillerror\":1", Run(browser, day, day, "", "HOME-SEL-BAD", "Undefind"));
            Assert.Contains("No POB Assign to User !!!", Run(browser, day, day, "", "HOME-SEL-NOPOB", "Undefind"));
        }

        [Fact]
        public void GenerationByDatesAndTypeThenBothStepsInOneCallThenRefresh()
        {
            DateTime day = DateTime.Today.AddDays(-70);
            DatabaseTests.AddErpDocument("HOME-DATE-1", day, 3, "560001", "570001");
            Browser browser = Browser.SignedIn();
            Run(browser, day, day, "IsExtraction", "", "3");
            // Empty docs with the same dates and type generate the extracted bill.
            Assert.Contains("\"fillsucces\":1,\"fillerror\":0", Run(browser, day, day, "IsGeneration", "", "3"));
            Assert.Equal(1L, Convert.ToInt64(Scalar("select count(*) from ewaybill where docno = 'HOME-DATE-1' and status = 1")));

            DateTime later = day.AddDays(1);
            DatabaseTests.AddErpDocument("HOME-BOTH-1", later, 1, "411001", "400001");
            // When both steps run in one call, the reply carries the extraction counts followed by
            // the generation counts.
            Assert.Contains("\"suc\":1,\"err\":1,\"RefSuc\":0,\"RefErr\":0,\"toetbill\":1,\"fillsucces\":1,\"fillerror\":0",
                Run(browser, later, later, "IsExtraction,IsGeneration", "", "1"));

            Assert.Contains("Refresh process completed", browser.Post("/Home/BulkRefreshGstin"));
            // After the bulk refresh the stored QR code starts with the bill number and the seller
            // GSTIN, separated by slashes.
            Assert.StartsWith(Scalar("select nic_eway_bill_no from ewaybill where docno = 'HOME-BOTH-1'") + "/29AAACB1234C1Z5/",
                Scalar("select qr_code from ewaybill where docno = 'HOME-BOTH-1'").ToString());
        }
    }
}
