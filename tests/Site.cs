/*
 * A test fixture that runs the web program as a separate process and gives tests HTTP clients and
 * database reads against it. The constructor copies src into a temporary folder, reserves a
 * loopback port, starts start.sh with that port and folder, and polls the root page until it
 * answers; Dispose stops the process and deletes the folder. Through the collection fixture, one
 * Site serves every test class in the "site" collection, so they share one database and one
 * Uploads folder. The static helpers block on HttpClient tasks, and Query runs sqlite3 on the
 * copy's database file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

// Starts the program as start.sh does, on a port of its own, in a copy of src/ with a fresh database.
public sealed class Site : IDisposable
{
    /// <summary>
    /// Goes four levels up from the test binaries (for example from
    /// tests/bin/Debug/&lt;framework&gt;/) to the folder that holds src and start.sh.
    /// </summary>
    public static readonly string Root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));
    /// <summary>
    /// A new GUID per Site gives every run a folder of its own under the system temp path.
    /// </summary>
    public readonly string AppDir = Path.Combine(Path.GetTempPath(), "shop-test-" + Guid.NewGuid().ToString("N"));
    readonly Process server;
    readonly Uri address;

    public Site()
    {
        Copy(Path.Combine(Root, "src"), AppDir);
        // Binding to port 0 lets the OS choose a free port, which is read and then released for
        // the server to use.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        address = new Uri($"http://127.0.0.1:{port}/");
        server = Process.Start(new ProcessStartInfo("bash", $"start.sh {port} {AppDir}")
        {
            WorkingDirectory = Root, RedirectStandardOutput = true, RedirectStandardError = true
        });
        // Empty handlers with asynchronous reads drain the redirected output, so the child process
        // is not held up by a full pipe.
        server.OutputDataReceived += (s, e) => { };
        server.ErrorDataReceived += (s, e) => { };
        server.BeginOutputReadLine();
        server.BeginErrorReadLine();
        using var client = Browser();
        // Polls once a second for up to three minutes and stops early if the server exits; a
        // refused connection shows up as an AggregateException from .Result and is retried.
        for (var until = DateTime.Now.AddMinutes(3); DateTime.Now < until && !server.HasExited; Thread.Sleep(1000))
        {
            try { if (client.GetAsync("").Result.IsSuccessStatusCode) return; }
            catch (AggregateException) { }
        }
        // Kills the process and removes the folder before failing, because a constructor that
        // throws gets no later Dispose call.
        Dispose();
        throw new Exception("the program did not start");
    }

    /// <summary>
    /// Recreates the tree by swapping the from prefix for to in each path. It skips obj paths,
    /// files under Uploads and .db files, so the Uploads folder is created empty and no database
    /// file is copied.
    /// </summary>
    static void Copy(string from, string to)
    {
        foreach (var dir in Directory.GetDirectories(from, "*", SearchOption.AllDirectories))
            if (!dir.Contains("/obj")) Directory.CreateDirectory(dir.Replace(from, to));
        foreach (var file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            if (!file.Contains("/obj") && !file.Contains("/Uploads/") && !file.EndsWith(".db"))
                File.Copy(file, file.Replace(from, to));
    }

    /// <summary>A client with cookies of its own, as one browser.</summary>
    public HttpClient Browser() => new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = address };

    /// <summary>
    /// GetStringAsync throws on a non-success status, and .Result wraps that error in an
    /// AggregateException.
    /// </summary>
    public static string Get(HttpClient browser, string url) => browser.GetStringAsync(url).Result;

    public static string Post(HttpClient browser, string url, params string[] fields)
    {
        var form = new Dictionary<string, string>();
        // fields alternate name, value, name, value; a repeated name keeps its last value, and an
        // odd count throws.
        for (int i = 0; i < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
        // Returns the response body whatever its status code.
        return browser.PostAsync(url, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
    }

    /// <summary>Posts a multipart form with the given fields and one picture a file name.</summary>
    public static string Upload(HttpClient browser, string url, string[] fields, params string[] files)
    {
        var form = new MultipartFormDataContent();
        for (int i = 0; i < fields.Length; i += 2) form.Add(new StringContent(fields[i + 1]), fields[i]);
        // Every file goes into the "Image" field with the same four bytes, and only its file name
        // differs.
        foreach (var file in files) form.Add(new ByteArrayContent(new byte[] { 0xff, 0xd8, 0xff, 0xd9 }), "Image", file);
        return browser.PostAsync(url, form).Result.Content.ReadAsStringAsync().Result;
    }

    /// <summary>The anti-forgery token of the page's first form.</summary>
    public static string Token(HttpClient browser, string url) =>
        Regex.Match(Get(browser, url), "__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]*)").Groups[1].Value;

    /// <summary>Where a GET of the url ends after the program's redirects.</summary>
    public static string Landing(HttpClient browser, string url) => browser.GetAsync(url).Result.RequestMessage.RequestUri.AbsolutePath;

    public HttpClient Admin(string password = "admin")
    {
        var browser = Browser();
        // The result of the login is not checked, so a wrong password still returns a client, just
        // one without an admin session.
        Post(browser, "Admin/LoginAdmin", "email", "admin@shop.local", "password", password);
        return browser;
    }

    /// <summary>A browser of a new user who has signed up and logged in.</summary>
    public HttpClient User(string email)
    {
        var browser = Browser();
        Post(browser, "Account/Register", "email", email, "password", "pw", "dob", "2000-01-01");
        // Registers and then logs in on the same client, so the session cookie stays in that
        // client's container.
        Post(browser, "Account/LogInUser", "email", email, "password", "pw");
        return browser;
    }

    /// <summary>Reads the test's database with the sqlite3 command.</summary>
    public string Query(string sql)
    {
        // The SQL is wrapped in double quotes on the command line, so queries use single quotes
        // for literals.
        var sqlite = Process.Start(new ProcessStartInfo("sqlite3", $"{AppDir}/App_Data/Database1.db \"{sql}\"") { RedirectStandardOutput = true });
        // sqlite3 separates columns with "|" and rows with newlines; Trim drops the final newline,
        // and no rows give an empty string.
        string output = sqlite.StandardOutput.ReadToEnd().Trim();
        sqlite.WaitForExit();
        return output;
    }

    public void Dispose()
    {
        // Sends the default kill signal to the start.sh process and waits for it before the folder
        // is deleted.
        Process.Start("kill", server.Id.ToString()).WaitForExit();
        server.WaitForExit();
        Directory.Delete(AppDir, true);
    }
}

/// <summary>
/// xUnit creates one Site before the first test of the collection and disposes it after the last;
/// tests in one collection do not run in parallel.
/// </summary>
[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<Site> { }
