using System.ServiceProcess;

namespace EESServiceHost
{
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {

            // Only one service is hosted in this process; Run blocks until it stops.
            ServiceBase[] ServicesToRun = new ServiceBase[] { new EESHost() };
            ServiceBase.Run(ServicesToRun);



        }
    }
}
