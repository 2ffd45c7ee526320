using System.ServiceModel;
namespace KactusDiscovery
{
    /// <summary>
    /// Makes the session channel to the application server's service T, served over net.tcp at
    /// net.tcp://host:port/{name of T}, port being the server's TCP port.
    /// </summary>
    public class ServiceWrapper<T>
    {
        public T Channel { get; }

        public ServiceWrapper(string host, string port)
        {
            var factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None),
                new EndpointAddress("net.tcp://" + host + ":" + port + "/" + typeof(T).Name));
            Channel = factory.CreateChannel();
        }
    }
}
