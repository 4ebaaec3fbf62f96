namespace KactusDiscovery
{
    using System.ServiceModel;

    /// <summary>
    /// Opens a client channel of the contract T to the app server at net.tcp://{valueA}/{valueB},
    /// valueA being the server's host and port and valueB the service's path on it. The binding
    /// carries sessions, so each wrapper's channel starts a new session.
    /// </summary>
    public class ServiceWrapper<T>
    {
        public ServiceWrapper(string valueA, string valueB)
        {
            EndpointAddress address = new EndpointAddress("net.tcp://" + valueA + "/" + valueB);
            this.Channel = ChannelFactory<T>.CreateChannel(new NetTcpBinding(SecurityMode.None), address);
        }

        public T Channel { get; private set; }
    }
}
