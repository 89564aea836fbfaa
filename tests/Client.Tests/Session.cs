using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

/// <summary>
/// Job tests run the GameServer and the Player as child processes, as a user would, and read what
/// `show` prints. The server's ports are fixed, so these tests share one collection and run one
/// at a time.
/// </summary>
[CollectionDefinition("Processes", DisableParallelization = true)]
public class ProcessCollection { }

/// <summary>
/// In-process tests run the game's code on the engine stand-in, whose state is static, so they share
/// one collection; the device's data folder is a fresh one unless the environment names it.
/// </summary>
[CollectionDefinition("Engine")]
public class EngineCollection : ICollectionFixture<EngineCollection.DataFolder>
{
    public class DataFolder
    {
        public DataFolder()
        {
            if (Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") == null)
                Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "engine-tests-" + Guid.NewGuid()));
        }
    }
}

public abstract class ChildProcess : IDisposable
{
    protected readonly Process proc;
    readonly StringBuilder log = new StringBuilder();

    protected ChildProcess(string project, string args, string dataPath)
    {
        string dir = Path.GetDirectoryName(typeof(ChildProcess).Assembly.Location);
        string root = dir;
        while (!File.Exists(Path.Combine(root, "Game.sln")))
            root = Path.GetDirectoryName(root);
        string config = dir.Contains(Path.DirectorySeparatorChar + "Release" + Path.DirectorySeparatorChar) ? "Release" : "Debug";
        string dll = Path.Combine(root, "stubs", project, "bin", config, "net10.0", project + ".dll");
        ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + dll + "\" " + args);
        info.RedirectStandardInput = true;
        info.RedirectStandardOutput = true;
        info.RedirectStandardError = true;
        info.UseShellExecute = false;
        if (dataPath != null)
            info.Environment["PERSISTENT_DATA_PATH"] = dataPath;
        proc = Process.Start(info);
        proc.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (log) log.AppendLine(e.Data); };
        proc.BeginErrorReadLine();
    }

    /// <summary>
    /// What the process wrote to standard error so far (the game's Debug.Log lines).
    /// </summary>
    public string Log
    {
        get { lock (log) return log.ToString(); }
    }

    public void Dispose()
    {
        try
        {
            if (!proc.HasExited)
            {
                proc.StandardInput.WriteLine("quit");
                if (!proc.WaitForExit(3000))
                    proc.Kill(true);
            }
        }
        catch (InvalidOperationException) { }
        catch (IOException) { }
        proc.Dispose();
    }
}

public sealed class GameServer : ChildProcess
{
    public GameServer(string args = "") : base("GameServer", WhenPortsFree(args), null)
    {
        ManualResetEventSlim ready = new ManualResetEventSlim();
        proc.OutputDataReceived += (s, e) =>
        {
            if (e.Data == null || e.Data.StartsWith("GameServer on")) ready.Set();
            if (e.Data != null) lock (output) output.AppendLine(e.Data);
        };
        proc.BeginOutputReadLine();
        ready.Wait();
    }

    /// <summary>
    /// Waits while another server on this machine holds the fixed ports.
    /// </summary>
    static string WhenPortsFree(string args)
    {
        while (IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Any(p => p.Port >= 18080 && p.Port <= 18082))
            Thread.Sleep(500);
        return args;
    }

    readonly StringBuilder output = new StringBuilder();

    /// <summary>
    /// What the server printed (SMS codes and the like).
    /// </summary>
    public string Output
    {
        get { lock (output) return output.ToString(); }
    }

    public void Command(string line)
    {
        proc.StandardInput.WriteLine(line);
    }
}

public sealed class Player : ChildProcess
{
    public readonly string DataPath;

    /// <summary>
    /// A Player with a fresh persistent data folder, or the given one (a restart of the same device).
    /// </summary>
    public Player(string dataPath = null) : base("Player", "", dataPath = dataPath ?? NewDataPath())
    {
        DataPath = dataPath;
    }

