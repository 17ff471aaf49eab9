/*
 * Serves the user-management pages: listing users, creating and editing them, and removing them.
 * It also provides JSON endpoints that feed the cascading state, city and plant dropdowns. Every
 * page action first checks the "username" session value and sends the visitor to the login page
 * when it is absent. Data access and dropdown sources come from fresh ClsUser instances, and the
 * dropdowns reach the views as SelectLists on ViewBag. Exceptions are caught and written to the
 * log file from AppLogfilepath, and the action still returns a result built from whatever loaded
 * before the failure.
 */
#region NameSpaces
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using iDealLogger;
using lordeTo.Models;
#endregion

namespace lordeTo.Controllers
{
    /// <summary>
    /// Module used for showing user list
    /// </summary>
    public class UserController : Controller
    {
       /// <summary>
       /// Resolved from the "LogDir" app setting each time a controller instance is created, and
       /// passed to every LogMessage call below.
       /// </summary>
       private string AppLogfilepath = Logger.GetFilePath(System.Configuration.ConfigurationSettings.AppSettings["LogDir"]);
        /// <summary>
        /// Method used for Display User Details
        /// </summary>
        /// <returns>User List</returns>
        public ActionResult Index()
        {
            // A missing "username" session entry means the visitor is not logged in.
            if (Session["username"] == null)
            {
                return RedirectToAction("Index", "Login");
            }

            ViewBag.UserName = Session["username"].ToString();

            // Starts empty so that the view still receives a list, with no rows, when GetUserList
            // throws.
            List<ClsUser> Userlist = new List<ClsUser>();

            try
            {

                ClsUser objUser = new ClsUser();
                Userlist = objUser.GetUserList();
            }
            catch (Exception ex)
            {
                LogMessages.LogMessage("UserController Index() ", ex, AppLogfilepath);
            }
            return View(Userlist);

        }

        /// <summary>
        /// Method used for Display Add user PAGE
        /// </summary>
        /// <returns>control to view</returns>
        public ActionResult Create()
        {

            if (Session["username"] == null)
            {
                return RedirectToAction("Index", "Login");
            }
            ViewBag.UserName = Session["username"].ToString();

            ClsUser objUser;

            objUser = new ClsUser();
            try
            {
                // Each SelectList takes a value field and then a text field. The state list here
                // uses the state name for both.
                ViewBag.State = new SelectList(objUser.GetState().AsDataView(), "State", "State");
                ViewBag.City = new SelectList(objUser.GetCityByDefault().AsDataView(), "CityId", "City");
                ViewBag.Roles = new SelectList(objUser.GetUserRoles().AsDataView(), "ROLE_ID", "ROLE");
                ViewBag.Plants = new SelectList(objUser.GetPlantByDefault().AsDataView(), "PlantCode", "PlantName");
                // A new user's form starts with the active flag set.
                objUser.UserActive = true;

            }
            catch (Exception ex)
            {
                LogMessages.LogMessage("UserController Create() ", ex, AppLogfilepath);
            }
            return View(objUser);
        }

        /// <summary>
        /// Method Used for remove user
        /// </summary>
        /// <param name="Email"></param>
        /// <returns>Json to view</returns>
        public JsonResult RemoveUser(String Email)
        {
            if (Session["username"] == null)
            {
                // Returns JSON null instead of a redirect, because the caller expects a JSON
                // response.
                return Json(null, JsonRequestBehavior.AllowGet);
            }
            ClsUser objUser = new ClsUser();

            // Stays 0 when RemoveUser throws, which leads to the failure response.
            int OutPut = 0;

            try
            {
                OutPut = objUser.RemoveUser(Email);
            }
            catch (Exception ex)
            {
                LogMessages.LogMessage("UserController RemoveUser() ", ex, AppLogfilepath);
            }
            // Only -1 counts as success. The client receives a two-element array, for example
            // [true, "User Deleted Successfully!!"]. Any other value, including 0, gives [false,
            // "Error :User could not be deleted!!"].
            if (OutPut == -1)
            {
                return Json(new List<object> { true, "User Deleted Successfully!!" }, JsonRequestBehavior.AllowGet);

            }
            return Json(new List<object> { false, "Error :User could not be deleted!!" }, JsonRequestBehavior.AllowGet);

        }

