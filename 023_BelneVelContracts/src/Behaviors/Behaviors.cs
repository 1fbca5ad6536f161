/*
 * Passes the client thread's UI culture to the service with each request. CultureBehavior is both
 * an endpoint behavior and a configuration extension element, and adds a CultureMessageInspector
 * on the client runtime and on the dispatch runtime. On the client the inspector adds a
 * "CurrentUICulture" header in the "BelneVel.Contracts" namespace holding the culture name. On the
 * service it finds that header and sets the handling thread's CurrentUICulture, so a client
 * running "de-DE" gets its operation handled under "de-DE". Replies are left untouched.
 */
#region Using directives

using System;
using System.Globalization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Threading;

#endregion

namespace BelneVel.Contracts.Behaviors
{
    /// <summary>
    /// Both runtime hooks must be installed, since the header is written on the client and read on
    /// the service.
    /// </summary>
    public class CultureBehavior : BehaviorExtensionElement, IEndpointBehavior
    {
        #region IEndpointBehavior Members

        public void Validate(ServiceEndpoint endpoint)
        {
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            endpointDispatcher.DispatchRuntime.MessageInspectors.Add(new CultureMessageInspector());
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            clientRuntime.MessageInspectors.Add(new CultureMessageInspector());
        }

        #endregion

        #region From BehaviorExtensionElement

        /// <summary>
        /// Configuration creates the behavior through CreateBehavior, which returns a fresh
        /// instance.
        /// </summary>
        public override Type BehaviorType => typeof(CultureBehavior);

        protected override object CreateBehavior()
        {
            return new CultureBehavior();
        }

        #endregion
    }

    public class CultureMessageInspector : IClientMessageInspector, IDispatchMessageInspector
    {
        #region IClientMessageInspector Members

        /// <summary>
        /// Returns null as correlation state because AfterReceiveReply needs nothing.
        /// </summary>
        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            // The invariant culture has an empty name, so it is sent as "".
            var header = new MessageHeader<string>(Thread.CurrentThread.CurrentUICulture.Name);
            var valueHeader = header.GetUntypedHeader("CurrentUICulture", "BelneVel.Contracts");
            request.Headers.Add(valueHeader);
            return null;
        }

        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
        }

        #endregion

        #region IDispatchMessageInspector Members

        /// <summary>
        /// Runs before the operation, so the culture is set while the operation executes.
        /// </summary>
        public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
        {
            SetCultureFromHeader(request.Headers);
            return null;
        }

        public void BeforeSendReply(ref Message reply, object correlationState)
        {
        }

        #endregion

        private static void SetCultureFromHeader(MessageHeaders headers)
        {
            var cultureHeaderIndex =
                headers.FindHeader("CurrentUICulture", "BelneVel.Contracts");
            // With no header the thread culture stays unchanged.
            if (cultureHeaderIndex >= 0)
            {
                // Reads the value from OperationContext's incoming headers at the index found in
                // the request headers.
                var uiCultureValue = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(cultureHeaderIndex);
                // An unknown name throws CultureNotFoundException; "" gives the invariant culture.
                var uiCulture = new CultureInfo(uiCultureValue);
                Thread.CurrentThread.CurrentUICulture = uiCulture;
            }
        }
    }
}
