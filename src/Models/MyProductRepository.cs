/*
 * Stores products and offers through one Entity Framework context per repository instance. Each
 * write method ends with SaveChanges, so each call saves on its own. Change and delete first load
 * the stored row by Id and return without saving when it is missing. The filter method picks one
 * of four queries depending on which criteria are blank.
 */
using prj.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace prj.Models
{
    public class MyProductRepository:IProductRepository
    {
        /// <summary>
        /// Kept for the lifetime of this object, so entities loaded by one call stay tracked for
        /// later calls on the same instance.
        /// </summary>
        private Database1Entities1 entities = new Database1Entities1();
        public void AddNew(Product p) 
        {
            entities.Products.Add(p);
            entities.SaveChanges();
        }
        public Product GetProduct(Product p) 
        {
           // Only p.Id is used; returns null when no product has that Id.
           return entities.Products.FirstOrDefault(x=>x.Id.Equals(p.Id));
        }
        public List<Product> GetAllProducts()
        {
            return entities.Products.Select(x => x).ToList();
        }
        public List<Product>GetAllMenProducts() 
        {
            return entities.Products.Where(x=>x.Type.Equals("men")).Select(x=>x).ToList();
        }
        public List<Product> GetAllWomenProducts()
        {
            return entities.Products.Where(x => x.Type.Equals("women")).Select(x => x).ToList();
        }
        public void ChangeProduct(Product p) 
        {
            // Fields of p act as a patch: null or empty strings and a Price of 0 mean keep the
            // stored value, so this method cannot set a price to 0 or clear a text field.
            Product prod = entities.Products.FirstOrDefault(x => x.Id == p.Id);
            if (prod == null)
            {
                return;
            }
            if (!String.IsNullOrEmpty(p.Description))
            {
                prod.Description = p.Description;
            }
            if (!String.IsNullOrEmpty(p.Image))
            {
                prod.Image = p.Image;
            }
            if (!String.IsNullOrEmpty(p.Name))
            {
                prod.Name = p.Name;
            }
            if (p.Price != 0)
            {
                prod.Price = p.Price;
            }
            if (!String.IsNullOrEmpty(p.Type))
            {
                prod.Type = p.Type;
            }

            // Marks every column for writing, not only the ones changed above.
            entities.Entry(prod).State = System.Data.Entity.EntityState.Modified;
            entities.SaveChanges();
        }
        public void DeleteProduct(Product p) 
        {
            Product prod = entities.Products.FirstOrDefault(x=>x.Id.Equals(p.Id));
            if (prod == null)
            {
                return;
            }
            entities.Products.Remove(prod);
            entities.SaveChanges();
        }
        public int GetProductId(Product p) 
        {
            // Matches on description, name, price and type together; the Id of p is ignored.
            var query = entities.Products.Where(x => x.Description.Equals(p.Description) && p.Name.Equals(x.Name) && x.Price == p.Price && x.Type.Equals(p.Type)).Select(x=>x.Id);
            // Stays 0 when nothing matches; when several rows match, the loop leaves the last Id
            // the query yields.
            int Id = 0;
            foreach (var item in query)
            {
                Id = item;
            }
            return Id;
        }
        public List<Product> FindProducts(string cat,string brand ,int priceStart , int priceFinish) 
        {
            // Both prices at 0 means no price filter, and an empty brand means no brand filter;
            // brand is matched against Name. If only one bound is 0 the range still applies, so
            // priceStart 0 and priceFinish 500 keeps prices 0 through 500.
            if (string.IsNullOrEmpty(brand) && priceFinish==0 && priceStart==0)
            {
                return entities.Products.Where(x => x.Type.Equals(cat)).Select(x => x).ToList();
            }
            if (string.IsNullOrEmpty(brand))
            {
                return entities.Products.Where(x => x.Type.Equals(cat) && x.Price>=priceStart && x.Price<=priceFinish ).Select(x => x).ToList();
            }
            if (priceFinish==0 && priceStart==0)
            {
                return entities.Products.Where(x => x.Type.Equals(cat) && x.Name.Equals(brand)).Select(x => x).ToList();
            }
            return entities.Products.Where(x => x.Type.Equals(cat) && x.Price >= priceStart && x.Price <= priceFinish && x.Name.Equals(brand)).Select(x => x).ToList();

        }
        public void AddOffer(Offer f) 
        {
            entities.Offers.Add(f);
            entities.SaveChanges();
        }
        public void DeleteOffer(int id) 
        {
            Offer f = entities.Offers.FirstOrDefault(x=>x.Id==id);
            if (f == null)
            {
                return;
            }
            entities.Offers.Remove(f);
            entities.SaveChanges();
        }
        public List<Offer> GetAllOffers() 
        {
            return entities.Offers.ToList();
        }
    }
}
