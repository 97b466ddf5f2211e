/*
 * Declares validation rules for products: type, name, image and price carry required-field
 * messages, while Id and Description have none.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace prj.Models
{
    public class MetaDataProduct
    {
        public int Id { get; set; }

        [Required(ErrorMessage = "Please Enter Type")]
        public string Type { get; set; }

        [Required(ErrorMessage = "Please Enter Name")]
        public string Name { get; set; }

        [Required(ErrorMessage = "Please select an image")]
        public string Image { get; set; }

        public string Description { get; set; }


        [Required(ErrorMessage = "Please Enter Price")]
        public int Price { get; set; }

    }
}
