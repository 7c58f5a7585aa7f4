// Stand-ins for the game's servers, which are not rebuilt: one small HttpListener program on
// 127.0.0.1 that answers from the request and its data files (ServerData/, copied beside the
// build). The game's hosts are pointed at it by GAME_HOSTS, all on the one port:
//   GET  /                               time server (GetNetTime, EnergyMgr): the clock's seconds
//   GET  /cdkey_2/get_cdkey_award.php    cd-key server (cdKeyManager): redeems a key of cdkeys.json
//   GET  /cdkey_2/report_cdkey_award.php cd-key server: the game reports a key it has granted
//   POST /gameserver                     activity server (HttpUtility): with an appid, the
//                                        activities and notices of activities.json, zlib-compressed
//                                        JSON; without, the clock as a date text (claims read it)
// Start: `dotnet run --project stubs/Servers -- <port> [data folder]`, or GameServers.Start(port).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

public sealed class GameServers
{
    private readonly HttpListener m_listener = new HttpListener();
    private readonly string m_dataDir;
    // Redeemed keys and the device (imei) that redeemed each; kept while the server runs.
    private readonly Dictionary<string, string> m_redeemed = new Dictionary<string, string>();

    /// <summary>The server clock runs this far from this machine's clock (zero by default).</summary>
    public TimeSpan ClockShift { get; set; }

    public int Port { get; private set; }

    private GameServers(int port, string dataDir)
    {
        Port = port;
        m_dataDir = dataDir ?? Path.Combine(AppContext.BaseDirectory, "ServerData");
    }

    public static int Main(string[] args)
    {
        if (args.Length < 1 || !int.TryParse(args[0], out int port))
        {
            Console.Error.WriteLine("usage: Servers <port> [data folder]");
            return 2;
        }
        GameServers server = Start(port, args.Length > 1 ? args[1] : null);
        Console.WriteLine("Game servers on http://127.0.0.1:" + port + "/ (data in " + server.m_dataDir + "); Ctrl+C stops");
        using (ManualResetEvent stop = new ManualResetEvent(false))
        {
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
        }
        server.Stop();
        return 0;
    }

    /// <summary>Listens on 127.0.0.1:port, answering from the files of dataDir (default: ServerData beside the program).</summary>
    public static GameServers Start(int port, string dataDir = null)
    {
        GameServers server = new GameServers(port, dataDir);
        server.m_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        server.m_listener.Start();
        new Thread(server.Serve) { IsBackground = true, Name = "GameServers" }.Start();
        return server;
    }

    public void Stop()
    {
        m_listener.Close();
    }

    private DateTime Now
    {
        get { return DateTime.Now + ClockShift; }
    }

    private void Serve()
    {
        while (m_listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = m_listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            try
            {
                Answer(context);
            }
            catch (Exception e)
            {
                Reply(context.Response, 500, Encoding.UTF8.GetBytes(e.Message));
            }
        }
    }

