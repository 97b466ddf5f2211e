using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace prj.Models
{
    public class MyUser:IUser
    {
        private Database1Entities1 myEntities = new Database1Entities1();
        public bool IsUser(user u) 
        {
            var user = myEntities.users.FirstOrDefault(x => x.email.Equals(u.email) && x.password.Equals(u.password));
            if (user == null)
            {
                return false;
            }
            return true;
        }
        public bool IsUserAvailable(string email)
        {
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
            Admin admin = myEntities.Admins.FirstOrDefault(x => x.Id == id && x.password.Equals(oldPassword));
            if (admin==null)
            {
                return false;
            }
            admin.password = newPassword;
            myEntities.Entry(admin).State = System.Data.Entity.EntityState.Modified;
            myEntities.SaveChanges();
            return true;
        }
        public bool IsAdmin(Admin admin) 
        {
            Admin admin1 = myEntities.Admins.FirstOrDefault(x=>x.email.Equals(admin.email) && x.password.Equals(admin.password));
            if (admin1==null)
            {
                return false;
            }
            admin.Id = admin1.Id;
            return true;
        }
    }
}