        /// <summary>
        /// Method Used for Display edit user PAGE
        /// </summary>
        /// <param name="id"></param>
        /// <returns>user details to view</returns>
        public ActionResult Edit(string id)
        {
            if (Session["username"] == null)
            {
                return RedirectToAction("Index", "Login");
            }

            ViewBag.UserName = Session["username"].ToString();

            ClsUser objUser;
            objUser = new ClsUser();
            try
            {
                DataTable Dt = new DataTable();
                // Each row overwrites the same fields, so the last row wins. With no rows, objUser
                // keeps its defaults and the city and plant lists are looked up with those empty
                // values.
                Dt = objUser.DtGetuserDetail(id);
                foreach (DataRow dr in Dt.Rows)
                {
                    objUser.UserId = Convert.ToInt32(dr["USER_ID"]);
                    objUser.EmaiId = dr["EMAIL_ID"].ToString();
                    // State and city names are stored as both id and display text, so the selected
                    // value matches the name-valued dropdown items built below.
                    objUser.StateId = dr["STATE"].ToString();
                    objUser.State = dr["STATE"].ToString();
                    objUser.CityId = dr["CITY"].ToString();
                    objUser.City = dr["CITY"].ToString();
                    objUser.PlantCode = dr["PLANT_CODE"].ToString();
                    objUser.PlantName = dr["PLANT_NAME"].ToString();
                    // Only the exact string "1" marks the user active; any other STATUS value,
                    // including empty, means inactive.
                    objUser.UserActive = dr["STATUS"].ToString() == "1" ? true : false;
                    objUser.RoleId = dr["ROLE_ID"].ToString();
                }
                // The city list depends on the user's state, and the plant list depends on the
                // user's city, mirroring the cascade served by GetCity and GetPlants.
                var CityList = objUser.GetCity(objUser.State);
                var PlantList = objUser.GetPlant(objUser.CityId);
                DataTable dtCity = new DataTable();
                dtCity.Columns.Add("City_id");
                dtCity.Columns.Add("City");
                var CityCount = 0;
                foreach (var obj in CityList)
                {
                    var item = obj;
                    // Rows.Add() with no arguments appends an empty row, and CityCount is that
                    // row's index. For three cities, rows 0, 1 and 2 are filled. "City_Id"
                    // resolves to the "City_id" column because DataRow column-name lookup ignores
                    // case.
                    dtCity.Rows.Add();
                    dtCity.Rows[CityCount]["City_Id"] = item.City;
                    dtCity.Rows[CityCount]["City"] = item.City;
                    CityCount += 1;

                }

                var dtPlant = new DataTable();
                dtPlant.Columns.Add("PlantCode");
                dtPlant.Columns.Add("PlantName");
                var PlantCount = 0;
                foreach (var obj in PlantList)
                {
                    var item = obj;
                    dtPlant.Rows.Add();
                    dtPlant.Rows[PlantCount]["PlantCode"] = item.PlantCode;
                    dtPlant.Rows[PlantCount]["PlantName"] = item.PlantName;
                    PlantCount += 1;
                }
                // The state list here uses StateId as its value field, while Create uses State.
                ViewBag.State = new SelectList(objUser.GetState().AsDataView(), "StateId", "State");
                ViewBag.City = new SelectList(dtCity.AsDataView(), "City_ID", "City");
                ViewBag.Roles = new SelectList(objUser.GetUserRoles().AsDataView(), "ROLE_ID", "ROLE");
                ViewBag.Plants = new SelectList(dtPlant.AsDataView(), "PlantCode", "PlantName");


            }
            catch (Exception ex)
            {
                LogMessages.LogMessage("UserController Edit() ", ex, AppLogfilepath);
            }
            return View(objUser);
        }

