using System;
using System.ServiceModel;

namespace KactusDiscovery
{
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        //valueA: servidor de aplicaciones, valueB: puerto TCP
        public ServiceWrapper(String valueA, String valueB)
        {
            string direccion = "net.tcp://" + valueA + ":" + valueB + "/" + typeof(T).Name.Substring(1);
            var factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.Transport), new EndpointAddress(direccion));
            Channel = factory.CreateChannel();
        }
    }
}
