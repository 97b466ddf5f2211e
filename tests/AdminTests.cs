/*
 * xUnit tests of the admin area, driven over HTTP against the shared Site fixture and checked
 * through page text, final redirect paths, sqlite3 queries and files in the copy's Uploads folder.
 * Each test logs in with its own cookie-holding client from site.Admin(). Tests create their own
 * products and users and find them again by name or email, so these must stay unique among all
 * tests that share the one database.
 */
using System.IO;
using Xunit;

/// <summary>
/// Joining the "site" collection makes xUnit pass the single shared Site instance to the
/// constructor.
/// </summary>
[Collection("site")]
public class AdminTests
{
    readonly Site site;

    public AdminTests(Site site) => this.site = site;

    /// <summary>
    /// Gives the Id as sqlite3 prints it, or an empty string when no product has that name, which
    /// the delete check relies on.
    /// </summary>
    string ProductId(string name) => site.Query($"select Id from Product where Name = '{name}'");

    [Fact]
    public void LoginNeedsTheRightPasswordAndLogoutEndsTheSession()
    {
        // Landing gives the path after redirects, so an anonymous client and a wrong-password
        // login both end up on the login page.
        Assert.Equal("/Admin/Login", Site.Landing(site.Browser(), "Admin/Users"));
        Assert.Equal("/Admin/Login", Site.Landing(site.Admin("wrong"), "Admin/Index"));
        var admin = site.Admin();
        Assert.Equal("/Admin/Index", Site.Landing(admin, "Admin/Index"));
        // Logout must invalidate the session held in this client's cookies, because the next visit
        // is sent with the same cookies.
        Site.Get(admin, "Admin/Logout");
        Assert.Equal("/Admin/Login", Site.Landing(admin, "Admin/Index"));
    }

    [Fact]
    public void AddSavesEachPictureAndCategoriesListsTheProduct()
    {
        string page = Site.Upload(site.Admin(), "Admin/Add", new[] { "Type", "men", "Name", "Added", "Description", "d", "Price", "1500" }, "a.jpg", "b.jpg");
        string id = ProductId("Added");
        Assert.Contains("<td>Added</td>", page);
        // The Image column holds the number of pictures, and each picture is saved as "<id>
        // _<n>-.jpg": for example, product 7 gets "7 _1-.jpg" and "7 _2-.jpg".
        Assert.Equal("2", site.Query($"select Image from Product where Id = {id}"));
        Assert.True(File.Exists($"{site.AppDir}/Uploads/{id} _1-.jpg"));
        Assert.True(File.Exists($"{site.AppDir}/Uploads/{id} _2-.jpg"));
    }

    [Fact]
    public void EditChangesTheFieldsGivenAndDeleteRemovesTheProduct()
    {
        var admin = site.Admin();
        Site.Upload(admin, "Admin/Add", new[] { "Type", "women", "Name", "Edited", "Description", "kept", "Price", "900" }, "a.jpg");
        string id = ProductId("Edited");
        Site.Post(admin, "Admin/Edit", "Id", id, "Type", "", "Name", "Renamed", "Description", "", "Price", "950");
        // Edit leaves fields that are posted empty unchanged, so Type stays women and Description
        // stays kept, while Name and Price take their new values.
        Assert.Equal("women|Renamed|1|kept|950", site.Query($"select Type, Name, Image, Description, Price from Product where Id = {id}"));
        Site.Post(admin, "Admin/Edit", "Id", id, "Description", "changed", "Price", "");
        // Only Description changes here: the empty Price keeps 950, and fields that are not posted
        // keep their values too.
        Assert.Equal("changed|950", site.Query($"select Description, Price from Product where Id = {id}"));
        // Delete is a POST that needs an anti-forgery token, taken here from the Categories page;
        // the page that comes back no longer lists the product.
        Assert.DoesNotContain("Renamed", Site.Post(admin, $"Admin/Delete/{id}", "__RequestVerificationToken", Site.Token(admin, "Admin/Categories")));
        Assert.Equal("", ProductId("Renamed"));
    }

    [Fact]
    public void AddOffersSavesThePictureAndDeleteOfferRemovesIt()
    {
        var admin = site.Admin();
        Assert.Contains("Half price", Site.Upload(admin, "Admin/AddOffers", new[] { "Description", "Half price" }, "half.jpg"));
        // An offer picture keeps its uploaded file name and is not renamed after an id.
        Assert.True(File.Exists($"{site.AppDir}/Uploads/half.jpg"));
        string id = site.Query("select Id from Offer where Image = 'half.jpg'");
        Assert.DoesNotContain("Half price", Site.Post(admin, "Admin/DeleteOffer/" + id, "__RequestVerificationToken", Site.Token(admin, "Admin/ManageOffers")));
    }

    [Fact]
    public void UsersListsASignedUpUserAndDeleteUserRemovesIt()
    {
        site.User("gone@shop.test");
        var admin = site.Admin();
        Assert.Contains("gone@shop.test", Site.Get(admin, "Admin/Users"));
        string id = site.Query("select Id from user where email = 'gone@shop.test'");
        Site.Landing(admin, "Admin/DeleteUser/" + id);
        // A plain GET of DeleteUser removes nothing, since the same id is still found; only the
        // token-bearing POST below deletes the user.
        Assert.Equal(id, site.Query("select Id from user where email = 'gone@shop.test'"));
        Assert.DoesNotContain("gone@shop.test", Site.Post(admin, "Admin/DeleteUser/" + id, "__RequestVerificationToken", Site.Token(admin, "Admin/Users")));
    }

    [Fact]
    public void ChangePasswordNeedsTheOldPassword()
    {
        var admin = site.Admin();
        // The change is refused unless oldpassword matches the current one, which starts as the
        // fixture's default "admin".
        Assert.Contains("not changed", Site.Post(admin, "Admin/ChangePasswordNow", "oldpassword", "wrong", "newpassword", "new"));
        Assert.Contains("was changed", Site.Post(admin, "Admin/ChangePasswordNow", "oldpassword", "admin", "newpassword", "new"));
        var again = site.Admin("new");
        Assert.Equal("/Admin/Index", Site.Landing(again, "Admin/Index"));
        // Sets the password back to "admin" so that every other test using site.Admin() can still
        // log in on the shared site.
        Site.Post(again, "Admin/ChangePasswordNow", "oldpassword", "new", "newpassword", "admin");
    }

    [Fact]
    public void FeedBackListsWhatAUserSent()
    {
        Site.Post(site.User("sender@shop.test"), "Home/FeedbackResponse", "Title", "Strap", "Comments", "Too short", "Email", "sender@shop.test");
        // Feedback that a signed-in user sends appears in the admin's FeedBack list.
        Assert.Contains("Too short", Site.Get(site.Admin(), "Admin/FeedBack"));
    }
}