    private void Answer(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        string path = request.Url.AbsolutePath;
        byte[] body;
        if (path == "/" && request.HttpMethod == "GET")
        {
            // Whole seconds since 1970-01-01 08:00, the epoch GetNetTime adds them to, so the game
            // reads the server clock as the player's local time.
            body = Text(((long)(Now - new DateTime(1970, 1, 1, 8, 0, 0)).TotalSeconds).ToString());
        }
        else if (path == "/cdkey_2/get_cdkey_award.php")
        {
            body = Text(Redeem(request.QueryString["key"]));
        }
        else if (path == "/cdkey_2/report_cdkey_award.php")
        {
            body = Text(Report(request.QueryString["key"]));
        }
        else if (path == "/gameserver" && request.HttpMethod == "POST")
        {
            string form;
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                form = reader.ReadToEnd();
            }
            string appid = Field(form, "appid");
            body = appid == null ? Text(Now.ToString("yyyy-MM-dd HH:mm:ss")) : Compress(Activities(appid));
        }
        else
        {
            Reply(context.Response, 404, Text("not found"));
            return;
        }
        Reply(context.Response, 200, body);
    }

    // The cd-key request carries JSON (cdkey, imei, gameid, ...). A key of cdkeys.json is
    // redeemed once: the answer is [status, award list or message], status 0 on success.
    private string Redeem(string keyJson)
    {
        JsonObject key = ParseKey(keyJson);
        string cdkey = (string)key?["cdkey"];
        JsonObject keys = JsonNode.Parse(File.ReadAllText(Path.Combine(m_dataDir, "cdkeys.json"))).AsObject();
        if (cdkey == null || !keys.ContainsKey(cdkey))
        {
            return Verdict(1, "兑换码不存在");
        }
        lock (m_redeemed)
        {
            if (m_redeemed.ContainsKey(cdkey))
            {
                return Verdict(2, "该兑换码已被使用");
            }
            m_redeemed[cdkey] = (string)key["imei"] ?? "";
        }
        return new JsonArray(0, keys[cdkey].DeepClone()).ToJsonString();
    }

    // The game reports a key it granted: status 0 for a key this device redeemed.
    private string Report(string keyJson)
    {
        JsonObject key = ParseKey(keyJson);
        string cdkey = (string)key?["cdkey"];
        lock (m_redeemed)
        {
            if (cdkey == null || !m_redeemed.TryGetValue(cdkey, out string imei) || imei != ((string)key["imei"] ?? ""))
            {
                return Verdict(1, "兑换码未兑换");
            }
        }
        return Verdict(0, "ok");
    }

    private static JsonObject ParseKey(string keyJson)
    {
        try
        {
            return JsonNode.Parse(keyJson ?? "") as JsonObject;
        }
        catch (JsonException)
        {
            return null;
        }
    }

    private static string Verdict(int status, string message)
    {
        return new JsonArray(status, message).ToJsonString();
    }

    // The activities and notices of this appid in activities.json. A number in StartTime or
    // Deadline counts days from the server's today (StartTime from 00:00:00, Deadline to 23:59:59).
    private string Activities(string appid)
    {
        JsonObject all = JsonNode.Parse(File.ReadAllText(Path.Combine(m_dataDir, "activities.json"))).AsObject();
        JsonArray list = all[appid]?.DeepClone() as JsonArray ?? new JsonArray();
        foreach (JsonNode node in list)
        {
            JsonObject act = node.AsObject();
            foreach (string field in new[] { "StartTime", "Deadline" })
            {
                if (act[field] is JsonValue value && value.TryGetValue(out int days))
                {
                    DateTime day = Now.Date.AddDays(days);
                    act[field] = (field == "Deadline" ? day.AddDays(1).AddSeconds(-1) : day).ToString("yyyy-MM-dd HH:mm:ss");
                }
            }
        }
        return list.ToJsonString();
    }

    private static string Field(string form, string name)
    {
        foreach (string pair in form.Split('&'))
        {
            int eq = pair.IndexOf('=');
            if (eq > 0 && WebUtility.UrlDecode(pair.Substring(0, eq)) == name)
            {
                return WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
        }
        return null;
    }

    private static byte[] Text(string text)
    {
        return Encoding.UTF8.GetBytes(text);
    }

    private static byte[] Compress(string text)
    {
        using (MemoryStream output = new MemoryStream())
        {
            using (ZLibStream zlib = new ZLibStream(output, CompressionLevel.Optimal))
            {
                byte[] data = Text(text);
                zlib.Write(data, 0, data.Length);
            }
            return output.ToArray();
        }
    }

    private static void Reply(HttpListenerResponse response, int status, byte[] body)
    {
        response.StatusCode = status;
        response.ContentLength64 = body.Length;
        response.OutputStream.Write(body, 0, body.Length);
        response.Close();
    }
}
