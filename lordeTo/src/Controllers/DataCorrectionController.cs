/*
 * Serves pages for reviewing corrected document records and editing their transport and vehicle
 * details. Index reads corrected rows from ClsDataCollection into a list of ClsEwayBill for
 * display. The GET Edit action pre-fills one document's vehicle details and two drop-downs, and
 * the POST Edit action resolves the chosen vehicle-type ID to its name and writes the edits back
 * through UpdateVehicleData. Each action first requires a username in the session and otherwise
 * redirects to the login page.
 */
using EwayBillApiClient;
using Microsoft.CSharp;
using Microsoft.CSharp.RuntimeBinder;
using lordeTo.Models;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Runtime.CompilerServices;

namespace lordeTo.Controllers
{
    public class DataCorrectionController : Controller
    {
        // GET: DataCorrection
        public ActionResult Index()
        {
            // Every action begins with this check, so the later Session["username"].ToString()
            // calls cannot be reached with a missing value.
            if (Session["username"] == null)
            {
                return RedirectToAction("Index", "Login");
            }
            List<ClsEwayBill> objList = new List<ClsEwayBill>();
            try
            {
          
                ClsDataCollection obj = new ClsDataCollection();
                DataTable dt = new DataTable();
                string mailid = Session["EmailId"].ToString();
                // Both branches make the same call, so the DatabaseType setting does not change
                // which data is loaded here.
                if (ConfigurationManager.AppSettings["DatabaseType"] == "Oracle")
                {
                    dt = obj.GetCorrectedData();
                }
                else
                {
                    dt = obj.GetCorrectedData();
                }
                if (dt.Rows.Count > 0)
                {
                    // Each row is copied column by column into string properties; a missing column
                    // throws and is handled by the catch below.
                    foreach (DataRow dr in dt.Rows)
                    {
                        ClsEwayBill objDatatable = new ClsEwayBill();
                        objDatatable.docNo = dr["DOCNO"].ToString();
                        objDatatable.docDate = dr["DOCDATE"].ToString();
                        objDatatable.fromGstin = dr["FROMGSTIN"].ToString();
                        objDatatable.toGstin = dr["TOGSTIN"].ToString();
                        objDatatable.totalValue = dr["TOTALVALUE"].ToString();
                        objDatatable.cgstValue = dr["CGSTVALUE"].ToString();
                        objDatatable.sgstValue = dr["SGSTVALUE"].ToString();
                        objDatatable.igstValue = dr["IGSTVALUE"].ToString();
                        objDatatable.transMode = dr["TRANSMODE"].ToString();
                        objDatatable.userGstin = dr["USERGSTIN"].ToString();

                        objList.Add(objDatatable);
                    }
                }

                ViewBag.UserName = Session["username"].ToString();
            }
            catch (Exception e)
            {
                // Any exception in the try block ends here, so the view is rendered with a null
                // model and only this message.
                ViewBag.msg = "Unable to connect with DataBase!!!";
                return View();
            
            }
            return View(objList);
        }

        // GET: DataCorrection/Edit/5
        public ActionResult Edit(String id)
        {
            if (Session["username"] == null)
            {
                return RedirectToAction("Index", "Login");
            }
            ViewBag.UserName = Session["username"].ToString();

            ClsEwayBill obj = new ClsEwayBill();
            ClsDataCollection objStateCollection = new ClsDataCollection();
            DataTable dt1 = new DataTable();
            DataTable dt2 = new DataTable();

            // Vehicle types and transport modes fill the two drop-downs, keyed by their ID columns
            // and showing their text columns.
            if (ConfigurationManager.AppSettings["DatabaseType"] == "Oracle")
            {
                dt1 = objStateCollection.FillDropDwonVehicleType();
                dt2 = objStateCollection.FillDropDwonTransportMode();
            }
            else
            {
                dt1 = objStateCollection.FillDropDwonVehicleType();
                dt2 = objStateCollection.FillDropDwonTransportMode();
            }

            ViewBag.VehicleType = new SelectList(dt1.AsDataView(), "VEHICLE_TYPE_ID", "vehicletype");
            ViewBag.TrnsPort = new SelectList(dt2.AsDataView(), "TRANS_ID", "TRANS_DEC");

            DataTable dt = new DataTable();
            if (ConfigurationManager.AppSettings["DatabaseType"] == "Oracle")
            {
                dt = objStateCollection.FillVehicleDetails(id);

            }
            else
            {
                dt = objStateCollection.FillVehicleDetails(id);
            }

            // docNo comes from the route id before the lookup, so it is set even when no vehicle
            // row is found.
            obj.docNo = id;

            // Only the first row is used because of the break; with zero rows every field except
            // docNo keeps its default.
            foreach (DataRow dr in dt.Rows)
            {

                obj.transporterName = (dr["transportername"] == null) ? "" : dr["transportername"].ToString();
                obj.VEHICLE_TYPE_ID = (dr["VEHICLE_TYPE_ID"] == null) ? "" : dr["VEHICLE_TYPE_ID"].ToString();
                obj.vehicleNo = (dr["vehicleno"] == null) ? "" : dr["vehicleno"].ToString();
                obj.transporterId = (dr["transporterid"] == null) ? "" : dr["transporterid"].ToString();
                obj.transMode = (dr["transMode"] == null) ? "" : dr["transMode"].ToString();
                // A null value gives an empty string from ToString and stays empty; otherwise the
                // value is converted and formatted as four-digit year, month, day, and a value
                // that is not a date throws.
                obj.transDocDate = (dr["transDocDate"].ToString() == "") ? "" : Convert.ToDateTime(dr["transDocDate"]).ToString("yyyy-MM-dd");
                // This overwrites the transMode value assigned two lines above.
                obj.transMode = (dr["transmode"] == null) ? "" : dr["transmode"].ToString();
                obj.transDocNo = (dr["transdocno"] == null) ? "" : dr["transdocno"].ToString();
                break;
            }

            ViewBag.VehicleType = new SelectList(dt1.AsDataView(), "VEHICLE_TYPE_ID", "vehicletype");
            ViewBag.TrnsPort = new SelectList(dt2.AsDataView(), "TRANS_ID", "TRANS_DEC");

            return View(obj);
        }

