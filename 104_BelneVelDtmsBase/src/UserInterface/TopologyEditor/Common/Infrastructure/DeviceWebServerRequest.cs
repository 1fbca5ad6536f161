/*
 * Probes a device's web server and, when the probe succeeds, opens its URL. Either Execute
 * overload resolves a URL, from the device's network information or from a bare IP address.
 * WebServerRequest then creates a WebRequest, keeps it in a field and starts an asynchronous
 * GetResponse with the URL as state. FinishResponse runs as the callback, ends the request and
 * passes the URL to Process.Start. Failures become warnings on the device's message notifier or,
 * when there is none, message keys raised through ErrorMessageFormater. webRequest is replaced by
 * each request that gets a URL, so one instance tracks only its latest request.
 */
using System;
using System.Diagnostics;
using System.Net;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Notifiers;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Infrastructure
{
    public class DeviceWebServerRequest
    {
        #region Members

        /// <summary>
        /// Set only by the device overload; the IP overload leaves whatever an earlier call stored,
        /// and that device's notifier is still the one used for errors.
        /// </summary>
        private INamedDeviceDtm profinetDevice;
        private WebRequest webRequest;

        #endregion Members

        /// <summary>
        /// Receives a message key when no device notifier is available, such as for a missing IP or
        /// a failed request.
        /// </summary>
        public event Action<string> ErrorMessageFormater;

        #region Functions

        #region Public

        public void Execute(INamedDeviceDtm currentDeviceViewModel)
        {
            this.profinetDevice = currentDeviceViewModel;
            var url = GetUrl();
            WebServerRequest(url);
        }

        public void Execute(IPAddress ip)
        {
            // A null address reports "TopologyVisualEditor_NoIpAddress" and sends no request.
            if (ip == null)
            {
                ErrorMessageFormater?.Invoke("TopologyVisualEditor_NoIpAddress");
                return;
            }

            var url = GetUrl(ip.ToString(), null, null);
            WebServerRequest(url);
        }

        #endregion Public

        #region Private

        /// <summary>
        /// Callback of BeginGetResponse, so it runs on a thread other than the caller's; the URL
        /// comes back as AsyncState.
        /// </summary>
        private void FinishResponse(IAsyncResult asyncResult)
        {
            if (asyncResult == null)
            {
                if (this.profinetDevice?.DtmMessageNotifier != null)
                {
                    this.profinetDevice.DtmMessageNotifier.NotifyWarning("Topology_WebServer_RequestError",
                        profinetDevice?.NameOfStation?.DisplayName);
                }
                else
                {
                    ErrorMessageFormater?.Invoke("Topology_WebServer_RequestError");
                }

                return;
            }
            else if (asyncResult.IsCompleted == false)
            {
                return;
            }

            try
            {
                // The async call is done, get the response
                this.webRequest.EndGetResponse(asyncResult);
            }
            catch (Exception ex)
            {
                // EndGetResponse throws for failed requests, so the URL is opened only after a
                // successful response.
                ErrorHandlingForFinishResponce(ex);
                return;
            }

            var url = asyncResult.AsyncState as string;
            if (url != null)
            {
                Process.Start(url);
            }
        }

        private void ErrorHandlingForFinishResponce(Exception ex)
        {
            if (this.profinetDevice?.DtmMessageNotifier != null)
            {
                this.profinetDevice.DtmMessageNotifier.NotifyWarning("Topology_WebServer_Error", profinetDevice?.NameOfStation?.DisplayName,
                    ex.Message);
            }
            else
            {
                ErrorMessageFormater?.Invoke("Topology_WebServer_RequestError");
            }
        }

        private void GetResponse(string url)
        {
            webRequest.BeginGetResponse(FinishResponse, url);
        }

        private string GetUrl(string ip, Func<string> getSpecifiedUrl, DtmMessageNotifier messageNotifier)
        {
            var iPAddress = ip;

            var url = string.Empty;
            if (getSpecifiedUrl != null)
            {
                url = getSpecifiedUrl();
            }

            if (string.IsNullOrEmpty(url) || url == "http://")
            {
                url = "http://" + iPAddress;
            }

            if (string.IsNullOrEmpty(url) || url == "http://")
            {
                messageNotifier?.NotifyWarning("Topology_WebServer_IpNotSet", profinetDevice.NameOfStation.DisplayName);
                return null;
            }

            return url;
        }

        private string GetUrl()
        {
            // Devices without INetworkInformation yield an empty URL, which WebServerRequest drops
            // with no message.
            var iNetworkInformationOfPnsDevice = this.profinetDevice as INetworkInformation;
            if (iNetworkInformationOfPnsDevice == null)
            {
                return string.Empty;
            }

            var getSpecifiedUrl = new Func<string>(iNetworkInformationOfPnsDevice.GetDeviceSpecifieUrl);

            return GetUrl(iNetworkInformationOfPnsDevice.IpAddress, getSpecifiedUrl, profinetDevice.DtmMessageNotifier);
        }

        private void WebServerRequest(string url)
        {
            // Null or empty URLs end here with no request and no message.
            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            webRequest = WebRequest.Create(url);

            GetResponse(url);
        }

        #endregion Private

        #endregion Functions
    }
}
