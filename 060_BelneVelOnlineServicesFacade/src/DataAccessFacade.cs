/*
 * Wraps the remote data-access service behind synchronous and Begin/End style read and write
 * calls. Each call first copies the caller's identifiers or values into a fresh request array. It
 * then hands a lambda to the inherited ExecuteRequest or ExecuteAsyncEndRequest, which applies it
 * to the service proxy under the operation name "Read" or "Write". Begin methods wrap the proxy's
 * IAsyncResult in an AsyncResultInternal together with the request. The matching End method
 * unwraps it, takes the response field and disposes the wrapper's Tag when it is disposable. In
 * the list overloads of Write and EndWrite, a write response with no error array becomes an empty
 * array.
 */
using System;
using System.Collections.Generic;
using BelneVel.Contracts.DataAccess;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.ExceptionHandling;
using System.Linq;

namespace BelneVel.OnlineServicesFacade
{
    public class DataAccessFacade : FacadeBase<IAsyncDataAccessService>, IDataAccessFacade
    {
        private const string DataAccessEndPointName = "DataAccess";

        public DataAccessFacade()
        {
        }

        public DataAccessFacade(DeviceInfo target)
            : this(target, null)
        {
        }

        public DataAccessFacade(DeviceInfo target, ICredentialProvider credentialProvider)
            : base(target, credentialProvider)
        {
        }

        /// <summary>
        /// Only BaseAddress is set on the new DeviceInfo, and a null credential provider is passed
        /// on.
        /// </summary>
        public DataAccessFacade(string targetAddress)
            : this(targetAddress, null)
        {
        }

        public DataAccessFacade(string targetAddress, ICredentialProvider credentialProvider)
            :this(new DeviceInfo { BaseAddress = targetAddress}, credentialProvider)
        {
        }

        #region FacadeBase members

        /// <summary>
        /// Supplies the constant "DataAccess" to the base class through this override.
        /// </summary>
        protected override string GetEndPointName()
        {
            return DataAccessEndPointName;
        }

        #endregion

        #region Destructor

        /// <summary>
        /// Finalizer; passing false follows the usual dispose-pattern convention for the finalizer
        /// path.
        /// </summary>
        ~DataAccessFacade()
        {
            Dispose(false);
        }

        #endregion

        #region IsFaulted

        /// <summary>
        /// Always reports false; the attribute's false flag makes callers get a warning rather than
        /// a build error.
        /// </summary>
        [Obsolete("This facade should do auto recover when the proxy is in state faulted.", false)]
        public bool IsFaulted
        {
            get { return false; }
        }
        
        #endregion
        
        #region IDataAccessFacade members

        public IAsyncResult BeginRead(IList<DataIdentifier> identifiers, AsyncCallback userCallback, object asyncState)
        {
            // Copy the request, as the client could modify its contents in the meanwhile.
            var request = new RequestReadDataAccess { Identifiers = new DataIdentifier[identifiers.Count] };
            // CopyTo fills the array from index 0, so a list of 3 identifiers gives a 3-element
            // request array; a null list fails on Count before any service call.
            identifiers.CopyTo(request.Identifiers, 0);

            // With a callback, the proxy completes through OnInvocationCompleted and gets an
            // AsyncStateInternal holding the user callback, the user state and the request.
            // Without one, no completion callback is registered and the user's state goes to the
            // proxy unchanged. Either way the result is wrapped with the request.
            return new AsyncResultInternal(
                userCallback != null
                    ? ExecuteRequest(
                        p => p.BeginRead(request, OnInvocationCompleted, new AsyncStateInternal(userCallback, asyncState, request)),
                        "Read")
                    : ExecuteRequest(p => p.BeginRead(request, null, asyncState), "Read"), request);
        }

        public IAsyncResult BeginWrite(IList<DataValue> values, AsyncCallback userCallback, object asyncState)
        {
            // Copy the request, as the client could modify its contents in the meanwhile.
            var request = new RequestWriteDataAccess { DataValues = new DataValue[values.Count] };
            values.CopyTo(request.DataValues, 0);

            // Same callback split as BeginRead, with "Write" as the operation name.
            return new AsyncResultInternal(
                userCallback != null
                    ? ExecuteRequest(
                        p => p.BeginWrite(request, OnInvocationCompleted, new AsyncStateInternal(userCallback, asyncState, request)),
                        "Write")
                    : ExecuteRequest(p => p.BeginWrite(request, null, asyncState), "Write"), request);
        }

        public DataValue[] EndRead(IAsyncResult asyncResult)
        {
            var resultWrapper = asyncResult as AsyncResultInternal;
            // Only an AsyncResultInternal is accepted; any other result, including null, throws
            // ArgumentException.
            if (resultWrapper == null)
            {
                throw new ArgumentException("asyncResult");
            }

            try
            {
                return ExecuteAsyncEndRequest(p => p.EndRead(resultWrapper.OriginalResult), "Read").DataValues;
            }
            finally
            {
                // Runs whether the End call succeeds or throws, so a disposable Tag is released in
                // both cases.
                var disposable = resultWrapper.Tag as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }

        public MessageInfo[] EndWrite(IAsyncResult result)
        {
            var asyncResult = result as AsyncResultInternal;
            if (asyncResult == null)
            {
                throw new ArgumentException("result");
            }

            try
            {
                // A response with null Errors yields an empty array, so callers can check Length
                // without a null test.
                return ExecuteAsyncEndRequest(p => p.EndWrite(asyncResult.OriginalResult), "Write").Errors ?? new MessageInfo[0];
            }
            finally
            {
                var disposable = asyncResult.Tag as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }

        public DataValue[] Read(IList<DataIdentifier> identifiers)
        {
            var req = new RequestReadDataAccess { Identifiers = new DataIdentifier[identifiers.Count] };
            identifiers.CopyTo(req.Identifiers, 0);

            return ExecuteRequest(p => p.Read(req), "Read").DataValues;
        }

        public MessageInfo[] Write(IList<DataValue> values)
        {
            var req = new RequestWriteDataAccess { DataValues = new DataValue[values.Count] };
            values.CopyTo(req.DataValues, 0);

            return ExecuteRequest(p => p.Write(req), "Write").Errors ?? new MessageInfo[0];
        }

        public DataValue Read(DataIdentifier identifier)
        {
            var req = new RequestReadDataAccess { Identifiers = new[] { identifier } };

            BelneVel.Contracts.DataAccess.ResponseReadDataAccess res = ExecuteRequest(p => p.Read(req), "Read");

            // Gives the first returned value, or the default when the service returns none.
            return res.DataValues.FirstOrDefault();
        }

        public MessageInfo Write(DataValue value)
        {
            var request = new RequestWriteDataAccess { DataValues = new[] { value } };

            BelneVel.Contracts.DataAccess.ResponseWriteDataAccess res = ExecuteRequest(p => p.Write(request), "Write");

            // Unlike the list overload, a null Errors array gives null here, and so does an empty
            // one.
            return res.Errors?.FirstOrDefault();
        }

        #endregion
    }
}
