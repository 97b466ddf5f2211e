/*
 * Handles user login, logout and sign-up, and answers an email availability query as JSON. A
 * successful login stores the object returned by GetUser in Session["userEmail"], which
 * HomeController checks to decide whether a user is signed in. Logout clears that entry.
 */
using prj.Models;
using System;
using System.Web;
using System.Web.Mvc;

namespace prj.Controllers
{
    public class AccountController : Controller
    {
        private prj.Models.IUser dataUser = new MyUser();
        [AllowAnonymous]
        public ActionResult LogIn()
        {
            return View();
        }

        public ActionResult LogInUser(user u)
        {
            if (dataUser.IsUser(u) == false)
            {
                return View("Error");
            }
            Session["userEmail"] = dataUser.GetUser(u);
            return RedirectToAction("Catagory", "Home");

        }

        public ActionResult LogOut()
        {
            Session["userEmail"] = null;
            return RedirectToAction("Index", "Home");

        }

        public ActionResult SignUp()
        {
            return View();
        }

        public ActionResult Register(user user)
        {
            bool response = dataUser.AddUser(user);
            if (response == false)
            {
                return View("Error");
            }
            // On success the login view is rendered directly, not redirected to, so the user still
            // has to log in after registering.
            return View("LogIn");
        }


        public JsonResult IsUser()

        {
            string email = Request["email"];
            

            // The JSON body is a bare true or false for GET requests, and IsUserAvailable decides
            // what "available" means.
            if (dataUser.IsUserAvailable(email))

            {
                return Json(true, JsonRequestBehavior.AllowGet);

            }

            return Json(false, JsonRequestBehavior.AllowGet);
        }
    }
}
