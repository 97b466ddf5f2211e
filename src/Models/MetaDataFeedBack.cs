/*
 * Holds validation rules for feedback: title, comments and email are required, and email is marked
 * with the email address data type. Id, UserId and the user navigation carry no rules.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace prj.Models
{
    public class MetaDataFeedBack
    {
        public int Id { get; set; }

        [Required(ErrorMessage = "Enter the title")]
        public string Title { get; set; }

        [Required(ErrorMessage = "Enter the Comments")]
        public string Comments { get; set; }

        [DataType(DataType.EmailAddress)]
        [Required(ErrorMessage = "Enter your email")]
        public string Email { get; set; }

        public Nullable<int> UserId { get; set; }
        public virtual user user { get; set; }


    }
}
