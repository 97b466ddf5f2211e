/*
 * Contract for product and offer storage: adding, reading, filtering, changing and deleting
 * products, plus adding, listing and deleting offers.
 */
using prj.Models;
using System.Collections.Generic;
using System.Web;

namespace prj.Models
{
    interface IProductRepository
    {
        void AddNew(Product p);
        Product GetProduct(Product p);
        List<Product> GetAllProducts();
        List<Product> GetAllMenProducts();
        List<Product> GetAllWomenProducts();
        void ChangeProduct(Product p);
        void DeleteProduct(Product p);
        int GetProductId(Product p);
        /// <summary>
        /// Filters products of one category by brand and by an inclusive price range.
        /// </summary>
        List<Product> FindProducts(string cat, string brand, int priceStart, int priceFinish);
        void AddOffer(Offer f);
        void DeleteOffer(int id);
        List<Offer> GetAllOffers();
    }
}
