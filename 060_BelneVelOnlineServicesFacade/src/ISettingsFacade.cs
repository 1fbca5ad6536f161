using System;
using System.Collections.Generic;
using System.ServiceModel;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.ExceptionHandling;

namespace BelneVel.OnlineServicesFacade
{
   /// <summary>
   /// Interface that provides methods to handle the device's settings.
   /// </summary>
   public interface ISettingsFacade : IDisposable
   {
      /// <summary>
      /// Gets the Target device.
      /// </summary>
      DeviceInfo Target { get; }

      /// <summary>
      /// Gets the value of the settings specified by path.
      /// </summary>
      /// <param name="paths">The paths to the settings.</param>
      /// <param name="userCallback">The user callback.</param>
      /// <param name="asyncState">State of the async object.</param>
      IAsyncResult BeginGet(IList<string> paths, AsyncCallback userCallback, object asyncState);

      /// <summary>
      /// Updates the device's settings.
      /// </summary>
      /// <param name="settings">Map of setting paths and their values.</param>
      /// <param name="userCallback">The user callback.</param>
      /// <param name="asyncState">State of the async object.</param>
      IAsyncResult BeginSet(Dictionary<string, string> settings, AsyncCallback userCallback, object asyncState);

      /// <summary>
      /// Ends the asynchronous get operation.
      /// </summary>
      /// <param name="asyncResult">The async result.</param>
      /// <returns>Map of setting paths and their values.</returns>
      IDictionary<string, string> EndGet(IAsyncResult asyncResult);

      /// <summary>
      /// Ends the asynchronous set operation.
      /// </summary>
      /// <param name="result">The result.</param>
      /// <returns>An array of MessageInfo objects containing warnings or errors.</returns>
      MessageInfo[] EndSet(IAsyncResult result);

      /// <summary>
      /// Gets the values of the settings specified by path.
      /// </summary>
      /// <param name="paths">The paths of the settings.</param>
      /// <returns>Map of setting paths and their values.</returns>
      /// <exception cref="CommunicationException">
      /// An error occured while trying to send commit the request or receive a response.
      /// The actual type of the exception thrown depends on the error that occured.
      /// For example, if the operation timed out the exception
      /// will be of type <see cref="TimeoutException"/>.
      /// </exception>
      IDictionary<string, string> Get(IList<string> paths);

      /// <summary>
      /// Updates the device's settings.
      /// </summary>
      /// <param name="settings">Map of setting paths and their values.</param>
      /// <returns>An array of MessageInfo objects containing warnings or errors.</returns>
      /// <exception cref="CommunicationException">
      /// An error occured while trying to send commit the request or receive a response.
      /// The actual type of the exception thrown depends on the error that occured.
      /// For example, if the operation timed out the exception
      /// will be of type <see cref="TimeoutException"/>.
      /// </exception>
      MessageInfo[] Set(IDictionary<string, string> settings);
   }
}
