/*
 * Serves the shop's public pages and the signed-in catalogue: men's and women's listings, offers,
 * feedback and a JSON watch search. Male, Catagory, Offer, Female, Feedback and FeedbackResponse
 * redirect to Index unless Session["userEmail"] holds the user object set at login. The other
 * actions need no login. Product queries go through the product repository, and feedback
 * submissions go through the feedback repository.
 */
using prj.Models;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;

namespace prj.Controllers
{
    public class HomeController : Controller
    {
        private prj.Models.IProductRepository productRepository = new MyProductRepository();
        private prj.Models.IFeedback feedbackRepository = new MyFeedback();

        // GET: Home
        public ActionResult Index()
        {

            return View();
        }
        public ActionResult AboutUs()
        {
            return View();
        }
        public ActionResult Male()
        {

            if (Session["userEmail"] == null)
            {
                return RedirectToAction("Index", "Home");
            }

            return View(productRepository.GetAllMenProducts());
        }
        public ActionResult Catagory()
        {

            if (Session["userEmail"] == null)
            {
                return RedirectToAction("Index", "Home");
            }

            return View();
        }
        public ActionResult Offer()
        {

            if (Session["userEmail"] == null)
            {
                return RedirectToAction("Index", "Home");
            }

            return View(productRepository.GetAllOffers());
        }
        public ActionResult Contact()
        {
            return View();
        }
        public ActionResult Female()
        {
            if (Session["userEmail"] == null)
            {
                return RedirectToAction("Index", "Home");
            }

            return View(productRepository.GetAllWomenProducts());
        }
        public ActionResult Feedback()
        {
            if (Session["userEmail"] == null)
            {
                return RedirectToAction("Index", "Home");
            }
            return View();
        }
        public ActionResult FeedbackResponse(feedback f)
        {
            if (Session["userEmail"] == null)
            {
                return RedirectToAction("Index", "Home");
            }
            // The session entry holds the whole user object rather than an email, so its Id can
            // stamp the feedback's UserId.
            user u = (user)Session["userEmail"];
            f.UserId = u.Id;
            bool response = feedbackRepository.AddFeedback(f);
            if (response)
            {
                // ViewBag.msg tells the Feedback view whether AddFeedback succeeded.
                ViewBag.msg = true;
            }
            else
            {
                ViewBag.msg = false;
            }
            return View("Feedback");
        }
        public ActionResult Search()
        {
            return View();
        }
        public JsonResult SearchWatches()
        {
            String cat = Request["cat"];
            // int.Parse throws if the price parameter is missing or not a whole number.
            int priceRange = int.Parse( Request["price"]);
            String brand = Request["brand"];
            // Price codes map to bands: 1 is 1000–1500, 2 is 1500–2500, 3 is 2500–3500 and 4 is
            // 3500–90000. For example, price=2 searches 1500 to 2500, and any other code leaves
            // both bounds at 0.
            int startinPrice=0;
            int endingPrice = 0;
            if(priceRange == 1)
            {
                startinPrice = 1000;
                endingPrice = 1500;
            }
            if(priceRange == 2)
            {
                startinPrice = 1500;
                endingPrice = 2500;
            }
            if (priceRange == 3)
            {
                startinPrice = 2500;
                endingPrice = 3500;
            }
            if (priceRange == 4)
            {
                startinPrice = 3500;
                endingPrice = 90000;
            }
            List<Product> p = productRepository.FindProducts(cat, brand, startinPrice, endingPrice);
            // An empty result is sent as JSON false instead of an empty array, so the caller
            // receives either false or a product list.
            if (p.Count == 0)
                return Json(false, JsonRequestBehavior.AllowGet);

            return Json(p, JsonRequestBehavior.AllowGet);
        }
    }
}
