/*
 * Drives ApiClient's calls for sign-in, company and place-of-business lookup, distance,
 * generation, lookup by number, QR code and bulk refresh against the API at Url, and reads each
 * raw JSON reply into the model class the application uses for it. Most tests first call SignIn
 * for a token. Generation tests first call PendingBill, which seeds an ERP document and runs
 * extraction so that a real pending bill row exists. The tests share one database and one API, so
 * each test uses its own document numbers.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using EwayBillApiClient;
using lordeTo.Models;
using Xunit;

namespace lordeTo.Tests
{
    /// <summary>Each ApiClient call against the running API stand-in, read into its caller's model.</summary>
    public class ApiTests
    {
        internal const string Url = "http://127.0.0.1:58090";
        /// <summary>
        /// The from and user GSTIN that AddErpDocument writes into every seeded document; bulk
        /// refresh, lookup and the QR code check are made under it.
        /// </summary>
        internal const string Gstin = "29AAACB1234C1Z5";
        readonly ApiClient api = new ApiClient();

        /// <summary>
        /// Deserializes with DataContractJsonSerializer from the UTF-8 bytes of the reply, and
        /// throws when the JSON does not fit T; the duplicate test relies on that throw to tell the
        /// two reply shapes apart.
        /// </summary>
        internal static T Read<T>(string json)
        {
            return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(new MemoryStream(Encoding.UTF8.GetBytes(json)));
        }

        string SignIn()
        {
            string reply;
            // Login returns true even for a refused password (see the first test), so the assert
            // only proves a reply came back; a refused sign-in would fail on the null response
            // instead.
            Assert.True(api.Login(Url, "admin@lordeto.local", "Admin@123", out reply));
            return Read<ClsDesiralizationData>(reply).response.token;
        }

        /// <summary>An extracted, not yet generated bill row, as generation reads it.</summary>
        static DataRow PendingBill(string docNo, string toPincode = "400001")
        {
            // The document is dated three days back with invoice type 3, and extraction runs over
            // exactly that day for type 3, so the document becomes a pending bill row.
            DatabaseTests.AddErpDocument(docNo, DateTime.Today.AddDays(-3), 3, "560001", toPincode);
            string counts;
            new ClsDataCollection().ExtractData(DateTime.Today.AddDays(-3), DateTime.Today.AddDays(-3), "3", out counts);
            // Rows[0] throws if extraction did not copy the document, which fails the calling test
            // at this point.
            return new ClsDataCollection().GetGeneratedBillResponse(docNo).Rows[0];
        }

        [Fact]
        public void SignInListsCompaniesAndPlacesOfBusinessAndRefusesBadPassword()
        {
            string reply;
            // A wrong password still makes Login return true; the refusal shows only as FAILURE
            // status with a null response.
            Assert.True(api.Login(Url, "admin@lordeto.local", "wrong", out reply));
            ClsDesiralizationData refused = Read<ClsDesiralizationData>(reply);
            Assert.Equal("FAILURE", refused.status);
            Assert.Null(refused.response);

            api.Login(Url, "admin@lordeto.local", "Admin@123", out reply);
            ClsDesiralizationData login = Read<ClsDesiralizationData>(reply);
            Assert.Equal("Admin", login.response.username);
            Assert.True(api.GetAllGSTIN(Url, login.response.token, login.response.rootCompanyid, out reply));
            ClsDesiralizationDataForCompany companies = Read<ClsDesiralizationDataForCompany>(reply);
            // Assert.Equal on sequences compares in order, so the companies must come back in this
            // order.
            Assert.Equal(new[] { Gstin, "27AAACB1234C1Z3" }, companies.response.Select(c => c.gstin));
            Assert.True(api.FindCompanyWithPobAcess(login.response.token, "40", companies.response[0].id.ToString(), Url, ref reply));
            ClsFinalCompanyIDListPOB pobs = Read<ClsFinalCompanyIDListPOB>(reply);
            // The principal place of business is 4102, the company id the generation tests pass.
            Assert.Equal("4102", pobs.response.Single(p => p.isPrincipalPob == "1").companyId);

            // A token that was never issued gives FAILURE status, while the call itself still
            // returns true.
            Assert.True(api.GetAllGSTIN(Url, "not-issued", "40", out reply));
            Assert.Equal("FAILURE", Read<ClsDesiralizationData>(reply).status);
        }

        [Fact]
        public void DistanceComesInMetresAndUnknownPincodeFails()
        {
            string token = SignIn(), reply;
            Assert.True(api.CalculateTransDistance(Url, token, "41", "560001", "570001", out reply));
            ClsDistanceResponse distance = Read<ClsDistanceResponse>(reply);
            Assert.Equal("SUCCESS", distance.status);
            // The distance arrives in metres, and integer division turns it into whole kilometres,
            // e.g. 151234 / 1000 = 151, which lies within 140–160.
            Assert.InRange(Convert.ToInt32(distance.response.distance) / 1000, 140, 160);
            api.CalculateTransDistance(Url, token, "41", "560001", "999999", out reply);
            Assert.Equal("FAILURE", Read<ClsDistanceResponse>(reply).status);
        }

        [Fact]
        public void GenerationNumbersValidBillAndRefusesInvalidDuplicateAndWrongDistance()
        {
            string token = SignIn(), reply;
            DataRow row = PendingBill("API-GEN-1");

            // A distance of 40 is refused with code 702 as the first error. The second error's
            // description carries the distance the API will accept.
            Assert.True(api.GenerateEwayBill(Url, token, "41", "4102", out reply, row, 40));
            ClsResponseWrite tooShort = Read<ClsResponseWrite>(reply);
            Assert.Equal("702", tooShort.response.ewbErrorList[0].ewbErrorCode);
            // The three characters from index 67 of that description are read as the accepted
            // distance; the range check holds it to a three-digit value.
            double accepted = Convert.ToDouble(tooShort.response.ewbErrorList[1].ewbErrorDesc.Substring(67, 3));
            Assert.InRange(accepted, 900, 999);

            Assert.True(api.GenerateEwayBill(Url, token, "41", "4102", out reply, row, accepted));
            ClsResponseWrite generated = Read<ClsResponseWrite>(reply);
            Assert.Equal("SUCCESS", generated.status);
            Assert.Matches("^[0-9]{12}$", generated.response.ewbNo);
            Assert.Equal("API-GEN-1", generated.response.docNo);
            Assert.Equal("KA01AB1234", generated.response.vehicleDetails.Single().vehicleNo);
            // ParseExact throws unless validUpto has this 12-hour invariant format, so this line
            // works as an assertion.
            DateTime.ParseExact(generated.response.validUpto, "dd/MM/yyyy hh:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture);

            // Posting the same row again gets a reply in a different shape. ClsResponseWrite
            // cannot read it, ClsResponseWriteForDuplicate can, and its response text names the
            // number already issued.
            api.GenerateEwayBill(Url, token, "41", "4102", out reply, row, accepted);
            Assert.ThrowsAny<Exception>(() => Read<ClsResponseWrite>(reply));
            ClsResponseWriteForDuplicate duplicate = Read<ClsResponseWriteForDuplicate>(reply);
            Assert.Equal("FAILURE", duplicate.status);
            Assert.Contains(generated.response.ewbNo, duplicate.response);

            // The company id 4201 and the four-digit pincode are both refused, and the field
            // errors list them in this order.
            api.GenerateEwayBill(Url, token, "41", "4201", out reply, PendingBill("API-GEN-2", "4000"), 900);
            ClsResponseWrite invalid = Read<ClsResponseWrite>(reply);
            Assert.Equal("FAILURE", invalid.status);
            Assert.Equal(new[] { "toPincode", "companyId" }, invalid.fieldErrors.Select(e => e.field));
        }

        [Fact]
        public void BulkRefreshSendsSlashedDatesWhateverTheCulture()
        {
            string token = SignIn(), reply;
            // The current culture is saved, set to de-DE, and restored in finally, so later tests
            // run under the old culture even if the call throws.
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try { api.GetbulkRefresh(Url, token, Gstin, "41", "2", out reply); }
            finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
            Assert.Equal("IN_PROGRESS", Read<ClsGetBulkStatusWriteRespnse>(reply).response.status);
        }

        [Fact]
        public void GeneratedBillIsLookedUpRefreshedInBulkAndGivesQrCode()
        {
            string token = SignIn(), reply;
            // The destination pincode matches the distance query below, so the bill's distance is
            // exactly the one the API reports.
            DataRow row = PendingBill("API-LOOK-1", "570001");
            api.CalculateTransDistance(Url, token, "41", "560001", "570001", out reply);
            // Metres become whole kilometres by integer division, the same way as in the distance
            // test.
            int km = Convert.ToInt32(Read<ClsDistanceResponse>(reply).response.distance) / 1000;
            api.GenerateEwayBill(Url, token, "41", "4102", out reply, row, km);
            string ewbNo = Read<ClsResponseWrite>(reply).response.ewbNo;

            Assert.True(api.GetEwayBillUpdateByEwayBillNo(Url, token, "41", ewbNo, Gstin, out reply));
            ClsResponseWrite current = Read<ClsResponseWrite>(reply);
            // transDistance comes back as text, so it is compared with km.ToString().
            Assert.Equal(km.ToString(), current.response.transDistance);
            Assert.Equal("1", current.response.noValidDays);
            Assert.NotNull(current.response.actualDist);
            // Looking the bill up under the other company's GSTIN fails.
            api.GetEwayBillUpdateByEwayBillNo(Url, token, "41", ewbNo, "27AAACB1234C1Z3", out reply);
            Assert.Equal("FAILURE", Read<ClsResponseWrite>(reply).status);

            Assert.True(api.GetEwayBillDetailsWithQrCode(Url, token, "41", ewbNo, out reply));
            Assert.StartsWith(ewbNo + "/" + Gstin + "/", Read<ClsResponseWrite>(reply).response.qrCode);

            Assert.True(api.GetbulkRefresh(Url, token, Gstin, "41", "1", out reply));
            ClsGetBulkStatusWriteRespnse started = Read<ClsGetBulkStatusWriteRespnse>(reply);
            Assert.Equal("IN_PROGRESS", started.response.status);
            // The status call made straight after the start already reports COMPLETED. Its
            // processed count equals the total reported when the refresh started.
            Assert.True(api.GetbulkRefreshStatus(Url, token, Gstin, "41", "1", out reply));
            ClsGetBulkStatusWriteRespnse done = Read<ClsGetBulkStatusWriteRespnse>(reply);
            Assert.Equal("COMPLETED", done.response.status);
            Assert.Equal(started.response.totalEwbCount, done.response.processedEwbCount);
            // The total counts at least the bill generated above.
            Assert.True(Convert.ToInt32(done.response.totalEwbCount) >= 1);
        }
    }
}
