using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.ExceptionHandling;

namespace BelneVel.OnlineServicesFacade
{
    /// <summary>
    /// Interface that defines methods to retrieve activation information.
    /// </summary>
    public interface IActivationInfoFacade
    {
        #region Public Methods and Operators

        /// <summary>
        /// Verifies whether an activation is in progress.
        /// </summary>
        /// <returns><c>true</c> in case that a activation is in progress, otherwise <c>false</c>.</returns>
        /// <exception cref="OnlineServiceFaultException">Is thrown in case that the activation check passes an exception.</exception>
        /// <exception cref="InvalidCredentialsException">
        ///     Is thrown in case that the proxy factory's credential provider does not provide valid credentials for the target
        ///     device
        /// </exception>
        bool IsActivationInProgress();

        /// <summary>
        /// Verifies whether an activation is in progress.
        /// </summary>
        /// <param name="projectInActivation">
        /// Information about the project which is currently activated. (This can also be a project retrieve operation)
        /// </param>
        /// <returns><c>true</c> in case that a activation is in progress, otherwise <c>false</c>.</returns>
        /// <exception cref="OnlineServiceFaultException">Is thrown in case that the activation check passes an exception.</exception>
        /// <exception cref="InvalidCredentialsException">
        ///     Is thrown in case that the proxy factory's credential provider does not provide valid credentials for the target
        ///     device
        /// </exception>
        bool IsActivationInProgress(out ProjectInfo projectInActivation);

        #endregion
    }
}
