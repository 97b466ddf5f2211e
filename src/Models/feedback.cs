/*
 * A feedback record with title, comments and email, optionally tied to a user through a nullable
 * id; its validation attributes come from MetaDataFeedBack.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace prj.Models
{
    [MetadataType(typeof(MetaDataFeedBack))]
    public partial class feedback
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Comments { get; set; }
        public string Email { get; set; }
        public Nullable<int> UserId { get; set; }
        public virtual user user { get; set; }
    }
}
