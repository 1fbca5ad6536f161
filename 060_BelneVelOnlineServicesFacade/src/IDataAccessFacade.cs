using System;
using System.Collections.Generic;
using BelneVel.Contracts.DataAccess;
using BelneVel.CoreUtil.ExceptionHandling;

namespace BelneVel.OnlineServicesFacade
{
    /// <summary>
    /// Class that offers methods to read and write data on a target device.
    /// </summary>
    public interface IDataAccessFacade : IDisposable
    {
        /// <summary>
        /// Gets a value indicating whether the corresponding proxy is in faulted state.
        /// In this case a new FacadeFactory has to be created to be able to use a new instance of the Facade
        /// </summary>
        bool IsFaulted { get; }

        /// <summary>
        /// Begins the read.
        /// </summary>
        /// <param name="identifiers">
        /// The values.
        /// </param>
        /// <param name="userCallback">
        /// The user callback.
        /// </param>
        /// <param name="asyncState">
        /// The async state.
        /// </param>
        IAsyncResult BeginRead(IList<DataIdentifier> identifiers, AsyncCallback userCallback, object asyncState);

        /// <summary>
        /// Begins the write.
        /// </summary>
        /// <param name="values">
        /// The values.
        /// </param>
        /// <param name="userCallback">
        /// The user callback.
        /// </param>
        /// <param name="asyncState">
        /// The async state.
        /// </param>
        IAsyncResult BeginWrite(IList<DataValue> values, AsyncCallback userCallback, object asyncState);

        /// <summary>
        /// Ends the read.
        /// </summary>
        /// <param name="asyncResult">
        /// The call result.
        /// </param>
        /// <returns>
        /// Array of DataValue
        /// </returns>
        DataValue[] EndRead(IAsyncResult asyncResult);

        /// <summary>
        /// Ends the write.
        /// </summary>
        /// <param name="result">
        /// The result.
        /// </param>
        MessageInfo[] EndWrite(IAsyncResult result);

        /// <summary>
        /// Reads the specified identifiers.
        /// </summary>
        /// <param name="identifiers">
        /// The values.
        /// </param>
        DataValue[] Read(IList<DataIdentifier> identifiers);

        /// <summary>
        /// Reads the specified identifier.
        /// </summary>
        /// <param name="identifier">
        /// The identifier.
        /// </param>
        DataValue Read(DataIdentifier identifier);

        /// <summary>
        /// Writes the specified values.
        /// </summary>
        /// <param name="values">
        /// The values.
        /// </param>
        MessageInfo[] Write(IList<DataValue> values);

        /// <summary>
        /// Writes the specified value.
        /// </summary>
        /// <param name="value">
        /// The data value.
        /// </param>
        MessageInfo Write(DataValue value);
    }
}
