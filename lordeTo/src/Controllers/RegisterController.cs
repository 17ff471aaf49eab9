/*
 * Shows the registration form and passes the entered key to ClsRegistration.FunPubRegister. A
 * result of 1 redirects to the login page; otherwise the form is shown again with a message.
 * Output caching is set to zero duration so the form is rebuilt on each request.
 */
using System;
using System.Web;
using System.Web.Mvc;

namespace lordeTo.Controllers
{
    [OutputCache(Duration = 0, VaryByParam = "none")]
    public class RegisterController : Controller
    {
        // GET: Register
        public ActionResult Index()
        {
            Models.ClsRegisterModel ObjClsRegMod = new Models.ClsRegisterModel();

            return View(ObjClsRegMod);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Index(Models.ClsRegisterModel ObjRegMod)
        {
            try
            {
                var newuserreg = new Models.ClsRegistration();

                int result = newuserreg.FunPubRegister(ObjRegMod.PropPubStrRegisterVal);

                // Results other than 1, -1 and -2 show the form again with no new message.
                if (result == 1)
                {
                    return RedirectToAction("Index", "Login");
                }

                else if (result == -1)
                {
                    ObjRegMod.PropPubStrMessage = "Invalid Registration Key";
                }

                else if (result == -2)
                {
                    ObjRegMod.PropPubStrMessage = "Outdated Registration Key";
                }



            }
            catch (Exception ex)
            {
                // The exception message and stack trace are shown to the user in the form message.
                ObjRegMod.PropPubStrMessage = ex.Message + " " + ex.StackTrace + " Registration UnSuccessfull";
            }
            return View(ObjRegMod);

        }
    }
}
