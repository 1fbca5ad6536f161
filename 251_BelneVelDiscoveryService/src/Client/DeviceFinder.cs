/*
 * The constructor opens a UDP announcement listener that stays open until Dispose aborts it, and
 * each hello or bye is raised as HelloEvent or ByeEvent. BeginProbe does not use that listener:
 * each call creates its own DiscoveryClient, passes every answer to the caller's delegate as it
 * arrives, and completes a task that also serves as the IAsyncResult. On both paths the endpoint
 * metadata is reduced to a DeviceInfo that has only BaseAddress set.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Discovery;
using System.Threading.Tasks;
using System.Xml.Linq;
using BelneVel.Contracts.Discovery;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.DiscoveryService.Client
{
    /// <summary>
    /// Finds controllers on the network by WS-Discovery: a probe reports each answering controller,
    /// and the announcements of controllers coming (hello) or going (bye) are raised as events.
    /// </summary>
    public class DeviceFinder : IDisposable
    {
        private readonly ServiceHost announcementHost;

        public DeviceFinder()
        {
            var announcementService = new AnnouncementService();
            // The event fields are read when an announcement arrives, so handlers attached after
            // construction still receive later announcements.
            announcementService.OnlineAnnouncementReceived += (s, e) => Raise(HelloEvent, e.EndpointDiscoveryMetadata);
            announcementService.OfflineAnnouncementReceived += (s, e) => Raise(ByeEvent, e.EndpointDiscoveryMetadata);
            announcementHost = new ServiceHost(announcementService);
            announcementHost.AddServiceEndpoint(new UdpAnnouncementEndpoint());
            // Because the host opens here, construction fails if the listener cannot be opened,
            // and announcements may arrive before any handler is attached.
            announcementHost.Open();
        }

        public event EventHandler<DiscoveryEventArgs> HelloEvent;

        public event EventHandler<DiscoveryEventArgs> ByeEvent;

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Probes for <paramref name="duration"/> with the filter sent along in the probe, so only
        /// controllers it matches answer; each answer is passed to <paramref name="deviceFound"/>,
        /// then <paramref name="callback"/> is called.
        /// </summary>
        public IAsyncResult BeginProbe(DeviceFilter filter, TimeSpan duration, Action<DeviceInfo> deviceFound, AsyncCallback callback, object state)
        {
            var client = new DiscoveryClient(new UdpDiscoveryEndpoint());
            // The task is the IAsyncResult, and passing state makes it the task's AsyncState, as
            // the Begin pattern expects.
            var completion = new TaskCompletionSource<object>(state);
            client.FindProgressChanged += (s, e) =>
            {
                // Runs once for every answer during the probe, always before the completion
                // callback.
                deviceFound(ToDeviceInfo(e.EndpointDiscoveryMetadata));
            };
            client.FindCompleted += (s, e) =>
            {
                // The client is closed before completion is set, whether the probe failed or not.
                client.Close();
                if (e.Error != null)
                {
                    completion.SetException(e.Error);
                }
                else
                {
                    completion.SetResult(null);
                }

                // The callback receives the same task that BeginProbe returned, so the caller can
                // read a failure from the task's Exception.
                callback?.Invoke(completion.Task);
            };
            // Duration limits how long answers are collected. A null filter adds no extension, so
            // every responder is reported.
            var criteria = new FindCriteria { Duration = duration };
            if (filter != null)
            {
                criteria.Extensions.Add(ToXElement(filter));
            }

            client.FindAsync(criteria);
            return completion.Task;
        }

        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            IsDisposed = true;
            // Abort shuts the host down at once, with no graceful close; a second Dispose call
            // already returned above.
            announcementHost.Abort();
        }

        private static XElement ToXElement(DeviceFilter filter)
        {
            // The filter is serialized into a new document and the root is returned, so the
            // element carries the data contract's name and namespace.
            var document = new XDocument();
            using (var writer = document.CreateWriter())
            {
                new DataContractSerializer(typeof(DeviceFilter)).WriteObject(writer, filter);
            }

            return document.Root;
        }

        private static DeviceInfo ToDeviceInfo(EndpointDiscoveryMetadata metadata)
        {
            // Only the host part of the address is kept; the scheme, port and path are dropped.
            return new DeviceInfo { BaseAddress = metadata.Address.Uri.Host };
        }

        private void Raise(EventHandler<DiscoveryEventArgs> handler, EndpointDiscoveryMetadata metadata)
        {
            handler?.Invoke(this, new DiscoveryEventArgs(ToDeviceInfo(metadata)));
        }
    }
}
