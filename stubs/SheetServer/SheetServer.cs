// Stands in for the spreadsheet service's CSV export: a small HTTP server on localhost that answers
// GET /spreadsheets/d/{sheetId}/export?format=csv&gid={gid} with the file {sheetId}_{gid}.csv of its folder,
// and 404 when the folder has no such tab.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public sealed class SheetServer : IDisposable
{
    readonly string m_Folder;
    readonly HttpListener m_Listener = new HttpListener();

    public readonly string Url;

    public SheetServer(string folder, int port = 0)
    {
        m_Folder = folder;
        if (port == 0) port = FreePort();
        Url = "http://localhost:" + port;
        m_Listener.Prefixes.Add(Url + "/");
        m_Listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    void Serve()
    {
        while (m_Listener.IsListening)
        {
            HttpListenerContext context;
            try { context = m_Listener.GetContext(); }
            catch (HttpListenerException) { return; }
            catch (ObjectDisposedException) { return; }
            Answer(context);
        }
    }

    void Answer(HttpListenerContext context)
    {
        string[] parts = context.Request.Url.AbsolutePath.Trim('/').Split('/');
        string gid = context.Request.QueryString["gid"];
        string file = parts.Length == 4 && parts[0] == "spreadsheets" && parts[1] == "d" && parts[3] == "export"
            && context.Request.QueryString["format"] == "csv" && gid != null
            ? Path.Combine(m_Folder, parts[2] + "_" + gid + ".csv") : null;
        byte[] body;
        if (file != null && File.Exists(file))
        {
            body = File.ReadAllBytes(file);
            context.Response.ContentType = "text/csv";
        }
        else
        {
            context.Response.StatusCode = 404;
            body = Encoding.UTF8.GetBytes("no tab " + context.Request.Url.PathAndQuery);
        }
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
    }

    public void Dispose()
    {
        m_Listener.Close();
    }

    /// <summary>dotnet run --project stubs/SheetServer -- FOLDER [PORT]: serves the folder until Enter or the end of input.</summary>
    public static int Main(string[] args)
    {
        if (args.Length < 1) { Console.Error.WriteLine("usage: SheetServer FOLDER [PORT]"); return 1; }
        using (SheetServer server = new SheetServer(args[0], args.Length > 1 ? int.Parse(args[1]) : 0))
        {
            Console.WriteLine("Serving " + args[0] + " at " + server.Url);
            Console.ReadLine();
        }
        return 0;
    }
}
