/*
 * Builds service endpoint addresses from a scheme, host, port and path, and resolves client
 * settings for each service. Settings come first from the application configuration section, and
 * fall back to fixed net.tcp ports grouped by service name.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Channels;
using BelneVel.Services;

namespace BelneVel.OnlineServicesFacade.Implementation
{
    internal sealed class ProxyFactoryHelper
    {
        internal static EndpointAddress CreateEndpoint(string protocol, string address, int port, string endpointName)
        {
            return new EndpointAddress(CreateUrl(protocol, address, port, endpointName));
        }

        /// <summary>
        /// Creates an URL. If the port number is 0, it will be removed in the absolute Uri.
        /// This is necessary so that .Net requests the service via the TCP_PortSharing service on the target PC.
        /// </summary>
        internal static Uri CreateUrl(string scheme, string host, int port, string endpointName)
        {
            // Debug.Assert is active only in debug builds; a leading slash is not rejected at run
            // time.
            Debug.Assert(!endpointName.StartsWith("/"), "endpointName should not begin with '/'");

            var uri = new UriBuilder(scheme, host, port, endpointName).Uri;

            if (port == 0)
            {
                // if the port number is 0, .Net does not find the endpoint unless we remove the port number
                return new Uri(uri.AbsoluteUri.Replace(":0/", "/"));
            }

            return uri; // === "scheme://host:port/path"
        }

        internal static ServiceInfoConfigElement GetClientConfiguration(string serviceName)
        {
            // A missing section or missing entry falls through to the built-in defaults, thanks to
            // the null-conditional lookup.
            var exeConfiguration = ConfigurationManager.GetSection("servicesConfiguration") as ServicesSectionHandler;

            var serviceInfoConfigElement = exeConfiguration?.Services[serviceName];

            if (serviceInfoConfigElement != null)
            {
                return serviceInfoConfigElement;
            }

            // The suffix is stripped only to pick the port. For example,
            // "DeploymentBasicAuthentication" gets port 49010 but keeps its full name as service
            // name and endpoint path. Unknown names return null.
            switch (serviceName.Replace("BasicAuthentication", string.Empty))
            {
                case "Deployment":
                case "Archive":
                case "OptionPackage":
                case "RestorePoints":
                case "FileHandling":
                    return new ServiceInfoConfigElement(serviceName, "net.tcp", 49010, serviceName);
                case "Activation":
                case "PackageActivation":
                    return new ServiceInfoConfigElement(serviceName, "net.tcp", 49001, serviceName);
                case "DataAccess":
                case "Settings":
                case "RegistryAccess":
                    return new ServiceInfoConfigElement(serviceName, "net.tcp", 49002, serviceName);
                case "DeviceInfo":
                    return new ServiceInfoConfigElement(serviceName, "net.tcp", 49003, serviceName);
                case "Monitoring":
                case "UserAccess":
                case "RuntimeManager":
                case "RuntimeMessageWindow":
                    return new ServiceInfoConfigElement(serviceName, "net.tcp", 49004, serviceName);
                case "MessageWindow":
                    // Port 0 makes CreateUrl drop the port from the address.
                    return new ServiceInfoConfigElement(serviceName, "net.tcp", 0, serviceName);
                case "Trace":
                case "PortSniffer":
                    return new ServiceInfoConfigElement(serviceName, "net.tcp", 49006, serviceName);
                case "TraceFeatures":
                    return new ServiceInfoConfigElement(serviceName, "net.tcp", 49007, serviceName);
                default:
                    return null;
            }
        }
    }
}
