// Stand-in for the game's servers: answers /tp/interface/<id> from a replies folder, serves other paths from a files folder, and hosts the battle relay.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using WebSocketSharp.Server;

public class GameServer : IDisposable
{
    const string InterfacePath = "/tp/interface/";

    HttpServer server;

    public string RepliesFolder { get; private set; }
    public string FilesFolder { get; private set; }
    public int Port { get; private set; }
    public string Url { get; private set; }
    public readonly ConcurrentQueue<string> Requests = new ConcurrentQueue<string>();

    public GameServer(string repliesFolder = null, string filesFolder = null)
    {
        string here = AppContext.BaseDirectory;
        RepliesFolder = repliesFolder ?? Setting("GAME_SERVER_REPLIES") ?? Path.Combine(here, "replies");
        FilesFolder = filesFolder ?? Setting("GAME_SERVER_FILES") ?? Path.Combine(here, "files");
    }

    static string Setting(string name)
    {
        string value = Environment.GetEnvironmentVariable(name);
        return string.IsNullOrEmpty(value) ? null : value;
    }

    public string Start()
    {
        Port = FreePort();
        server = new HttpServer(IPAddress.Loopback, Port);
        server.OnGet += (sender, e) => Answer(e);
        server.OnPost += (sender, e) => Answer(e);
        BattleRelay.Register(server, "/battle");
        server.Start();
        Url = "http://127.0.0.1:" + Port;
        return Url;
    }

    static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    void Answer(HttpRequestEventArgs e)
    {
        string path = Uri.UnescapeDataString(e.Request.Url.AbsolutePath);
        Requests.Enqueue(path);
        byte[] body = null;
        string type = "application/octet-stream";
        if (path.StartsWith(InterfacePath))
        {
            string file = Path.Combine(RepliesFolder, path.Substring(InterfacePath.Length) + ".json");
            if (File.Exists(file))
            {
                string text = File.ReadAllText(file).Replace("{host}", "127.0.0.1:" + Port);
                body = Encoding.UTF8.GetBytes(text);
                type = "application/json; charset=utf-8";
            }
        }
        else
        {
            string file = Path.Combine(FilesFolder, path.TrimStart('/'));
            if (File.Exists(file))
                body = File.ReadAllBytes(file);
        }
        var response = e.Response;
        if (body == null)
        {
            response.StatusCode = 404;
            body = Encoding.UTF8.GetBytes("not found: " + path);
            type = "text/plain";
        }
        response.ContentType = type;
        response.ContentLength64 = body.Length;
        response.OutputStream.Write(body, 0, body.Length);
        response.Close();
    }

    public void Stop()
    {
        if (server != null && server.IsListening)
            server.Stop();
        server = null;
    }

    public void Dispose()
    {
        Stop();
    }
}
