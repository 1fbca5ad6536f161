// Stand-in for the ServiceModelEx WCF helper library (a third-party library not served as a package): only the members this code calls.
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace ServiceModelEx
{
    /// <summary>
    /// Duplex channel factory typed on the callback contract <typeparamref name="C"/>.
    /// </summary>
    public class DuplexChannelFactory<T, C> : DuplexChannelFactory<T> where T : class
    {
        public DuplexChannelFactory(C callback, Binding binding, EndpointAddress endpointAddress)
            : base(new InstanceContext(callback), binding, endpointAddress)
        {
        }

        public static T CreateChannel(C callback, Binding binding, EndpointAddress endpointAddress)
        {
            return DuplexChannelFactory<T>.CreateChannel(callback, binding, endpointAddress);
        }
    }
}
