/*
 * Runs the debug log export against a local HTTP address. The address reaches the game through the
 * QA_LOG_SERVER environment variable, which is read during Restart. One test runs LogServer at
 * that address and checks the stored page and the output; the other leaves the address empty and
 * checks that the connection error is logged. Both tests expect the game to open the address
 * afterwards.
 */
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>The QA log export to the log server stand-in on this machine.</summary>
public class LogExportTests : Play
{
    /// <summary>
    /// Port 0 lets the system choose a free port, which is read and then released. With no server
    /// started, a connection to it is refused.
    /// </summary>
    private static string FreeAddress()
    {
        var socket = new TcpListener(IPAddress.Loopback, 0);
        socket.Start();
        int port = ((IPEndPoint)socket.LocalEndpoint).Port;
        socket.Stop();
        return "http://127.0.0.1:" + port + "/";
    }

    private void Export(string address)
    {
        Environment.SetEnvironmentVariable("QA_LOG_SERVER", address);
        // The variable is set only around Restart and then cleared, since the environment is
        // shared by the whole process.
        Restart();
        Environment.SetEnvironmentVariable("QA_LOG_SERVER", null);
        Click("PlayPvE");
        // This markup line must show up HTML-escaped in the stored page.
        Debug.Log("<b>Tom & \"Ann\"</b>");
        Click("DebugButton");
        Click("ExportLog");
        // Polls up to 500 times 0.1 seconds of game time until the game opens the address.
        for (int i = 0; i < 500 && !Output.ToString().Contains("[open url]"); i++) Wait(0.1f);
    }

    [Fact]
    public void TheExportedPageIsStoredWithTheLogAndAScreenshot()
    {
        string address = FreeAddress();
        string folder = Path.Combine(Data, "server");
        HttpListener server = LogServer.Start(address, folder);
        try
        {
            Export(address);
            Assert.Contains("Form upload complete!", Output.ToString());
            Assert.Contains("[open url] " + address, Output.ToString());
            string page = File.ReadAllText(Directory.GetFiles(folder).Single());
            Assert.Contains("Seed NO: ", page);
            Assert.Contains("&lt;b&gt;Tom &amp; &quot;Ann&quot;&lt;/b&gt;", page);
            Assert.Contains("base64, iVBORw0KGgo", page);
            Assert.Contains(Path.GetFileName(Directory.GetFiles(folder).Single()), new HttpClient().GetStringAsync(address).Result);
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void WithNoServerTheErrorIsLogged()
    {
        string address = FreeAddress();
        Export(address);
        Assert.DoesNotContain("Form upload complete!", Output.ToString());
        Assert.Contains("log: Connection refused", Output.ToString());
        Assert.Contains("[open url] " + address, Output.ToString());
    }
}