        /// <summary>
        /// Method Used for updating edit userdetails
        /// </summary>
        /// <param name="ObjUser"></param>
        /// <returns>to view</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(ClsUser ObjUser)
        {
            if (Session["username"] == null)
            {
                return RedirectToAction("Index", "Login");
            }
            ViewBag.UserName = Session["username"].ToString();
            ClsUser objUser;
            objUser = new ClsUser();
            int result = 0;

            try
            {
                // Runs on the posted model and maps UserActive to "1" or "0". If it throws, result
                // stays 0 and the failure message is shown.
                result = ObjUser.UpdateUser(ObjUser.EmaiId, ObjUser.PlantCode, ObjUser.RoleId, ObjUser.UserActive == true ? "1" : "0", Convert.ToInt32(ObjUser.UserId));
            }
            catch (Exception ex)
            {
                LogMessages.LogMessage("UserController Edit() Post Method ", ex, AppLogfilepath);
            }
            // For updates only a return of exactly 1 counts as success, whereas create and remove
            // treat -1 as success.
            if (result == 1)
            {
                // ViewBag does not survive between requests, so both branches rebuild the
                // dropdowns with the default lists before re-rendering.
                ViewBag.State = new SelectList(objUser.GetState().AsDataView(), "State", "State");
                ViewBag.City = new SelectList(objUser.GetCityByDefault().AsDataView(), "CityId", "City");
                ViewBag.Roles = new SelectList(objUser.GetUserRoles().AsDataView(), "ROLE_ID", "ROLE");
                ViewBag.Plants = new SelectList(objUser.GetPlantByDefault().AsDataView(), "PlantCode", "PlantName");
                objUser.UserActive = true;
                ViewBag.msg = "User Updated Successfully!!";
            }
            else
            {
                ViewBag.State = new SelectList(objUser.GetState().AsDataView(), "State", "State");
                ViewBag.City = new SelectList(objUser.GetCityByDefault().AsDataView(), "CityId", "City");
                ViewBag.Roles = new SelectList(objUser.GetUserRoles().AsDataView(), "ROLE_ID", "ROLE");
                ViewBag.Plants = new SelectList(objUser.GetPlantByDefault().AsDataView(), "PlantCode", "PlantName");
                objUser.UserActive = true;
                ViewBag.msg = "User could not be updated!!";
            }
            // Re-renders with the posted model, so the form keeps the submitted values.
            return View(ObjUser);
        }

