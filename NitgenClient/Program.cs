/*
 * Starts the web service on the address given as the first argument, or on localhost at
 * HostService.port, reports on the console whether it started, and stops it once a line is read.
 */
namespace NitgenClient
{
    using System;

    public static class Program
    {
        public static void Main(string[] args)
        {
            HostService.scanner = new Scanner();
            string baseAddress = args.Length > 0 ? args[0] : "http://localhost:" + HostService.port + "/";
            string error = "";
            if (HostService.Start<NitgenService>(new Uri(baseAddress), ref error))
            {
                Console.WriteLine("NitgenClient listens on " + baseAddress);
            }
            else
            {
                Console.WriteLine("NitgenClient did not start: " + error);
            }
            // The test fixture writes an empty line here to shut the host down.
            Console.ReadLine();
            HostService.Stop();
        }
    }
}
