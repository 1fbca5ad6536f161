/*
 * Builds WCF net.tcp client proxies of type T for one target device. CreateProxy reads the
 * credential type from the provider and chooses either an unsecured channel or a username/password
 * channel over TransportWithMessageCredential. Both paths resolve the endpoint address from client
 * configuration by service name, build a binding from ProxySettings, add a CultureBehavior, create
 * the channel and raise ProxyCreated before returning the proxy. Target, endpoint name and
 * settings are fixed at construction, so every proxy from one factory points at the same device
 * and configured endpoint.
 */
using System;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using JetBrains.Annotations;
using BelneVel.Contracts.Behaviors;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.OnlineServicesFacade.Implementation;
using BelneVel.OnlineServicesFacade.Security;
using BelneVel.Services;

namespace BelneVel.OnlineServicesFacade
{
    public class ProxyFactory<T> : IProxyFactory<T>
        where T : class
    {
        /// <summary>
        /// Appended to the configured endpoint name to select the authenticated service entry, e.g.
        /// endpoint "X" becomes "XBasicAuthentication" for UserName credentials.
        /// </summary>
        internal const string BasicAuthenticationEndPointSuffix = "BasicAuthentication";
        private readonly string endpointName;

        public ProxyFactory([NotNull] DeviceInfo target, [NotNull] string endpointName,
            ProxySettings settings)
        {
            this.Target = target ?? throw new ArgumentNullException(nameof(target));
            this.endpointName = endpointName ?? throw new ArgumentNullException(nameof(endpointName));
            // A null settings argument falls back to ProxySettings.ForStreaming(), so
            // ProxySettings is never null after construction.
            this.ProxySettings = settings ?? ProxySettings.ForStreaming();
        }

        /// <summary>
        /// Raised synchronously on the calling thread after each channel is created and before it
        /// is returned; an exception thrown by a subscriber propagates out of CreateProxy.
        /// </summary>
        public event EventHandler<ProxyEventArgs<T>> ProxyCreated;

        public ProxySettings ProxySettings { get; }

        public DeviceInfo Target { get; }

        public T CreateProxy(ICredentialProvider credentialProvider)
        {
            if (this.endpointName == null)
            {
                throw new InvalidOperationException("Supply a valid endPoint to create a proxy.");
            }

            if (credentialProvider == null)
            {
                throw new ArgumentNullException(nameof(credentialProvider));
            }

            // The provider's declared credential type, not the runtime type of its credentials,
            // selects the path: None and UserName produce a proxy, the other named types throw
            // NotSupportedException, and any undefined value throws ArgumentOutOfRangeException.
            MessageCredentialType credentialType = credentialProvider.CredentialType;

            switch (credentialType)
            {
                case MessageCredentialType.None:
                    return CreateProxyWithoutAuthentication(this.endpointName);

                case MessageCredentialType.UserName:
                    // A UserName provider must return a NetworkCredential for this target; a null
                    // result also fails the pattern match and ends in NotSupportedException.
                    if (!(credentialProvider.GetCredentials(this.Target) is NetworkCredential networkCredentials))
                    {
                        throw new NotSupportedException($"A CredentialProvider with type {credentialType} must return credentials of type {nameof(NetworkCredential)}.");
                    }

                    return CreateProxyWithBasicAuthentication(this.endpointName + BasicAuthenticationEndPointSuffix, networkCredentials);

                case MessageCredentialType.Windows:
                case MessageCredentialType.Certificate:
                case MessageCredentialType.IssuedToken:
                    throw new NotSupportedException($"The authentication with credential type {credentialType} is not supported.");

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Virtual so a derived factory can supply its own ChannelFactory; both proxy paths obtain
        /// their factory only through this method.
        /// </summary>
        protected virtual ChannelFactory<T> CreateChannelFactory(Binding binding, EndpointAddress endpointAddress)
        {
            return new ChannelFactory<T>(binding, endpointAddress);
        }

        protected EndpointAddress CreateNetTcpEndpointAddress(string serviceName)
        {
            // A service name with no client configuration entry is reported as
            // ArgumentOutOfRangeException naming that service.
            ServiceInfoConfigElement serviceInfoElement = ProxyFactoryHelper.GetClientConfiguration(serviceName);

            if (serviceInfoElement == null)
            {
                throw new ArgumentOutOfRangeException(nameof(serviceName), $"The service with name {serviceName} could not be found in configuration.");
            }

            // The address joins the net.tcp scheme, the device's base address, and the port and
            // endpoint name taken from configuration.
            string url = ProxyFactoryHelper.CreateUrl("net.tcp", this.Target.BaseAddress, serviceInfoElement.Port, serviceInfoElement.EndpointName).AbsoluteUri;
            // Fixed DNS identity that WCF compares with the identity the service presents when the
            // channel is secured.
            var endpointIdentity = new DnsEndpointIdentity("Example Robotics Corp");
            var endpointAddress = new EndpointAddress(new Uri(url), endpointIdentity);

            return endpointAddress;
        }

        protected virtual T CreateProxyWithoutAuthentication(string serviceName)
        {
            // No transport or message security here, so the message credential type set on the
            // binding has no effect.
            Binding tcpBinding = CreateTcpBinding(MessageCredentialType.None, SecurityMode.None);
            EndpointAddress endpointAddress = CreateNetTcpEndpointAddress(serviceName);
            ChannelFactory<T> channelFactory = CreateChannelFactory(tcpBinding, endpointAddress);

            channelFactory.Endpoint.Behaviors.Add(new CultureBehavior());

            // CreateChannel does not connect; the channel opens on its first call or an explicit
            // Open, bounded by the binding's OpenTimeout.
            T proxy = channelFactory.CreateChannel();

            this.ProxyCreated?.Invoke(this, new ProxyEventArgs<T>(proxy));

            return proxy;
        }

        private T CreateProxyWithBasicAuthentication([NotNull] string serviceName, [NotNull] NetworkCredential credentials)
        {
            if (serviceName == null)
            {
                throw new ArgumentNullException(nameof(serviceName));
            }

            if (credentials == null)
            {
                throw new ArgumentNullException(nameof(credentials));
            }

            // Transport security carries a username token in the message; here the
            // ClientCredentialType set in CreateTcpBinding takes effect.
            Binding tcpBinding = CreateTcpBinding(MessageCredentialType.UserName, SecurityMode.TransportWithMessageCredential);
            EndpointAddress endpointAddress = CreateNetTcpEndpointAddress(serviceName);
            ChannelFactory<T> channelFactory = CreateChannelFactory(tcpBinding, endpointAddress);

            channelFactory.Credentials.UserName.UserName = credentials.UserName;
            channelFactory.Credentials.UserName.Password = credentials.Password;
            // Custom mode is needed for WCF to use the CustomCertificateValidator assigned next
            // rather than its built-in certificate validation.
            channelFactory.Credentials.ServiceCertificate.Authentication.CertificateValidationMode =
                System.ServiceModel.Security.X509CertificateValidationMode.Custom;
            // The service certificate is checked by CertificateValidationByIssuer against a fixed
            // issuer name.
            channelFactory.Credentials.ServiceCertificate.Authentication.CustomCertificateValidator =
                new CertificateValidationByIssuer("CN=Example Robotics Corp, O=Example Robotics Corp, S=Deutschland, C=DE");
            channelFactory.Endpoint.Behaviors.Add(new CultureBehavior());

            T proxy = channelFactory.CreateChannel();

            this.ProxyCreated?.Invoke(this, new ProxyEventArgs<T>(proxy));

            return proxy;
        }

        private Binding CreateTcpBinding(MessageCredentialType credentialType, SecurityMode securityMode)
        {
            // A new binding is built for each proxy; the second constructor argument switches
            // reliable sessions on or off, while InactivityTimeout is set either way. Both size
            // limits are int.MaxValue, which keeps MaxBufferSize equal to MaxReceivedMessageSize
            // as WCF requires in buffered transfer mode.
            var tcpBinding = new NetTcpBinding(securityMode, this.ProxySettings.ReliableSessionEnabled)
            {
                OpenTimeout = this.ProxySettings.OpenTimeout,
                SendTimeout = this.ProxySettings.SendTimeout,
                ReceiveTimeout = this.ProxySettings.ReceiveTimeout,
                CloseTimeout = this.ProxySettings.CloseTimeout,
                TransferMode = this.ProxySettings.TransferMode,
                MaxReceivedMessageSize = int.MaxValue,
                MaxBufferSize = int.MaxValue,
                ReliableSession =
                {
                    InactivityTimeout =  this.ProxySettings.InactivityTimeout
                },
                Security =
                {
                    Message =
                    {
                        ClientCredentialType = credentialType
                    }
                }
            };

            return tcpBinding;
        }
    }
}