        // POST: DataCorrection/Edit/5
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(ClsEwayBill obj)
        {
            if (Session["username"] == null)
            {
                return RedirectToAction("Index", "Login");
            }

            // The drop-downs are rebuilt because the same view is rendered again after the post
            // and ViewBag does not carry over between requests.
            ClsDataCollection objStateCollection = new ClsDataCollection();
            DataTable dt1 = new DataTable();
            DataTable dt2 = new DataTable();

            if (ConfigurationManager.AppSettings["DatabaseType"] == "Oracle")
            {
                dt1 = objStateCollection.FillDropDwonVehicleType();
                dt2 = objStateCollection.FillDropDwonTransportMode();
            }
            else
            {
                dt1 = objStateCollection.FillDropDwonVehicleType();
                dt2 = objStateCollection.FillDropDwonTransportMode();
            }
            ViewBag.VehicleType = new SelectList(dt1.AsDataView(), "VEHICLE_TYPE_ID", "vehicletype");
            ViewBag.TrnsPort = new SelectList(dt2.AsDataView(), "TRANS_ID", "TRANS_DEC");
            ViewBag.UserName = Session["username"].ToString();


            var dsvehicle = objStateCollection.FillDropDwonVehicleType();
            string dt = ConfigurationSettings.AppSettings["DatabaseType"];
            // Field<T> needs the exact stored type: the Oracle branch reads the ID column as
            // decimal and the other as int. For example, a posted ID of "3" becomes 3 and matches
            // the row with ID 3, whose VehicleType text is then copied into obj.vehicleType.
            if (dt == "Oracle")
            {
                var result = from type in dsvehicle.AsEnumerable()
                             where type.Field<decimal>("VEHICLE_TYPE_ID") == (Convert.ToDecimal(obj.VEHICLE_TYPE_ID))
                             select new
                             {
                                VehicleType = type.Field<String>("VehicleType"),
                             };

                // If several rows match, the last one wins; if none match, vehicleType keeps
                // whatever value was posted.
                foreach (var data in result)
                {
                    obj.vehicleType = (data.VehicleType);
                }
            }
            else
            {
                var result = from type in dsvehicle.AsEnumerable()
                             where type.Field<int>("VEHICLE_TYPE_ID") == Convert.ToInt32(obj.VEHICLE_TYPE_ID)
                             select new
                             {
                                 VehicleType = type.Field<String>("VehicleType"),
                             };

                foreach (var data in result)
                {
                    obj.vehicleType = (data.VehicleType);
                }
            }


            // The vehicle type is passed as its name, resolved above, not as the posted ID.
            int result1 = objStateCollection.UpdateVehicleData(obj.transporterName, obj.vehicleType, obj.vehicleNo, obj.transporterId,
                             obj.transDocDate, obj.transMode, obj.transDocNo, obj.docNo);
            // Only a return of -1 counts as success; any other value, including zero or a positive
            // count, shows the failure message.
            if (result1 == -1)
            {
                ViewBag.msg = "Records Updated Successfully!!!";
            }
            else
            {
                ViewBag.msg = "Records Not Saved!!!";
            }

            // The view is returned without a model, so only the message, user name and drop-downs
            // are set here.
            return View();
        }

    }
}
