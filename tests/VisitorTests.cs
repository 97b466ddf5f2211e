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
        Assert.Equal("false", Site.Get(browser, "Account/IsUser?email=new@shop.test"));
        Site.Post(browser, "Account/Register", "email", "new@shop.test", "password", "pw", "dob", "2000-01-01");
        Assert.Equal("true", Site.Get(browser, "Account/IsUser?email=new@shop.test"));
    }
}
