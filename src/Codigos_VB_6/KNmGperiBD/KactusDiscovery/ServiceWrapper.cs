/*
 * Creates a WCF channel of type T over net.tcp with transport security, addressed as host:port
 * plus the type name minus its first character, so IKNmGperiWCF gives /KNmGperiWCF.
 */
using System;
using System.ServiceModel;

namespace KactusDiscovery
{
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(String pStServidor, String pStPuerto)
        {
            string direccion = "net.tcp://" + pStServidor + ":" + pStPuerto + "/" + typeof(T).Name.Substring(1);
            var factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.Transport), new EndpointAddress(direccion));
            Channel = factory.CreateChannel();
        }
    }
}
