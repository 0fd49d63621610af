/*
 * Runs as a Windows service that self-hosts an ASP.NET Web API and launches helper executables. On
 * start it opens the HTTP server at the appSettings HostAdress base address, routing
 * ees/{controller}/{id}. Controllers are found both in loaded assemblies and in DLLs from a fixed
 * folder, and each response gets CORS headers. After the server is open, it starts the executables
 * found in project subfolders and keeps them in a static list, which OnStop uses to kill any still
 * running before closing the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.ServiceProcess;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Dispatcher;
using System.Web.Http.SelfHost;
using System.IO;
using System.Diagnostics;
using System.Configuration;
namespace EESServiceHost
{
    partial class EESHost : ServiceBase
    {
        /// <summary>
        /// Replaces Web API's default resolver so controller types in DLLs that are only dropped
        /// into the folder can still be discovered.
        /// </summary>
        public class CustomAssemblyResolver : IAssembliesResolver
        {
            public ICollection<Assembly> GetAssemblies()
            {
                // Begins with every assembly already loaded in the app domain, so controllers
                // compiled into this service stay discoverable.
                var assemblies = AppDomain.CurrentDomain.GetAssemblies().ToList<Assembly>();
                
                var files = Directory.GetFiles(@"C:\EESSigner\ControllerAssemblies", "*.dll");
                if (files != null)
                {
                    foreach (var file in files)
                    {
                        // Every DLL in the folder is loaded by path and added each time Web API
                        // asks for assemblies.
                        Assembly asm = Assembly.LoadFrom(file);
                        assemblies.Add(asm);
                    }
                }
                return assemblies;
            }
        }
        /// <summary>
        /// Sits in the Web API message pipeline, so it sees every request and its response.
        /// </summary>
        public class ResponseChanger : DelegatingHandler
        {
            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, System.Threading.CancellationToken cancellationToken)
            {

                var req = base.SendAsync(request, cancellationToken);

                // Reading Result blocks until the inner handler finishes, so the CORS headers are
                // added synchronously to every response. Only a page of an origin listed in
                // appSettings AllowedOrigins may read the answer.
                IEnumerable<string> origin;
                if (request.Headers.TryGetValues("Origin", out origin) && (ConfigurationManager.AppSettings["AllowedOrigins"] ?? "").Split(',').Contains(origin.First()))
                    req.Result.Headers.Add("Access-Control-Allow-Origin", origin.First());
                // These three headers are added to every response, whatever the origin; the max
                // age of 3628800 seconds is 42 days of cached preflight.
                req.Result.Headers.Add("Access-Control-Allow-Methods", "POST, GET, OPTIONS, DELETE, PUT");
                req.Result.Headers.Add("Access-Control-Max-Age", "3628800");
                req.Result.Headers.Add("Access-Control-Allow-Headers", "x-requested-with, Content-Type, origin, authorization, accept, client-security-token");
                return req;
            }
        }
        /// <summary>
        /// Created in startHost; OnStop closes and disposes it.
        /// </summary>
        HttpSelfHostServer server;
        /// <summary>
        /// Static list of launched child processes, read by OnStop to kill them.
        /// </summary>
        private static List<Process> PROCESSES = new List<Process>();

        public EESHost()
        {
            // Makes relative paths resolve against the service's own folder instead of the
            // directory the service manager starts it in.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            InitializeComponent();
        }

        protected override void OnStart(string[] args)
        {
            // The host opens first, so if it throws, OnStart fails before any process is launched.
            startHost();
            startProcesses();
        }
        private void startProcesses()
        {
            // Only direct subfolders are scanned, and only .exe files directly inside each one.
            var projectfolders = Directory.GetDirectories(@"C:\EESServiceHost\Projects");
            string[] excludedFileTypes = ConfigurationManager.AppSettings["ExcludedExtensions"].Split(',');
         
            if (projectfolders != null && projectfolders.Length > 0)
            {
                foreach (var directory in projectfolders)
                {
                    var files = Directory.GetFiles(directory, "*.exe");
                  
                    if (files != null && files.Length > 0)
                    {
                        foreach (var file in files)
                        {
                            // Exclusions match as substrings anywhere in the full path, so an
                            // entry "vshost" skips "app.vshost.exe" and also any folder name
                            // containing it.
                            if(!excludedFileTypes.Any(x => file.Contains(x)))
                            {
                                Process p = new System.Diagnostics.Process();
                                p.StartInfo.FileName = file;
                                p.StartInfo.CreateNoWindow = true;
                                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                                // Each child runs from its own folder, so its relative file paths
                                // resolve there.
                                p.StartInfo.WorkingDirectory = new FileInfo(file).Directory.FullName;
                                p.Start();
                               
                                p.EnableRaisingEvents = true;
                                p.Exited += new EventHandler(process_Exited);
                                PROCESSES.Add(p);


                            }
                        }
                    }
                }
            }
        }
        private void process_Exited(object sender, EventArgs e)
        {
            Process p = (Process)sender;
            // Refresh only clears cached process data; the process stays in PROCESSES.
            p.Refresh();
         
        }
    
        private void startHost()
        {
            try
            {
                var config = new HttpSelfHostConfiguration(ConfigurationManager.AppSettings["HostAdress"]);
               
                // For example, ees/orders/5 selects the "orders" controller with id 5; ees/orders
                // has no id.
                config.Routes.MapHttpRoute(
                    "API Default", "ees/{controller}/{id}",
                    new { id = RouteParameter.Optional });
                server = new HttpSelfHostServer(config);
                // The resolver and handler are set on the configuration before OpenAsync.
                config.Services.Replace(typeof(IAssembliesResolver), new CustomAssemblyResolver());
                config.MessageHandlers.Add(new ResponseChanger());
                // Blocks until the listener is open, so OnStart returns only with the server
                // running.
                server.OpenAsync().Wait();
               
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        private void p_Exited(object sender, EventArgs e)
        {

        }
        protected override void OnStop()
        {
            // A failing Kill (the process has just exited) does not keep the others running.
            foreach(var item in PROCESSES)
            {
                try
                {
                    if (!item.HasExited)
                    {
                        item.Kill();
                    }
                }
                catch (Exception ex)
                {
                }
            }
            // The server closes only after the child processes have been dealt with.
            server.CloseAsync().Wait();
            server.Dispose();
        }
    }
}
