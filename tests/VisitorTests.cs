/*
 * xUnit tests of what visitors and signed-in users see, run over HTTP against the shared Site
 * fixture: sign-up and the IsUser check, login and logout, the men's and women's lists, offers,
 * feedback and the JSON watch search. Products are added through the admin upload, and results are
 * checked through page text, final redirect paths and sqlite3 queries. The database is shared with
 * the admin tests, so each test works with its own email addresses and product names.
 */
using System.Linq;
using System.Text.Json;
using Xunit;

[Collection("site")]
public class VisitorTests
{
    readonly Site site;

    public VisitorTests(Site site) => this.site = site;

    [Fact]
    public void HomePageRendersAndIsUserAnswersFromTheDatabase()
    {
        var browser = site.Browser();
        Assert.Contains("Sign up", Site.Get(browser, ""));
        // IsUser answers with the bare text false or true, and it changes as soon as Register has
        // stored the email.
        Assert.Equal("false", Site.Get(browser, "Account/IsUser?email=new@shop.test"));
        Site.Post(browser, "Account/Register", "email", "new@shop.test", "password", "pw", "dob", "2000-01-01");
        Assert.Equal("true", Site.Get(browser, "Account/IsUser?email=new@shop.test"));
    }

    [Fact]
    public void LogInNeedsTheRightPasswordAndLogOutEndsTheSession()
    {
        var browser = site.User("login@shop.test");
        // The stored password is not the plain text that was typed, so Register transforms it
        // before saving.
        Assert.NotEqual("pw", site.Query("select password from user where email = 'login@shop.test'"));
        Assert.Equal("/Home/Catagory", Site.Landing(browser, "Home/Catagory"));
        Site.Get(browser, "Account/LogOut");
        // After logout, the protected Catagory page redirects to the site root.
        Assert.Equal("/", Site.Landing(browser, "Home/Catagory"));
        // A wrong password gives a page that contains "Error" instead of a redirect.
        Assert.Contains("Error", Site.Post(browser, "Account/LogInUser", "email", "login@shop.test", "password", "wrong"));
    }

    [Fact]
    public void MaleAndFemaleNeedALoginAndListTheirOwnType()
    {
        var admin = site.Admin();
        Site.Upload(admin, "Admin/Add", new[] { "Type", "men", "Name", "ListMen", "Description", "d", "Price", "100" }, "a.jpg");
        Site.Upload(admin, "Admin/Add", new[] { "Type", "women", "Name", "ListWomen", "Description", "d", "Price", "100" }, "a.jpg");
        // Anonymous clients are sent to the root before any list is shown.
        Assert.Equal("/", Site.Landing(site.Browser(), "Home/Male"));
        Assert.Equal("/", Site.Landing(site.Browser(), "Home/Female"));
        var browser = site.User("lists@shop.test");
        string men = Site.Get(browser, "Home/Male"), women = Site.Get(browser, "Home/Female");
        Assert.Contains("ListMen", men);
        // Each list holds only its own Type, so a men's product never appears on the women's page
        // or the other way round.
        Assert.DoesNotContain("ListWomen", men);
        Assert.Contains("ListWomen", women);
        Assert.DoesNotContain("ListMen", women);
    }

    [Fact]
    public void OfferListsAnOffer()
    {
        Site.Upload(site.Admin(), "Admin/AddOffers", new[] { "Description", "Seen offer" }, "seen.jpg");
        // The offer page links the picture by its stored file name under /Uploads/.
        Assert.Contains("/Uploads/seen.jpg", Site.Get(site.User("offer@shop.test"), "Home/Offer"));
    }

    [Fact]
    public void FeedbackIsStoredWithTheUsersId()
    {
        // Without a login, even the GET of FeedbackResponse is redirected to the root.
        Assert.Equal("/", Site.Landing(site.Browser(), "Home/FeedbackResponse?Title=Lost"));
        var browser = site.User("feedback@shop.test");
        Assert.Contains("was saved", Site.Post(browser, "Home/FeedbackResponse", "Title", "Kept", "Comments", "c", "Email", "feedback@shop.test"));
        // The feedback row's UserId must equal the Id of the user who is logged in.
        Assert.Equal(site.Query("select Id from user where email = 'feedback@shop.test'"), site.Query("select UserId from feedback where Title = 'Kept'"));
        // An empty Title makes the save fail, and the page reports it.
        Assert.Contains("could not be saved", Site.Post(browser, "Home/FeedbackResponse", "Title", "", "Comments", "c", "Email", "feedback@shop.test"));
    }

    [Fact]
    public void SearchWatchesFiltersByCategoryPriceAndBrand()
    {
        var admin = site.Admin();
        Site.Upload(admin, "Admin/Add", new[] { "Type", "men", "Name", "Seiko", "Description", "d", "Price", "1200" }, "a.jpg");
        Site.Upload(admin, "Admin/Add", new[] { "Type", "men", "Name", "Seiko", "Description", "d", "Price", "3000" }, "a.jpg");
        Site.Upload(admin, "Admin/Add", new[] { "Type", "women", "Name", "Seiko", "Description", "d", "Price", "1200" }, "a.jpg");
        var browser = site.Browser();
        // Turns the JSON array into "Type Name Price" strings: for example,
        // {"Type":"men","Name":"Seiko","Price":1200} becomes "men Seiko 1200". A literal false
        // from the server becomes null.
        string[] Found(string query)
        {
            var json = JsonDocument.Parse(Site.Get(browser, "Home/SearchWatches?" + query)).RootElement;
            return json.ValueKind == JsonValueKind.False ? null
                : json.EnumerateArray().Select(p => p.GetProperty("Type") + " " + p.GetProperty("Name") + " " + p.GetProperty("Price")).ToArray();
        }
        // price=0 sets no price limit, so both men's Seiko prices are returned.
        var men = Found("cat=men&price=0&brand=");
        Assert.Contains("men Seiko 1200", men);
        Assert.All(men, p => Assert.StartsWith("men ", p));
        // price=1 is a price band that keeps 1200 and leaves out 3000.
        var cheap = Found("cat=men&price=1&brand=");
        Assert.Contains("men Seiko 1200", cheap);
        Assert.DoesNotContain("men Seiko 3000", cheap);
        // Equal compares in order, so the search must list 1200 before 3000.
        Assert.Equal(new[] { "men Seiko 1200", "men Seiko 3000" }, Found("cat=men&price=0&brand=Seiko"));
        Assert.Equal(new[] { "men Seiko 3000" }, Found("cat=men&price=3&brand=Seiko"));
        // No women's Seiko falls in band 4, so the server answers false, and Found gives null.
        Assert.Null(Found("cat=women&price=4&brand=Seiko"));
    }
}
