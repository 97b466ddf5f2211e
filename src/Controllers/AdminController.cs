/*
 * Serves the administration area: product, offer and user management, admin login, password change
 * and a feedback listing. Every action except Login, LoginAdmin and Logout first checks
 * Session["Admin"] and redirects to Login when it is null. LoginAdmin sets that entry after
 * IsAdmin accepts the submitted credentials. Product and offer work goes through the product
 * repository, user and admin work through the user repository, and uploaded images are written
 * under ~/Uploads. The feedback list reads the entity context directly.
 */
using prj.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace prj.Controllers
{
    public class AdminController : Controller
    {
        private prj.Models.IProductRepository productRepository = new MyProductRepository();
        private prj.Models.IUser userRepository = new MyUser();


        // GET: Admin
        public ActionResult Index()
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("Login");
            }
            return View();
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Delete(int id)
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("Login");
            }
            // Only Id is set, and DeleteProduct uses this stub to identify the product.
            Product p = new Product();
            p.Id = id;
            productRepository.DeleteProduct(p);

            return RedirectToAction("Categories");

        }
        public ActionResult Categories()
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("Login");
            }

            return View(productRepository.GetAllProducts());
        }

        public ActionResult AddProduct()
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("Login");
            }

            return View();
        }

        public ActionResult Add(Product p)
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("Login");
            }

            // The product is saved first and its Id read back with GetProductId, because the image
            // file names need that Id before any file is written.
            productRepository.AddNew(p);
            p.Id = productRepository.GetProductId(p);


            int x = 0;
            int imgCount = 1;
            //save images of product
            for (x = 0; x < Request.Files.Count; x++)
            {
                HttpPostedFileBase file = Request.Files[x];

                if (file != null && file.ContentLength > 0)
                {
                    try
                    {
                        // Names combine the product Id and a 1-based counter; for example, Id 7
                        // gives "7 _1-.jpg" and then "7 _2-.jpg", with the space before the
                        // underscore kept in the name.
                        string savedFileName = Server.MapPath("~/Uploads/" + p.Id + " _" + imgCount + "-.jpg");
                        file.SaveAs(savedFileName);
                    }
                    catch (Exception)
                    {
                        // A failed save returns the error view after the product row has already
                        // been added and before Image is updated.
                        return View("Error");
                    }
                }
                // The counter advances for every slot, including empty ones, so each number
                // follows the file's position in the request.
                imgCount++;
            }
            // Image stores the number of file slots in the request, not a file name; three slots
            // give "3" even if some were empty.
            p.Image = x.ToString();
            productRepository.ChangeProduct(p);
            return RedirectToAction("Categories");
        }

        public ActionResult EditProduct(int id)
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("Login");
            }

            Product old = new Product();
            old.Id = id;
            // GetProduct looks up the full product by the Id on this stub.
            old = productRepository.GetProduct(old);
            return View(old);
        }

        public ActionResult Edit(Product p)
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("Login");
            }

            // The bound Product, including the Id posted with the form, goes straight to
            // ChangeProduct.
            productRepository.ChangeProduct(p);
            return RedirectToAction("Categories");
        }

        //managing offer
        public ActionResult ManageOffers()
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("Login");
            }

            List<Offer> offers = productRepository.GetAllOffers();
            return View(offers);
        }

        public ActionResult AddOffer()
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("Login");
            }

            return View();
        }

        public ActionResult AddOffers(Offer p)
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("Login");
            }

            for (int x = 0; x < Request.Files.Count; x++)
            {
                HttpPostedFileBase file = Request.Files[x];

                if (file != null && file.ContentLength > 0)
                {
                    try
                    {
                        // GetFileName keeps only the name part of the client-supplied path.
                        string fileName = Path.GetFileName(file.FileName);
                        string savedFileName = Server.MapPath("~/Uploads/" +
                           fileName);
                        // Image ends up holding the name of the last non-empty upload, and a file
                        // with the same name overwrites the earlier one in Uploads.
                        p.Image = fileName;
                        file.SaveAs(savedFileName);
                    }
                    catch (Exception)
                    {
                        return View("Error");
                    }
                }

            }
            // The offer is added only after every upload has been saved. With no upload, Image
            // keeps whatever was bound from the form.
            productRepository.AddOffer(p);
            return RedirectToAction("ManageOffers");
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteOffer(int id)
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("Login");
            }

            productRepository.DeleteOffer(id);
            return RedirectToAction("ManageOffers");
        }


        //managing user
        public ActionResult Users()
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("Login");
            }

            List<user> users = userRepository.GetAllUsers();
            return View(users);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteUser(int id)
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("Login");
            }

            userRepository.DeleteUser(id);
            return RedirectToAction("Users");
        }

        //login admin
        public ActionResult Login()
        {
            return View();
        }

        public ActionResult LoginAdmin(Admin admin)
        {
            if (userRepository.IsAdmin(admin))
            {
                // The Admin object bound from the login form is stored as is, and
                // ChangePasswordNow later reads its Id from here.
                Session["Admin"] = admin;
                return RedirectToAction("Index");
            }
            return RedirectToAction("Login");
        }

        public ActionResult Logout()
        {
            Session["Admin"] = null;
            // Abandon ends the whole session, which also drops any user login held in
            // Session["userEmail"].
            Session.Abandon();
            return RedirectToAction("Index", "Home");
        }
        public ActionResult ChangePassword()
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("Login");
            }
            return View();
        }
        public ActionResult ChangePasswordNow( string oldpassword, string newpassword)
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("Login");
            }
            Admin a = (Admin)Session["Admin"];
            // ViewBag.changed tells the ChangePassword view whether the repository reported
            // success.
            if(userRepository.ChangePassword(a.Id,oldpassword,newpassword)== true)
            {
                ViewBag.changed = true;
            }
            else
            {
                ViewBag.changed = false;
            }

            return View("ChangePassword");
        }


    //feedback
    public ActionResult FeedBack()
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("Login");
            }
            using (Database1Entities1 db = new Database1Entities1())
            {
                // ToList runs the query inside the using block, before the context is disposed.
                return View(db.feedbacks.ToList());
            }
        }
    }
}
