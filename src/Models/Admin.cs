/*
 * Plain data for one admin login: an id, an email and a password.
 */
using System.Web;

namespace prj.Models
{
    public class Admin
    {
        public int Id { get; set; }
        public string email { get; set; }
        public string password { get; set; }
    }
}
