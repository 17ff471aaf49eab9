// Stand-in for the e-way bill web API (which also signs lordeTo's users in): the real service
// cannot be reached here. A small HTTP server on 127.0.0.1 answering every path ApiClient calls.
// It signs in the users of its own data file (data.json), lists their companies and places of
// business, computes distances from its pincode table, validates, numbers and keeps generated
// bills in memory, refuses duplicates and runs bulk refreshes of the bills it holds.
// Usage: mono EwayBillApi.exe [port] [data file]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EwayBillApi
{
    public class Program
    {
        const double RoadFactor = 1.15;
        // HomeController reads the accepted distance at characters 67 to 69 of the second error.
        const string DistancePrefix = "Distance entered differs by more than 10% from the actual distance:";
        static readonly Regex Gstin = new Regex("^[0-9]{2}[A-Z]{5}[0-9]{4}[A-Z][1-9A-Z]Z[0-9A-Z]$");
        static readonly Regex Pincode = new Regex("^[1-9][0-9]{5}$");
        static readonly Regex DocNo = new Regex("^[A-Za-z0-9/-]{1,16}$");
        static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        static JObject data;
        static readonly Dictionary<string, JObject> tokens = new Dictionary<string, JObject>();
        static readonly Dictionary<string, JObject> bills = new Dictionary<string, JObject>();
        static readonly Dictionary<string, JObject> refreshes = new Dictionary<string, JObject>();
        static long lastEwbNo = 391000000000;

        public static void Main(string[] args)
        {
            string port = args.Length > 0 ? args[0] : "58080";
            string file = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json");
            data = JObject.Parse(File.ReadAllText(file));
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("e-way bill API stand-in on http://127.0.0.1:" + port);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                JObject reply;
                try
                {
                    reply = Handle(context.Request);
                }
                catch (Exception ex)
                {
                    reply = Failure("Request could not be processed: " + ex.Message);
                }
                byte[] body = Encoding.UTF8.GetBytes(reply.ToString(Formatting.None));
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        static JObject Handle(HttpListenerRequest request)
        {
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            string path = request.Url.AbsolutePath.TrimEnd('/');
            var query = request.QueryString;
            if (path == "/login" && request.HttpMethod == "POST")
                return Login(JObject.Parse(body));
            JObject user;
            if (request.Headers["x-auth-token"] == null || !tokens.TryGetValue(request.Headers["x-auth-token"], out user))
                return Failure("Invalid or expired token");
            switch (request.HttpMethod + " " + path)
            {
                case "GET /user/company/filingbusiness":
                    return Success(new JArray(Companies(user).Select(c => new JObject(
                        new JProperty("id", c["id"]), new JProperty("gstin", c["gstin"]), new JProperty("companyname", c["companyname"]),
                        new JProperty("role", c["role"]), new JProperty("roleName", c["roleName"])))));
                case "GET /user/getAssignedPlaceOfBusinesses":
                    JObject company = Companies(user).FirstOrDefault(c => (string)c["id"] == query["companyId"]);
                    return company == null ? Failure("Company not assigned to user") : Success(company["placesOfBusiness"]);
                case "GET /common/distance":
                    double? km = RoadKm(query["fromPincode"], query["toPincode"]);
                    if (km == null)
                        return new JObject(new JProperty("status", "FAILURE"), new JProperty("message", "Invalid pincode"),
                            new JProperty("fieldErrors", "Pincode " + query["fromPincode"] + " or " + query["toPincode"] + " not found"));
                    return Success(new JObject(new JProperty("distance", Math.Round(km.Value * 1000).ToString(Invariant))));
                case "POST /api/v0.3/ewb":
                    return Generate(user, JObject.Parse(body));
                case "GET /api/v0.3/getewb/ewbNo":
                case "GET /api/v0.3/getewb/ewbDetails":
                    JObject bill;
                    if (!bills.TryGetValue(query["ewbNo"] ?? "", out bill) || !OwnsGstin(user, (string)bill["userGstin"])
                        || (query["userGstin"] != null && query["userGstin"] != (string)bill["userGstin"]))
                        return Failure("No e-way bill found for " + query["ewbNo"]);
                    return Success(bill);
                case "POST /api/v0.3/ewb/bulkRefresh":
                    return StartRefresh(user, JObject.Parse(body), body);
                case "GET /api/v0.3/ewb/status":
                    return RefreshStatus(user, query["userGstin"], query["tabId"]);
            }
            return Failure("Unknown path " + request.HttpMethod + " " + path);
        }

        static JObject Success(JToken response)
        {
            return new JObject(new JProperty("status", "SUCCESS"), new JProperty("response", response));
        }

        static JObject Failure(string message)
        {
            return new JObject(new JProperty("status", "FAILURE"), new JProperty("message", message));
        }

        static JObject Login(JObject request)
        {
            JObject user = data["users"].Cast<JObject>().FirstOrDefault(u =>
                (string)u["email"] == (string)request["email"] && (string)u["password"] == (string)request["password"]);
            if (user == null)
                return Failure("Invalid email or password");
            string token = Guid.NewGuid().ToString("N");
            tokens[token] = user;
            return Success(new JObject(new JProperty("email", user["email"]), new JProperty("username", user["username"]),
                new JProperty("token", token), new JProperty("companyid", ((int)user["companies"][0]).ToString(Invariant)),
                new JProperty("rootCompanyid", user["rootCompanyid"])));
        }

        static IEnumerable<JObject> Companies(JObject user)
        {
            var ids = user["companies"].Select(id => (int)id).ToList();
            return data["companies"].Cast<JObject>().Where(c => ids.Contains((int)c["id"]));
        }

        static bool OwnsGstin(JObject user, string gstin)
        {
            return Companies(user).Any(c => (string)c["gstin"] == gstin);
        }

        /// <summary>Road distance in km: the straight line between the pincodes times a road factor.</summary>
        static double? RoadKm(string from, string to)
        {
            JToken a = data["pincodes"][from ?? ""], b = data["pincodes"][to ?? ""];
            if (a == null || b == null) return null;
            double lat1 = (double)a[0] * Math.PI / 180, lat2 = (double)b[0] * Math.PI / 180;
            double dLat = lat2 - lat1, dLon = ((double)b[1] - (double)a[1]) * Math.PI / 180;
            double h = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Pow(Math.Sin(dLon / 2), 2);
            return 2 * 6371 * Math.Asin(Math.Sqrt(h)) * RoadFactor;
        }

        static string Text(JObject o, string name)
        {
            return (string)o[name] ?? "";
        }

        static string DayMonthYear(string text)
        {
            DateTime day;
            return DateTime.TryParseExact(text, "d/M/yyyy", Invariant, DateTimeStyles.None, out day) ? day.ToString("dd/MM/yyyy", Invariant) : null;
        }

        static JObject Generate(JObject user, JObject request)
        {
            var errors = new JArray();
            Action<string, string> reject = (field, message) => errors.Add(new JObject(
                new JProperty("field", field), new JProperty("defaultMessage", message), new JProperty("objectName", "ewbRequest"),
                new JProperty("rejectedValue", Text(request, field)), new JProperty("code", "Invalid")));
            foreach (string field in new[] { "userGstin", "fromGstin", "toGstin" })
                if (!Gstin.IsMatch(Text(request, field)) && !(field != "userGstin" && Text(request, field) == "URP"))
                    reject(field, "Invalid GSTIN");
            if (!DocNo.IsMatch(Text(request, "docNo")))
                reject("docNo", "Document number must be 1 to 16 letters, digits, / or -");
            string docDate = DayMonthYear(Text(request, "docDate"));
            if (docDate == null || DateTime.ParseExact(docDate, "dd/MM/yyyy", Invariant) > DateTime.Today)
                reject("docDate", "Document date must be a past date in d/M/yyyy");
            foreach (string field in new[] { "fromPincode", "toPincode" })
                if (!Pincode.IsMatch(Text(request, field)) || data["pincodes"][Text(request, field)] == null)
                    reject(field, "Invalid pincode");
            if (!(request["itemList"] is JArray) || !request["itemList"].Any())
                reject("itemList", "At least one item is required");
            int given;
            if (!int.TryParse(Text(request, "transDistance"), NumberStyles.None, Invariant, out given))
                reject("transDistance", "Distance must be a whole number of km");
            bool pobOfGstin = Companies(user).Any(c => (string)c["gstin"] == Text(request, "userGstin")
                && c["placesOfBusiness"].Any(p => (string)p["companyId"] == Text(request, "companyId")));
            if (!pobOfGstin)
                reject("companyId", "Place of business is not assigned for this GSTIN");
            if (errors.Count > 0)
                return new JObject(new JProperty("status", "FAILURE"), new JProperty("message", "Validation failed"), new JProperty("fieldErrors", errors));

            JObject earlier = bills.Values.FirstOrDefault(b => (string)b["docNo"] == Text(request, "docNo") && (string)b["userGstin"] == Text(request, "userGstin"));
            if (earlier != null)
                return new JObject(new JProperty("status", "FAILURE"), new JProperty("message", "Duplicate e-way bill"),
                    new JProperty("response", "An e-way bill " + earlier["ewbNo"] + " is already generated for document " + earlier["docNo"]));

            double actual = Math.Round(RoadKm(Text(request, "fromPincode"), Text(request, "toPincode")).Value);
            if (actual == 0 ? given > 100 : Math.Abs(given - actual) > actual * 0.1)
                return new JObject(new JProperty("status", "FAILURE"), new JProperty("message", "Distance mismatch"),
                    new JProperty("response", new JObject(new JProperty("ewbErrorList", new JArray(
                        new JObject(new JProperty("ewbErrorCode", "702"), new JProperty("ewbErrorDesc", "The distance between the pincodes given is too high or low")),
                        new JObject(new JProperty("ewbErrorCode", "702"), new JProperty("ewbErrorDesc", DistancePrefix + actual.ToString("000", Invariant))))))));

            DateTime now = DateTime.Now;
            int validDays = Math.Max(1, (int)Math.Ceiling(given / 200.0));
            string ewbNo = (++lastEwbNo).ToString(Invariant);
            JObject bill = new JObject();
            foreach (string field in new[] { "supplyType", "subSupplyType", "docType", "docNo", "fromGstin", "fromTrdName", "fromPlace",
                "fromPincode", "fromStateCode", "toGstin", "toTrdName", "toPlace", "toPincode", "toStateCode", "totalValue", "cgstValue",
                "sgstValue", "igstValue", "cessValue", "totInvValue", "transporterId", "transporterName", "transMode", "transDocNo",
                "vehicleNo", "vehicleType", "userGstin", "actFromStateCode", "actToStateCode" })
                if (request[field] != null) bill[field] = Text(request, field);
            bill["docDate"] = docDate;
            if (request["transDocDate"] != null) bill["transDocDate"] = DayMonthYear(Text(request, "transDocDate"));
            bill["ewbNo"] = ewbNo;
            bill["ewbDate"] = now.ToString("dd/MM/yyyy hh:mm:ss tt", Invariant);
            bill["validUpto"] = now.Date.AddDays(validDays).AddMinutes(-1).ToString("dd/MM/yyyy hh:mm:ss tt", Invariant);
            bill["status"] = "ACTIVE";
            bill["rejectStatus"] = "N";
            bill["transDistance"] = given.ToString(Invariant);
            bill["actualDist"] = actual.ToString(Invariant);
            bill["noValidDays"] = validDays.ToString(Invariant);
            bill["extendedTimes"] = "0";
            bill["generatedBy"] = Text(request, "userGstin");
            bill["generatedOn"] = bill["ewbDate"];
            bill["qrCode"] = string.Join("/", ewbNo, Text(request, "userGstin"), bill["ewbDate"]);
            if (request["vehicleNo"] != null)
                bill["vehicleDetails"] = new JArray(new JObject(new JProperty("ewbNo", ewbNo), new JProperty("vehicleNo", bill["vehicleNo"]),
                    new JProperty("vehicleType", bill["vehicleType"]), new JProperty("transDocNo", bill["transDocNo"]),
                    new JProperty("fromPlace", bill["fromPlace"]), new JProperty("fromState", bill["fromStateCode"]),
                    new JProperty("transDocDate", bill["transDocDate"]), new JProperty("vehDetUpdatedOn", bill["ewbDate"]),
                    new JProperty("transMode", bill["transMode"])));
            bills[ewbNo] = bill;
            return Success(bill);
        }

        static JObject StartRefresh(JObject user, JObject request, string body)
        {
            string gstin = Text(request, "userGstin");
            JObject company = Companies(user).FirstOrDefault(c => (string)c["gstin"] == gstin);
            DateTime from, to;
            if (company == null || !DateTime.TryParseExact(Text(request, "fromDate"), "dd/MM/yyyy", Invariant, DateTimeStyles.None, out from)
                || !DateTime.TryParseExact(Text(request, "toDate"), "dd/MM/yyyy", Invariant, DateTimeStyles.None, out to))
                return Failure("Invalid GSTIN or date range for bulk refresh");
            string status = request["status"] == null ? "ACTIVE" : Text(request, "status");
            var chosen = bills.Values.Where(b => (string)b["userGstin"] == gstin && (string)b["status"] == status
                && DateTime.ParseExact((string)b["ewbDate"], "dd/MM/yyyy hh:mm:ss tt", Invariant).Date >= from
                && DateTime.ParseExact((string)b["ewbDate"], "dd/MM/yyyy hh:mm:ss tt", Invariant).Date <= to)
                .Select(b => (string)b["ewbNo"]).ToList();
            JObject job = new JObject(new JProperty("userGstin", gstin), new JProperty("totalEwbCount", chosen.Count.ToString(Invariant)),
                new JProperty("processedEwbCount", "0"), new JProperty("status", "IN_PROGRESS"),
                new JProperty("requestTime", DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss tt", Invariant)),
                new JProperty("companyId", Text(request, "companyId")), new JProperty("tabId", Text(request, "tabId")),
                new JProperty("userMail", user["email"]), new JProperty("companyName", company["companyname"]), new JProperty("reqPayload", body));
            refreshes[gstin + "|" + Text(request, "tabId")] = new JObject(new JProperty("job", job), new JProperty("bills", new JArray(chosen)));
            return Success(job);
        }

        /// <summary>Runs the refresh asked for on its first look-up, then reports it done.</summary>
        static JObject RefreshStatus(JObject user, string gstin, string tabId)
        {
            JObject refresh;
            if (!OwnsGstin(user, gstin) || !refreshes.TryGetValue(gstin + "|" + tabId, out refresh))
                return Failure("No bulk refresh requested for " + gstin);
            JObject job = (JObject)refresh["job"];
            if ((string)job["status"] != "COMPLETED")
            {
                string now = DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss tt", Invariant);
                int processed = 0;
                foreach (string ewbNo in refresh["bills"].Select(b => (string)b))
                {
                    bills[ewbNo]["refreshedOn"] = now;
                    processed++;
                }
                job["processedEwbCount"] = processed.ToString(Invariant);
                job["status"] = "COMPLETED";
                job["completionTime"] = now;
            }
            return Success(job);
        }
    }
}
