/*
 * Base class for client facades that call a remote service over a basic HTTP binding with no
 * security. The constructor builds one ChannelFactory for the host and endpoint path. GetClient
 * then creates a new channel from that factory on each call. Dispose closes and disposes the
 * factory.
 */
using System;

using System.ServiceModel;
using System.ServiceModel.Channels;

namespace BelneVel.Test.TestServiceComponent
{
    public class RemoteFacadeBase<TService> : IDisposable
    {
        private readonly ChannelFactory<TService> channelFactory;

        public RemoteFacadeBase(string hostAddress, string endpointName)
        {
            channelFactory = Initialize(hostAddress, endpointName);
        }

        protected TService GetClient()
        {  
            return channelFactory.CreateChannel();
        }

        private ChannelFactory<TService> Initialize(string hostAddress, string endpointname)
        {
            // Both timeouts are 180000 ms, which is three minutes, and the message size limit is
            // Int32.MaxValue, so large replies are not rejected by size.
            var httpMessageEncodingBindingElement = new BasicHttpBinding(BasicHttpSecurityMode.None)
            {
                SendTimeout = TimeSpan.FromMilliseconds(180000),
                ReceiveTimeout = TimeSpan.FromMilliseconds(180000),
                MaxReceivedMessageSize = 2147483647
            };

            // A null or empty host falls back to the local machine.
            if (string.IsNullOrEmpty(hostAddress))
            {
                hostAddress = "localhost";
            }
         
          var hostUri = new UriBuilder(httpMessageEncodingBindingElement.Scheme, hostAddress, 8080, endpointname);
            var remoteAddress = new EndpointAddress(hostUri.Uri, Array.Empty<AddressHeader>());

            return new ChannelFactory<TService>(httpMessageEncodingBindingElement, remoteAddress);
        }
        public void Dispose()
        {
            IDisposable iDisposable = channelFactory;
            // The null check lets Dispose run even when the factory was never assigned.
            if (channelFactory != null)
            {
                channelFactory.Close();
                iDisposable.Dispose();
            }
        }
    }
}
