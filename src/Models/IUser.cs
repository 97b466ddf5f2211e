/*
 * Contract for account checks and management: verifying user and admin credentials, checking
 * whether an email exists, listing, fetching, adding and deleting users, and changing passwords.
 */
using System.Collections.Generic;
using System.Web;

namespace prj.Models
{
    interface IUser
    {
        bool IsUser(user u);
        bool IsUserAvailable(string email);
        List<user> GetAllUsers();
        user GetUser(user u);
        bool AddUser(user u);
        bool DeleteUser(int id);
        bool ChangePassword(int id, string oldPassword, string newPassword);
        bool IsAdmin(Admin admin);
    }
}
