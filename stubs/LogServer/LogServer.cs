// Stand-in for the QA log server, not that server: a small working replacement that runs on this
// machine. It takes the form post on /save.php (field "log"), keeps each page as a file in a folder of
// its own, and serves the list of kept pages on / and each page by its name.
using System.Net;
using System.Text;
using System.Web;

public static class LogServer
{
    /// <summary>Usage: LogServer [address, default http://127.0.0.1:8642/] [folder, default qa-logs]</summary>
    public static void Main(string[] args)
    {
        string address = args.Length > 0 ? args[0] : "http://127.0.0.1:8642/";
        string folder = args.Length > 1 ? args[1] : "qa-logs";
        Start(address, folder);
        Console.WriteLine("QA log server on " + address + ", pages kept in " + Path.GetFullPath(folder) + "; Ctrl+C stops it.");
        Thread.Sleep(Timeout.Infinite);
    }

    public static HttpListener Start(string address, string folder)
    {
        Directory.CreateDirectory(folder);
        var listener = new HttpListener();
        listener.Prefixes.Add(address.EndsWith("/") ? address : address + "/");
        listener.Start();
        _ = Serve(listener, folder);
        return listener;
    }

    private static async Task Serve(HttpListener listener, string folder)
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await listener.GetContextAsync();
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException)
            {
                return;
            }
            try
            {
                Answer(context, folder);
            }
            catch (Exception e)
            {
                Reply(context, 500, "text/plain", e.Message);
            }
        }
    }

    private static void Answer(HttpListenerContext context, string folder)
    {
        HttpListenerRequest request = context.Request;
        string path = request.Url.AbsolutePath;
        if (request.HttpMethod == "POST" && path == "/save.php")
        {
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            string log = HttpUtility.ParseQueryString(body)["log"];
            if (string.IsNullOrEmpty(log))
            {
                Reply(context, 400, "text/plain", "No log field in the form");
                return;
            }
            string name = "log-" + DateTime.UtcNow.ToString("yyyyMMdd-HHmmss-fffffff") + ".html";
            File.WriteAllText(Path.Combine(folder, name), log);
            Reply(context, 200, "text/plain", "Saved " + name);
        }
        else if (request.HttpMethod == "GET" && path == "/")
        {
            var list = new StringBuilder("<html><body><h1>QA logs</h1><ul>");
            foreach (string file in Directory.GetFiles(folder, "*.html").OrderByDescending(f => f))
                list.Append("<li><a href=\"/").Append(Path.GetFileName(file)).Append("\">").Append(Path.GetFileName(file)).Append("</a></li>");
            Reply(context, 200, "text/html", list.Append("</ul></body></html>").ToString());
        }
        else if (request.HttpMethod == "GET" && File.Exists(Path.Combine(folder, Path.GetFileName(path))))
        {
            Reply(context, 200, "text/html", File.ReadAllText(Path.Combine(folder, Path.GetFileName(path))));
        }
        else
        {
            Reply(context, 404, "text/plain", "Not found");
        }
    }

    private static void Reply(HttpListenerContext context, int status, string type, string text)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(text);
        context.Response.StatusCode = status;
        context.Response.ContentType = type + "; charset=utf-8";
        context.Response.OutputStream.Write(bytes);
        context.Response.Close();
    }
}
