// Stand-in app server: hosts AppServerService at net.tcp://{host:port}/{path} until its standard
// input ends.
namespace AppServer
{
    using System;
    using System.ServiceModel;
    using AppServerGateway.ServiceReference;

    public static class Program
    {
        public static void Main(string[] args)
        {
            ServiceHost host = Open(args[0], args[1]);
            Console.WriteLine("Listening on net.tcp://" + args[0] + "/" + args[1]);
            Console.In.ReadToEnd();
            host.Close();
        }

        public static ServiceHost Open(string hostPort, string path)
        {
            ServiceHost host = new ServiceHost(typeof(AppServerService));
            host.AddServiceEndpoint(typeof(IAppServerService), new NetTcpBinding(SecurityMode.None), "net.tcp://" + hostPort + "/" + path);
            host.Open();
            return host;
        }
    }
}
