/*
 * Checks and manages accounts through one Entity Framework context per instance. Passwords are
 * stored as hashes from Crypto.HashPassword and checked with Crypto.VerifyHashedPassword, so
 * AddUser and ChangePassword hash before saving and the credential checks never compare plain
 * text. Several methods catch every exception and report failure as false or null instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Helpers;

namespace prj.Models
{
    public class MyUser:IUser
    {
        private Database1Entities1 myEntities = new Database1Entities1();
        public bool IsUser(user u) 
        {
            // Lookup is by email; a missing account or a null password returns false before
            // verification runs.
            var user = myEntities.users.FirstOrDefault(x => x.email.Equals(u.email));
            if (user == null || u.password == null || !Crypto.VerifyHashedPassword(user.password, u.password))
            {
                return false;
            }
            return true;
        }
        public bool IsUserAvailable(string email)
        {
            // True means an account with this email already exists.
            var user = myEntities.users.FirstOrDefault(x => x.email.Equals(email));
            if (user == null)
            {
                return false;
            }
            return true;

        }
        public List<user> GetAllUsers()
        {
            try
            {
                return myEntities.users.Select(x => x).ToList();
            }
            catch(Exception ex) 
            {
                // Callers receive null, not an empty list, when the query fails.
                return null;
            }
        }
        public user GetUser(user u) 
        {
            var user = myEntities.users.FirstOrDefault(x => x.email.Equals(u.email));
            return user;
        }
        public bool AddUser(user u) 
        {
            try { 
            // Replaces the plain password on the passed object with its hash before the insert.
            u.password = Crypto.HashPassword(u.password);
            myEntities.users.Add(u);
            myEntities.SaveChanges();
            return true;
            }
            catch(Exception ex) 
            {
                return false;
            }
        }
        public bool DeleteUser(int id)
        {
            try
            {
                // Any exception from lookup, removal or saving is reported as false.
                var user = myEntities.users.FirstOrDefault(x => x.Id.Equals(id));
                myEntities.users.Remove(user);
                myEntities.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        public bool ChangePassword(int id ,string oldPassword ,string newPassword) 
        {
            // Works on the Admins table: the id must belong to an admin, and the old password must
            // verify against that admin's stored hash.
            Admin admin = myEntities.Admins.FirstOrDefault(x => x.Id == id);
            if (admin==null || oldPassword == null || !Crypto.VerifyHashedPassword(admin.password, oldPassword))
            {
                return false;
            }
            admin.password = Crypto.HashPassword(newPassword);
            myEntities.Entry(admin).State = System.Data.Entity.EntityState.Modified;
            myEntities.SaveChanges();
            return true;
        }
        public bool IsAdmin(Admin admin) 
        {
            Admin admin1 = myEntities.Admins.FirstOrDefault(x=>x.email.Equals(admin.email));
            if (admin1==null || admin.password == null || !Crypto.VerifyHashedPassword(admin1.password, admin.password))
            {
                return false;
            }
            // On success the caller's object receives the stored Id, which is the key
            // ChangePassword looks up.
            admin.Id = admin1.Id;
            return true;
        }
    }
}
