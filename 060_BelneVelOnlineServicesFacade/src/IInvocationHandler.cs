using System;
using JetBrains.Annotations;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Services;

namespace BelneVel.OnlineServicesFacade
{
    /// <summary>
    /// Interface for a utility class for invoking service proxy methods (including event handling).
    /// </summary>
    /// <typeparam name="T">
    /// A service proxy type.
    /// </typeparam>
    public interface IInvocationHandler<T> : IDisposable
        where T : class
    {
        #region Public Methods and Operators

        /// <summary>
        /// Executes the service proxy method defined by the specified action.
        /// </summary>
        /// <param name="request">
        /// A delegate to a void method with a <see cref="T"/> parameter.
        /// </param>
        /// <param name="requestName">
        /// The name of the requested method. Only provide that information to get proper debug messages in case of an error.
        /// </param>
        /// <param name="forceUseExistingProxy">
        /// A value indicating whether the invocation must be performed with the existing proxy (channel).
        /// </param>
        /// <exception cref="InvalidCredentialsException">
        /// Indicates that the required credentials are not available or provided by the target (probably declined).
        /// </exception>
        /// <exception cref="OnlineServiceFaultException">
        /// The RemoteMessageInfo property contains an error object that was returned by the services.
        /// The InnerException property contains information about communication errors.
        /// </exception>
        void ExecuteRequest(Action<T> request, string requestName, bool forceUseExistingProxy);

        /// <summary>
        /// Executes the service proxy method defined by the specified function.
        /// </summary>
        /// <param name="request">
        /// A delegate to a non void method with a <see cref="T"/> parameter.
        /// </param>
        /// <param name="requestName">
        /// The name of the requested method. Only provide that information to get proper debug messages in case of an error.
        /// </param>
        /// <param name="forceUseExistingProxy">
        /// A value indicating whether the invocation must be performed with the existing proxy (channel).
        /// </param>
        /// <typeparam name="TResponse">
        /// The return type of the service request.
        /// </typeparam>
        /// <exception cref="InvalidCredentialsException">
        /// Indicates that the required credentials are not available or provided by the target (probably declined).
        /// </exception>
        /// <exception cref="OnlineServiceFaultException">
        /// The RemoteMessageInfo property contains an error object that was returned by the services.
        /// The InnerException property contains information about communication errors.
        /// </exception>
        TResponse ExecuteRequest<TResponse>([NotNull] Func<T, TResponse> request, string requestName, bool forceUseExistingProxy);

        #endregion
    }
}
