/*
 * Seeds one ERP document 80 days back and extracts that day for invoice type 1. Through a
 * signed-in browser, it checks that the correction list links to the document, saves new transport
 * details with the edit form's anti-forgery token, and reloads the form to confirm the saved
 * values are shown.
 */
using System;
using Xunit;

namespace lordeTo.Tests
{
    /// <summary>The data correction screens through the running app.</summary>
    public class DataCorrectionTests
    {
        [Fact]
        public void PlantsDocumentsAreListedAndTheirTransportDataSaved()
        {
            DateTime day = DateTime.Today.AddDays(-80);
            DatabaseTests.AddErpDocument("FIX-1", day, 1);
            string counts;
            new lordeTo.Models.ClsDataCollection().ExtractData(day, day, "1", out counts);
            Browser browser = Browser.SignedIn();
            Assert.Contains("/DataCorrection/Edit/FIX-1", browser.Get("/DataCorrection"));

            string form = browser.Get("/DataCorrection/Edit/FIX-1");
            Assert.Contains("value=\"KA01AB1234\"", form);
            // The anti-forgery token is taken from the form just fetched, and the transport
            // document date is posted as yyyy-MM-dd.
            Assert.Contains("Records Updated Successfully!!", browser.Post("/DataCorrection/Edit", "__RequestVerificationToken", Browser.Token(form), "docNo", "FIX-1",
                "transporterName", "Fast Freight", "transporterId", "29AAACF1111A1Z1", "VEHICLE_TYPE_ID", "2", "vehicleNo", "MH12XY9876",
                "transMode", "1", "transDocDate", day.ToString("yyyy-MM-dd"), "transDocNo", "LR-77"));

            form = browser.Get("/DataCorrection/Edit/FIX-1");
            Assert.Contains("value=\"Fast Freight\"", form);
            Assert.Contains("value=\"MH12XY9876\"", form);
            Assert.Contains("value=\"" + day.ToString("yyyy-MM-dd") + "\"", form);
            // Vehicle type 2, posted above, comes back as the selected option.
            Assert.Contains("<option selected=\"selected\" value=\"2\">O</option>", form);
        }
    }
}