        /// <summary>
        /// Method Used for Updating new User Details
        /// </summary>
        /// <param name="ObjUser"></param>
        /// <returns>User Details</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create(ClsUser ObjUser)
        {
            if (Session["username"] == null)
            {
                return RedirectToAction("Index", "Login");
            }

            ViewBag.UserName = Session["username"].ToString();
            ClsUser ObjUserData;
            ObjUserData = new ClsUser();
            DataTable Dt = null;
            int result = 0;

            try
            {
                // Trailing whitespace is trimmed before the duplicate lookup. A null EmaiId throws
                // here; the catch handles it and leaves Dt null.
                Dt = ObjUserData.CheckExistUser(ObjUser.EmaiId.TrimEnd());
            }
            catch (Exception ex)
            {
                LogMessages.LogMessage("UserController Create() Post Method ", ex, AppLogfilepath);
            }
            // Any returned row means the email already belongs to a user.
            if (Dt != null && Dt.Rows.Count > 0)
            {
                ViewBag.State = new SelectList(ObjUserData.GetState().AsDataView(), "State", "State");
                ViewBag.City = new SelectList(ObjUserData.GetCityByDefault().AsDataView(), "CityId", "City");
                ViewBag.Roles = new SelectList(ObjUserData.GetUserRoles().AsDataView(), "ROLE_ID", "ROLE");
                ViewBag.Plants = new SelectList(ObjUserData.GetPlantByDefault().AsDataView(), "PlantCode", "PlantName");
                ObjUserData.UserActive = true;
                ViewBag.Existmsg = "User is already exist!!";
            }
            else
            {
                // A null Dt means the lookup failed. Creation is then skipped, result stays 0, and
                // the "could not be created" message is shown.
                if (Dt != null)
                    result = ObjUser.CreateUser(ObjUser.EmaiId, ObjUser.PlantCode, ObjUser.RoleId, ObjUser.UserActive == true ? "1" : "0");
                // For creation, -1 is the success code.
                if (result == -1)
                {
                    ViewBag.State = new SelectList(ObjUserData.GetState().AsDataView(), "State", "State");
                    ViewBag.City = new SelectList(ObjUserData.GetCityByDefault().AsDataView(), "CityId", "City");
                    ViewBag.Roles = new SelectList(ObjUserData.GetUserRoles().AsDataView(), "ROLE_ID", "ROLE");
                    ViewBag.Plants = new SelectList(ObjUserData.GetPlantByDefault().AsDataView(), "PlantCode", "PlantName");
                    ObjUserData.UserActive = true;
                    ViewBag.msg = "User Created Successfully!!";
                }
                else
                {
                    ViewBag.State = new SelectList(ObjUserData.GetState().AsDataView(), "State", "State");
                    ViewBag.City = new SelectList(ObjUserData.GetCityByDefault().AsDataView(), "CityId", "City");
                    ViewBag.Roles = new SelectList(ObjUserData.GetUserRoles().AsDataView(), "ROLE_ID", "ROLE");
                    ViewBag.Plants = new SelectList(ObjUserData.GetPlantByDefault().AsDataView(), "PlantCode", "PlantName");
                    ViewBag.msg = "User could not be created!!";
                }
            }

            // Returns a fresh ClsUser rather than the posted one, so the form comes back without
            // the submitted values.
            return View(ObjUserData);
        }

        /// <summary>
        /// Method Used For Get City
        /// </summary>
        /// <param name="State"></param>
        /// <returns>City details</returns>
        public JsonResult GetCity(string State)
        {
            ClsUser objCity = new ClsUser();
            string jsonResult = string.Empty;
            try
            {
                // The city name serves as both text and value. The list is serialized to an
                // indented JSON string, and Json() encodes that string again, so the client
                // receives a string it must parse a second time. On an exception, the client
                // receives an empty string.
                objCity.PropPubListCity = new ClsUser().GetCity(State).AsEnumerable().Select(dr => new SelectListItem { Text = dr.City, Value = dr.City.ToString() });
                jsonResult = Newtonsoft.Json.JsonConvert.SerializeObject(objCity.PropPubListCity, Newtonsoft.Json.Formatting.Indented);
            }
            catch (Exception ex)
            {
                LogMessages.LogMessage("UserController GetCity() ", ex, AppLogfilepath);
            }
            JsonResult Json = this.Json(jsonResult, JsonRequestBehavior.AllowGet);
            return Json;
        }

        /// <summary>
        /// Method used for getting Plant Details
        /// </summary>
        /// <param name="City"></param>
        /// <returns>Json to view</returns>
        public JsonResult GetPlants(string City)
        {
            ClsUser objPlant = new ClsUser();
            try
            {
                // Plant name becomes the item text and plant code the value. ToList makes the
                // query run here, inside the try, so lookup errors are caught and logged.
                objPlant.PropPubListPlants = new ClsUser().GetPlant(City).AsEnumerable().Select(dr => new SelectListItem { Text = dr.PlantName, Value = dr.PlantCode.ToString() }).ToList();

            }
            catch (Exception ex)
            {
                LogMessages.LogMessage("UserController GetPlants() ", ex, AppLogfilepath);
            }
            // Wraps the plant list in a one-element array, so the client gets [[...]] and reads
            // the items from index 0. After an exception, that element is whatever
            // PropPubListPlants holds by default.
            JsonResult Json = this.Json(new List<Object> {  objPlant.PropPubListPlants }, JsonRequestBehavior.AllowGet);
            return Json;
        }
    }
}