    /// <summary>
    /// A device that has saved a nickname, started again (or the given device started again): the
    /// whole main menu shows. guest is its account.
    /// </summary>
    public static Player Named(string nick, out string guest, string dataPath = null)
    {
        guest = null;
        if (dataPath == null)
        {
            using (Player first = new Player())
            {
                guest = first.Guest();
                first.Do("type InputName " + nick);
                dataPath = first.DataPath;
            }
        }
        Player p = new Player(dataPath);
        p.ShowUntil("Anchor/PersonalCenter/Label");
        return p;
    }

    /// <summary>
    /// The guest account the main menu shows, once it is logged in.
    /// </summary>
    public string Guest()
    {
        return System.Text.RegularExpressions.Regex.Match(ShowUntil("PlayerInfo/Name label=\"guest"), "PlayerInfo/Name label=\"(guest\\d+)\"").Groups[1].Value;
    }

    static string NewDataPath()
    {
        string path = Path.Combine(Path.GetTempPath(), "client-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        return path;
    }

    public void Do(params string[] lines)
    {
        foreach (string line in lines)
            proc.StandardInput.WriteLine(line);
    }

    /// <summary>
    /// Runs `show` once the commands sent before it are done, and returns what it printed.
    /// </summary>
    public string Show()
    {
        proc.StandardInput.WriteLine("show");
        StringBuilder sb = new StringBuilder();
        string line;
        while ((line = proc.StandardOutput.ReadLine()) != null && line != "--")
            sb.AppendLine(line);
        if (line == null)
            throw new Exception("the Player ended:\n" + sb + Log);
        return sb.ToString();
    }

    /// <summary>
    /// The game's log is read apart from the screen, so it may lag behind a show: waits until it
    /// contains the text, for at most the given seconds, and returns it.
    /// </summary>
    public string LogUntil(string text, float seconds = 10)
    {
        Stopwatch sw = Stopwatch.StartNew();
        while (!Log.Contains(text) && sw.Elapsed.TotalSeconds < seconds)
            Thread.Sleep(250);
        Assert.True(Log.Contains(text), "no \"" + text + "\" in the log:\n" + Log);
        return Log;
    }

    /// <summary>
    /// Shows the screen every half second until it contains the text, for at most the given
    /// seconds; returns the last screen.
    /// </summary>
    public string ShowUntil(string text, float seconds = 20)
    {
        Stopwatch sw = Stopwatch.StartNew();
        string screen = Show();
        while (!screen.Contains(text) && sw.Elapsed.TotalSeconds < seconds)
        {
            Do("wait 0.5");
            screen = Show();
        }
        Assert.True(screen.Contains(text), "no \"" + text + "\" on the screen:\n" + screen + "\nlog:\n" + Log);
        return screen;
    }
}

/// <summary>
/// Free loopback ports, and an HTTP listener on one, for in-process tests that play a server.
/// </summary>
public static class LocalHttp
{
    public static int FreePort()
    {
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        return port;
    }

    /// <summary>
    /// A started listener; url has no trailing slash.
    /// </summary>
    public static HttpListener Start(out string url)
    {
        url = "http://127.0.0.1:" + FreePort();
        HttpListener http = new HttpListener();
        http.Prefixes.Add(url + "/");
        http.Start();
        return http;
    }
}

/// <summary>
/// Another device's guest, logged in to the GameServer over HTTP: for what this client never sends
/// (presents), and to see a player as the others do.
/// </summary>
public sealed class OtherDevice
{
    readonly HttpClient http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });

    public OtherDevice()
    {
        string sign = SecretInfo.ToMd5("1" + Driver.VERSION + "d" + "d" + "YOUR_HTTP_LOGIN_SECRET_KEY");
        Post("cmd=1&ver=" + Driver.VERSION + "&dev=d&device=d&r=1&sign=" + sign);
    }

    /// <summary>
    /// Posts a /msg form and returns the body of the reply's frame (after its 6-byte head).
    /// </summary>
    public MemoryStream Post(string form)
    {
        HttpResponseMessage reply = http.PostAsync("http://127.0.0.1:18080/msg", new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded")).Result;
        reply.EnsureSuccessStatusCode();
        byte[] data = reply.Content.ReadAsByteArrayAsync().Result;
        return new MemoryStream(data, 6, data.Length - 6);
    }
}
