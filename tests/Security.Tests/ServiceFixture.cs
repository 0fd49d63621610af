using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using Xunit;

/// <summary>
/// Lays the service out as start.sh does, but around the test's own folder (the service makes its
/// folder the current directory), starts stubs/EESWeb on a folder of documents and runs EESHost's
/// own OnStart. The plug-in is only copied into the ControllerAssemblies folder, never referenced.
/// </summary>
public class ServiceFixture : IDisposable
{
    public const string Web = "http://localhost:18085/ESign/";
    public const string Signer = "http://localhost:19090/ees/Signer";
    public readonly string Documents = Path.Combine(Path.GetTempPath(), "eesweb-" + Guid.NewGuid().ToString("N"));
    public readonly string Projects = "/EESServiceHost/Projects";
    public readonly object Host;
    public readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromMinutes(3) };
    private readonly Process web;

    public ServiceFixture()
    {
        string folder = AppDomain.CurrentDomain.BaseDirectory;
        string root = folder;
        while (!File.Exists(Path.Combine(root, "Security.sln")))
            root = Path.GetDirectoryName(root.TrimEnd('/'));
        string plugins = Path.Combine(folder, @"C:\EESSigner\ControllerAssemblies");
        Directory.CreateDirectory(plugins);
        foreach (string file in Directory.GetFiles(Path.Combine(root, "KamuSMController/bin/Debug/net48")))
            File.Copy(file, Path.Combine(plugins, Path.GetFileName(file)), true);
        Link("/", Path.Combine(folder, "C:"));
        Link(Projects, Path.Combine(folder, @"C:\EESServiceHost\Projects"));
        Program("TestRun", "sleeper.exe");
        Program("TestSetup", "Setup.exe");

        Directory.CreateDirectory(Documents);
        foreach (string name in new[] { "doc1.txt", "doc2.txt", "test.txt" })
            File.WriteAllText(Path.Combine(Documents, name), "content of " + name);
        web = System.Diagnostics.Process.Start(new ProcessStartInfo("mono",
            "\"" + Path.Combine(root, "stubs/EESWeb/bin/Debug/net48/EESWeb.exe") + "\" 18085 \"" + Documents + "\"") { UseShellExecute = false });

        Host = Activator.CreateInstance(Type.GetType("EESServiceHost.EESHost, EESServiceHost"), true);
        Call("OnStart", new object[] { new string[0] });
        // Mono's thread pool grows slowly past the self-host's waiting receives: the first outgoing
        // call from the controller waits for it.
        Assert.Equal("true", Get("?documentPath=" + Web + "doc2.txt&pin=1234&xlong=true").Item2);
    }

    public void Call(string method, params object[] args)
    {
        Host.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Host, args);
    }

    /// <summary>A program in its own Projects sub-folder that records its PID and waits.</summary>
    private void Program(string project, string name)
    {
        string dir = Path.Combine(Projects, project);
        Directory.CreateDirectory(dir);
        File.Delete(Path.Combine(dir, "pid"));
        File.WriteAllText(Path.Combine(dir, name), "#!/bin/sh\necho $$ > pid\nexec sleep 600\n");
        Run("chmod", "+x \"" + Path.Combine(dir, name) + "\"");
        Link("..", Path.Combine(dir, @"C:\EESServiceHost\Projects"));
    }

    private static void Link(string target, string name)
    {
        Run("ln", "-sfn \"" + target + "\" '" + name + "'");
    }

    private static void Run(string file, string args)
    {
        System.Diagnostics.Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false }).WaitForExit();
    }

    public Tuple<int, string, HttpResponseMessage> Get(string query, string address = Signer)
    {
        HttpResponseMessage response = Client.GetAsync(address + query).Result;
        return Tuple.Create((int)response.StatusCode, response.Content.ReadAsStringAsync().Result, response);
    }

    public Assembly Plugin
    {
        get { return AppDomain.CurrentDomain.GetAssemblies().Single(a => a.GetName().Name == "KamuSMController"); }
    }

    /// <summary>
    /// Changes one appSettings value of the loaded configuration, as an edited config file would.
    /// Mono builds a new AppSettings collection from it on every read and never reloads the file.
    /// </summary>
    public static void SetSetting(string key, string value)
    {
        object system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        Configuration config = (Configuration)system.GetType().GetProperty("Configuration", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(system);
        config.AppSettings.Settings[key].Value = value;
    }

    public bool Stopped;

    public void Dispose()
    {
        if (!Stopped)
            Call("OnStop");
        web.Kill();
        Run("rm", "-rf " + Projects + "/TestRun " + Projects + "/TestSetup \"" + Documents + "\"");
    }
}
