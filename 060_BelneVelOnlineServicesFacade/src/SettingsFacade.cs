/*
 * Reads and writes key/value settings on a remote device through the settings service proxy, with
 * synchronous Get/Set and Begin/End pairs. Get sends a list of setting paths and returns a
 * path-to-value dictionary. Set sends a dictionary and returns any error messages, with a null
 * list replaced by an empty array. Begin methods pass a lambda to the inherited ExecuteRequest and
 * return its result. End methods require an AsyncResultInternal, unwrap its original result and
 * dispose its Tag when disposable. Proxy settings are overridden with short open, send and close
 * timeouts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.Settings;
using BelneVel.CoreUtil.ExceptionHandling;

namespace BelneVel.OnlineServicesFacade
{
    public class SettingsFacade : FacadeBase<IAsyncSettingsService>, ISettingsFacade
    {
        #region Ctors

        public SettingsFacade()
        {
        }

        public SettingsFacade(DeviceInfo target)
            : this(target, null)
        {
        }

        public SettingsFacade(DeviceInfo target, ICredentialProvider credentialProvider)
            : base(target, credentialProvider)
        {
        }

        /// <summary>
        /// The string becomes the BaseAddress of a new DeviceInfo, and no credential provider is
        /// supplied.
        /// </summary>
        public SettingsFacade(string targetName)
            : this(new DeviceInfo { BaseAddress = targetName })
        {
        }

        public SettingsFacade(string targetName, ICredentialProvider credentialProvider)
            : this(new DeviceInfo { BaseAddress = targetName }, credentialProvider)
        {
        }

        #endregion

        #region ISettingsFacade members

        public IAsyncResult BeginGet(IList<string> paths, AsyncCallback userCallback, object asyncState)
        {
            // Null is rejected up front; ToArray then snapshots the list, so later changes by the
            // caller are not sent.
            if (paths == null)
            {
                throw new ArgumentNullException("paths");
            }

            var request = new GetRequest
            {
                Paths = paths.ToArray()
            };

            const string completionMethodName = "Get";
            // Without a callback, no completion handler is registered and the caller's state goes
            // to the proxy unchanged. With one, OnInvocationCompleted receives an
            // AsyncStateInternal holding the callback and state, with no request attached.
            if (userCallback == null)
            {
                return ExecuteRequest(p => p.BeginGet(request, null, asyncState), completionMethodName);
            }

            return ExecuteRequest(
                p => p.BeginGet(request, OnInvocationCompleted, new AsyncStateInternal(userCallback, asyncState, null)),
                completionMethodName);
        }

        public IAsyncResult BeginSet(Dictionary<string, string> settings, AsyncCallback userCallback, object asyncState)
        {
            // Unlike BeginGet there is no null check, and the caller's dictionary is assigned to
            // the request without building a new one.
            var request = new SetRequest
            {
                Settings = settings
            };

            const string completionMethodName = "Set";
            if (userCallback == null)
            {
                return ExecuteRequest(p => p.BeginSet(request, null, asyncState), completionMethodName);
            }

            return ExecuteRequest(
                p => p.BeginSet(request, OnInvocationCompleted, new AsyncStateInternal(userCallback, asyncState, null)),
                completionMethodName);
        }

        public IDictionary<string, string> EndGet(IAsyncResult asyncResult)
        {
            var resultWrapper = asyncResult as AsyncResultInternal;
            if (resultWrapper == null)
            {
                throw new ArgumentException("asyncResult");
            }

            try
            {
                return ExecuteAsyncEndRequest(p => p.EndGet(resultWrapper.OriginalResult), "Get").Settings;
            }
            finally
            {
                // Runs even when the End call throws, so a disposable Tag is still released.
                var disposable = resultWrapper.Tag as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }

        public MessageInfo[] EndSet(IAsyncResult result)
        {
            var resultWrapper = result as AsyncResultInternal;
            if (resultWrapper == null)
            {
                throw new ArgumentException("result");
            }

            try
            {
                // A response with null Errors yields an empty array.
                return ExecuteAsyncEndRequest(p => p.EndSet(resultWrapper.OriginalResult), "Set").Errors ?? new MessageInfo[0];
            }
            finally
            {
                var disposable = resultWrapper.Tag as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }

        public IDictionary<string, string> Get(IList<string> paths)
        {
            // A null paths list throws from ToArray before any request is sent.
            return ExecuteRequest(p => p.Get(new GetRequest { Paths = paths.ToArray() }), "Get").Settings;
        }

        public MessageInfo[] Set(IDictionary<string, string> settings)
        {
            // A new Dictionary is built from the argument for the request, unlike BeginSet; null
            // Errors becomes an empty array.
            return
                ExecuteRequest(p => p.Set(new SetRequest { Settings = new Dictionary<string, string>(settings) }), "Set")
                    .Errors ?? new MessageInfo[0];
        }

        #endregion

        #region FacadeBase overrides

        protected override string GetEndPointName()
        {
            return "Settings";
        }

        protected override ProxySettings GetProxySettings()
        {
            // Starts from the base settings and changes only three timeouts: opening may take up
            // to 10 seconds, sending and closing up to 5 seconds each.
            var proxySettings = base.GetProxySettings();
            proxySettings.OpenTimeout = TimeSpan.FromSeconds(10);
            proxySettings.SendTimeout = TimeSpan.FromSeconds(5);
            proxySettings.CloseTimeout = TimeSpan.FromSeconds(5);

            return proxySettings;
        }

        #endregion
    }
}
