/*
 * Entity for an offer with an Id, a description and an image.
 */
using System.Web;

namespace prj.Models
{
    public class Offer
    {
        public int Id { get; set; }
        public string Description { get; set; }
        public string Image { get; set; }
        
    }


}
