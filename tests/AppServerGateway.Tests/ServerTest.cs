namespace AppServerGateway.Tests
{
    using System;
    using System.ServiceModel;
    using System.Threading;
    using AppServer;

    /// <summary>
    /// Hosts the stand-in's service on its own loopback port and points a proxy at it through
    /// Set_Appserver, as the desktop client does.
    /// </summary>
    public abstract class ServerTest : IDisposable
    {
        private static int lastPort = 18730;
        protected readonly string address = "127.0.0.1:" + Interlocked.Increment(ref lastPort);
        protected readonly AppServerProxy proxy = new AppServerProxy();
        protected ServiceHost host;

        protected ServerTest()
        {
            this.StartServer();
            this.proxy.Set_Appserver(this.address, "AppServer");
        }

        public void Dispose()
        {
            this.proxy.Dispose();
            this.host.Close();
        }

        protected void StartServer()
        {
            this.host = Program.Open(this.address, "AppServer");
        }

        protected void Login()
        {
            object dataOut;
            string error;
            this.proxy.ProgramLogin(new object[] { "usuario" }, out dataOut, out error);
        }
    }
}
