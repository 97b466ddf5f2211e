/*
 * Entity for a product; Price is a whole number, and Type holds the category that the men, women
 * and filter queries match.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace prj.Models
{
    [MetadataType(typeof(MetaDataProduct))]
    public class Product
    {
        public int Id { get; set; }
        public string Type { get; set; }
        public string Name { get; set; }
        public string Image { get; set; }
        public string Description { get; set; }
        public int Price { get; set; }
    }
}
