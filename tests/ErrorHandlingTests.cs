/*
 * Seeds two documents 90 days back that fail generation: one with a pincode the API rejects, and
 * one with no from pincode. It extracts and then generates them through the Home screen. It then
 * checks the error list and its date filter, the document details, the stored error text, the
 * tab-separated download of one document and the combined error file of two documents.
 */
using System;
using Xunit;

namespace lordeTo.Tests
{
    /// <summary>The error screen through the running app, with documents that failed generation.</summary>
    public class ErrorHandlingTests
    {
        [Fact]
        public void FailedDocumentsAreListedDetailedAndTheirErrorFilesServed()
        {
            DateTime day = DateTime.Today.AddDays(-90);
            DatabaseTests.AddErpDocument("ERR-PIN", day, 1, "560001", "999999");
            DatabaseTests.AddErpDocument("ERR-NOPIN", day, 1, null, "411001");
            Browser browser = Browser.SignedIn();
            HomeTests.Run(browser, day, day, "IsExtraction", "", "1");
            // Empty steps with a document list generate only the listed documents.
            HomeTests.Run(browser, day, day, "", "ERR-PIN,ERR-NOPIN", "Undefind");

            Assert.Contains("ERR-NOPIN", browser.Get("/ErrorHandling"));
            string d = day.ToString("yyyy-MM-dd");
            Assert.Contains("ERR-PIN", browser.Post("/ErrorHandling", "FromDate", d, "ToDate", d));
            // A range starting the next day leaves the failed document out.
            Assert.DoesNotContain("ERR-PIN", browser.Post("/ErrorHandling", "FromDate", day.AddDays(1).ToString("yyyy-MM-dd"), "ToDate", day.AddDays(2).ToString("yyyy-MM-dd")));

            Assert.Contains("27AAACM5678D1Z2", browser.Get("/ErrorHandling/ViewDetails?DocNumber=ERR-PIN"));
            string errors = browser.Get("/ErrorHandling/ViewFile?DocNumber=ERR-PIN");
            Assert.Contains("toPincode", errors);
            Assert.Contains("Invalid pincode", errors);
            Assert.Contains("Validation failed", errors);
            Assert.Contains("FROMPINCODE OR TOPINCODE input as null or Empty", browser.Get("/ErrorHandling/ViewFile?DocNumber=ERR-NOPIN"));

            string file = browser.Get("/ErrorHandling/DownloadFile?DocNumber=ERR-PIN");
            Assert.StartsWith("ERRORID\tDEFAULTMESSAGE\tOBJECTNAME\tFIELD\tREJECTEDVALUE", file);
            Assert.Contains("\ttoPincode\t999999", file);

            // DownloadErrorFile answers with JSON whose fileName is pulled out by the regex.
            string name = System.Text.RegularExpressions.Regex.Match(
                browser.Get("/ErrorHandling/DownloadErrorFile?DocNumbers=ERR-PIN,ERR-NOPIN"), "\"fileName\":\"([^\"]+)\"").Groups[1].Value;
            // A later request for one document alone leaves the earlier combined file holding both
            // documents.
            browser.Get("/ErrorHandling/DownloadErrorFile?DocNumbers=ERR-NOPIN");
            string both = browser.Get("/ErrorHandling/Download?file=" + Uri.EscapeDataString(name));
            Assert.Contains("ERR-PIN", both);
            Assert.Contains("ERR-NOPIN", both);
            browser.Get("/ErrorHandling/Download?file=" + Uri.EscapeDataString("../../../etc/passwd"));
            // Status is that of the last request, so a file name that climbs out of the download
            // folder gets 404.
            Assert.Equal(System.Net.HttpStatusCode.NotFound, browser.Status);
        }
    }
}
