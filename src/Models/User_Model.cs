/*
 * Declares the Entity Framework context and the user entity. The context opens the database named
 * by the Database1Entities1 connection string and exposes feedback, user, product, offer and admin
 * sets.
 */
namespace prj.Models
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
public partial class Database1Entities1 : DbContext
{
    public Database1Entities1()
        : base("name=Database1Entities1")
    {

    }

    protected override void OnModelCreating(DbModelBuilder modelBuilder)
    {
        // Building the model from code is blocked; the mapping must come from the model metadata
        // referenced by the connection string.
        throw new UnintentionalCodeFirstException();
    }

    public DbSet<feedback> feedbacks { get; set; }
    public DbSet<user> users { get; set; }
    public DbSet<Product> Products { get; set; }

    public DbSet<Offer> Offers { get; set; }

    public DbSet<Admin> Admins { get; set; }
}

[MetadataType(typeof(MetaDataUser))]
public partial class user
{

    public user()
    {

        // Starts with an empty collection, so a new user's feedbacks is not null before anything
        // is loaded.
        this.feedbacks = new HashSet<feedback>();

    }


    public int Id { get; set; }

    public string email { get; set; }

    public string password { get; set; }

    public string dob { get; set; }



    public virtual ICollection<feedback> feedbacks { get; set; }

}
}
