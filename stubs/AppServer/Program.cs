// Plain stand-in for the application server, which can't be had here: it hosts AppService, the
// service behind IKNmIndacWCF, until Enter is pressed or its input ends.
// Usage: AppServer.exe HOST PORT (the two values that a caller gives Set_Appserver).
using System;
using System.ServiceModel;
using KNmIndacBD.ServiceReference;

namespace AppServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            ServiceHost host = Host(args[0], args[1]);
            Console.WriteLine("Listening on " + host.Description.Endpoints[0].Address);
            Console.ReadLine();
            host.Close();
        }

        /// <summary>Opens a host for AppService at net.tcp://host:port/IKNmIndacWCF.</summary>
        public static ServiceHost Host(string host, string port)
        {
            var serviceHost = new ServiceHost(typeof(AppService));
            serviceHost.AddServiceEndpoint(typeof(IKNmIndacWCF), new NetTcpBinding(SecurityMode.None),
                "net.tcp://" + host + ":" + port + "/" + nameof(IKNmIndacWCF));
            serviceHost.Open();
            return serviceHost;
        }
    }
}
