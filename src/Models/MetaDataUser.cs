/*
 * Declares validation rules for users: email, password and date of birth are required, with email
 * and date of birth marked by data type. The constructor starts feedbacks as an empty set, so a
 * new instance has an empty collection rather than null.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace prj.Models
{
    public class MetaDataUser
    {
        public MetaDataUser()
        {
            this.feedbacks = new HashSet<feedback>();
        }


        public int Id { get; set; }

        [Required(ErrorMessage = "Please Enter your email")]
        [DataType(DataType.EmailAddress)]
        public string email { get; set; }

        [Required(ErrorMessage = "Please Enter password")]
        public string password { get; set; }

        [Required(ErrorMessage = "Please Enter your date of birth")]
        [DataType(DataType.Date)]
        public string dob { get; set; }

        public virtual ICollection<feedback> feedbacks { get; set; }
    }
}
