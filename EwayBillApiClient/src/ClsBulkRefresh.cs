/*
 * Holds the request body for the bulk refresh call and serializes it to JSON with
 * DataContractJsonSerializer.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization.Json;
using System.IO;

namespace EwayBillApiClient
{
   public class ClsBulkRefresh
    {
        public string userGstin { get; set; }
        public string companyId { get; set; }
        public string fromDate { get; set; }
        public string toDate { get; set; }
        public string status { get; set; }
        public string rejectStatus { get; set; }
        public string tabId { get; set; }

        public void setClsBulkRefresh(string UserGstin, string CompanyId, string TabId)
        {
            userGstin = UserGstin;
            companyId = CompanyId;
            // From six days ago through today gives seven calendar days, always written with "/".
            fromDate = DateTime.Now.AddDays(-6).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
            toDate = DateTime.Now.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
            status= "ACTIVE";
            // Written to the JSON as a null value rather than left out.
            rejectStatus = null;
            tabId = TabId;
        }
      
        /// <summary>
        /// Serializes the object passed in, not this instance. With no DataContract attributes on
        /// the class, its public read/write properties become the JSON keys.
        /// </summary>
        public string getBulkRefreshJson(ClsBulkRefresh Obj)
        {
            string JsonStr = null;
            MemoryStream mem = new MemoryStream();
           
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(Obj.GetType());
            serializer.WriteObject(mem, Obj);
            // Rewinds the stream after writing; without this, ReadToEnd would start at the end and
            // return an empty string.
            mem.Position = 0;
            StreamReader sr = new StreamReader(mem);
            JsonStr = sr.ReadToEnd();
            return JsonStr;
        }
    }
}
