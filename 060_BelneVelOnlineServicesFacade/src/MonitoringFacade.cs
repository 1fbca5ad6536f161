/*
 * Wraps a duplex monitoring service for one device. Each public query builds a request object,
 * sends it through the base class's ExecuteRequest under an operation name, and unwraps one field
 * of the response. The facade also serves as its own callback, because GetCallbackInstance returns
 * this. Data the service pushes therefore arrives in DataNotification and is re-raised as
 * DataNotificationEvent. DataSubscription returns a Guid that has to be passed to Unsubscribe to
 * end the subscription. Log sources and log messages are stamped with this facade's Target before
 * they are returned.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.ServiceModel;
using JetBrains.Annotations;
using BelneVel.Contracts.DataAccess;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.Monitoring;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.Logging;
using BelneVel.OnlineServicesFacade.Implementation;
using BelneVel.Services;
using ServiceModelEx;

namespace BelneVel.OnlineServicesFacade
{
    /// <summary>
    ///     Diese Klasse ermöglicht, dass Sie von einem Geräte die
    ///     Datenpunkte abfragen, den DataSourcepfad bekommen (z. B. "Melcom.PLC.TcpClient11@192.168.0.100#5000.FeldIntegers"
    ///     welche Datenpunkte es zum abonnieren gibt (siehe <see cref="GetDataPoints"/>) und welchen Datenpunkt Sie ausleses können (siehe <see cref="ReadData"/> Werte für zyklischen Zugriff subscriben können (siehe <see cref="DataSubscription"/>)
    /// </summary>
    public class MonitoringFacade : DuplexFacadeBase<IMonitoringService, INotificationCallback>, INotificationCallback
    {
        /// <summary>
        /// Raised synchronously from DataNotification with the notification's Values list; with no
        /// handlers attached, pushed data is dropped.
        /// </summary>
        public event DataNotificationEventHandler DataNotificationEvent;

        /// <summary>
        /// Chains to the three-argument constructor with a device at "localhost" and a null
        /// credential provider.
        /// </summary>
        public MonitoringFacade()
            : this(
                new DeviceInfo()
                {
                    BaseAddress = "localhost"
                })
        {
        }

        public MonitoringFacade(DeviceInfo target)
            : this(target, null)
        {
        }

        public MonitoringFacade(DeviceInfo target, ICredentialProvider credentialProvider)
            : base(target, credentialProvider)
        {
        }

        /// <summary>
        /// Service callback entry point; the null-conditional invoke skips raising when no handler
        /// is attached, while a null data argument would throw on data.Values.
        /// </summary>
        public void DataNotification(DataNotification data)
        {
            DataNotificationEvent?.Invoke(this, new DataNotificationEventArgs(data.Values));
        }

        /// <summary>
        /// Log notifications are accepted and discarded; no event is raised for them.
        /// </summary>
        public void LogNotification(LogNotification logData)
        {
        }

        /// <summary>
        /// A null list is rejected before any request is sent; updateRate is forwarded unchecked.
        /// </summary>
        public Guid DataSubscription(
            IList<DataItem> dataItems,
            int updateRate)
        {
            if (dataItems == null)
            {
                throw new ArgumentNullException("dataItems");
            }
            var response = ExecuteRequest(proxy => proxy.DataSubscription(new RequestDataSubscription
            {
                ItemsForSubscription = dataItems,
                UpdateRate = updateRate
            }), "DataSubscription");

            // Throws if the response carries errors, so a Guid is only returned when Errors is
            // null or empty.
            VerifySubscriptionResponse(response.Errors);
            return response.SubscriptionId;
        }

        public IList<DataPointDescription> GetDataPoints(string sourcePath)
        {
            // The filter is the source path; the language is the current UI culture name, for
            // example "de-DE".
            var request = new RequestGetDataPoints
            {
                Filter = sourcePath,
                LanguageId = CultureInfo.CurrentUICulture.Name
            };
            var response = ExecuteRequest(proxy => proxy.GetDataPoints(request), "GetDataPoints").DataPoints;
            return response;
        }

        /// <summary>
        /// All data sources of the controller (no filter).
        /// </summary>
        public IList<DataSourceDescription> GetDataSources()
        {
            // A null filter requests every data source.
            return GetDataSources(null);
        }

        public IList<DataSourceDescription> GetDataSources(string filter)
        {
            var request = new RequestGetDataSources
            {
                Filter = filter,
                LanguageId = CultureInfo.CurrentUICulture.Name
            };
            var response = ExecuteRequest(proxy => proxy.GetDataSources(request), "GetDataSources").DataSources;
            return response;
        }

        /// <summary>
        /// Unlike GetDataPoints, the caller chooses the language here.
        /// </summary>
        public IList<LogMessageSourceDescription> GetLogSources(string languageId)
        {
            var request = new RequestGetLogSources
            {
                LanguageId = languageId
            };
            var sources = ExecuteRequest(proxy => proxy.GetLogSources(request), "GetLogSources").Sources;
            foreach (var source in sources)
            {
                // Overwrites each source's Device so callers can tell which device it came from.
                source.Device = Target;
            }
            return sources;
        }

        /// <summary>
        /// Unlike DataSubscription, there is no null check here; the identifiers go to the service
        /// as given.
        /// </summary>
        public IList<DataValue> ReadData(IList<DataIdentifier> dataIdentifiers)
        {
            var response = ExecuteRequest(proxy => proxy.ReadData(new RequestReadData
            {
                ItemsToRead = dataIdentifiers
            }), "ReadData");
            return response.Values;
        }

        public IList<LogMessageResult> ReadLogMessages(string languageId, IList<LogMessagesReadParameter> parameterList)
        {
            var request = new RequestReadLogMessages
            {
                LanguageId = languageId,
                ParameterList = parameterList
            };
            var response = ExecuteRequest(proxy => proxy.ReadLogMessages(request), "ReadLogMessages").LogMessageResults;
            // Every message in every result is stamped with Target, in the same way as
            // GetLogSources.
            foreach (var result in response)
            {
                foreach (var message in result.Messages)
                {
                    message.Device = Target;
                }
            }
            return response;
        }

        public void Unsubscribe(Guid subscriptionId)
        {
            // Uses the action form of ExecuteRequest because no response value is needed.
            ExecuteRequest(proxy =>
            {
                proxy.Unsubscribe(new RequestCancellation
                {
                    SubscriptionId = subscriptionId
                });
            }, "Unsubscribe");
        }

        /// <summary>
        /// Builds a net.tcp duplex channel with this facade as the callback. Port and endpoint name
        /// come from the "Monitoring" client configuration. The second NetTcpBinding argument
        /// enables reliable sessions. The timeouts match GetProxySettings: 10 s to open, 1 min to
        /// send and to receive.
        /// </summary>
        internal IMonitoringService GetMonitoringNetTcpProxy(string address)
        {
            var monitoringConfig = ProxyFactoryHelper.GetClientConfiguration("Monitoring");

            var monitoringEndpoint = ProxyFactoryHelper.CreateEndpoint("net.tcp", address,
                monitoringConfig.Port, monitoringConfig.EndpointName);

            var binding = new NetTcpBinding(SecurityMode.None, true)
            {
                OpenTimeout = new TimeSpan(0, 0, 10),
                SendTimeout = new TimeSpan(0, 1, 0),
                ReceiveTimeout = new TimeSpan(0, 1, 0)
            };

            var proxy = DuplexChannelFactory<IMonitoringService, INotificationCallback>
                .CreateChannel(this, binding, monitoringEndpoint);
            return proxy;
        }

        /// <summary>
        /// Returning this is what routes service callbacks to DataNotification.
        /// </summary>
        protected override INotificationCallback GetCallbackInstance()
        {
            return this;
        }

        protected override string GetEndPointName()
        {
            return "Monitoring";
        }

        /// <summary>
        ///     Liefert die Proxy-Einstellungen.
        /// </summary>
        /// <returns>ProxySettings.</returns>
        protected override ProxySettings GetProxySettings()
        {
            // Keeps the base settings and replaces only the three timeouts.
            var settings = base.GetProxySettings();
            settings.OpenTimeout = new TimeSpan(0, 0, 10);
            settings.SendTimeout = new TimeSpan(0, 1, 0);
            settings.ReceiveTimeout = new TimeSpan(0, 1, 0);
            return settings;
        }


        /// <summary>
        /// Virtual so that derived facades can change how subscription errors are handled.
        /// </summary>
        protected virtual void VerifySubscriptionResponse(IList<MessageInfo> errors)
        {
            if (errors == null || errors.Count == 0)
            {
                return;
            }

            foreach (var error in errors)
            {
                // Each error is logged with its message and code; the thrown exception itself
                // carries no error detail.
                DebugLogger.WriteError("Online", error.Message, error.Code);
            }

            throw new InvalidOperationException("An error occurred during the data subscription!");
        }
    }
}
