using System.ServiceModel;
namespace KactusDiscovery
{
    /// <summary>
    /// Makes the session channel to the application server's service T, served over net.tcp at
    /// net.tcp://valueA:valueB/{name of T}: valueA is the server's host, valueB its TCP port.
    /// </summary>
    public class ServiceWrapper<T>
    {
        public T Channel { get; }

        public ServiceWrapper(string valueA, string valueB)
        {
            var factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None),
                new EndpointAddress("net.tcp://" + valueA + ":" + valueB + "/" + typeof(T).Name));
            Channel = factory.CreateChannel();
        }
    }
}
