using BelneVel.KrlInterpreter.MotionExecution;
using System;

namespace BelneVel.KrlInterpreter.Processing.SystemCalls
{
    /// <summary>
    /// Routes calls to external motion devices by name. Callers should check CanHandle first,
    /// because the device-specific members throw ArgumentException for device names this resolver
    /// does not support.
    /// </summary>
    public interface IMotionDriverCallResolver
    {
        /// <summary>
        /// Decides if this motion driver call resolver can resolve the call to the specified device.
        /// </summary>
        /// <param name="deviceName">Name of the device.</param>
        /// <returns>
        ///   <c>true</c> if this motion driver call resolver can resolve the call to the specified device; otherwise, <c>false</c>.
        /// </returns>
        bool CanHandle(string deviceName);



        /// <summary>
        /// Gets the state of the specified device.
        /// </summary>
        /// <param name="deviceName">Name of the device.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentException">Motion driver name not supported by this driver.</exception>
        MotionDriverState GetState(string deviceName);

        /// <summary>
        /// Sets the state of the specified device.
        /// </summary>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="state">The state.</param>
        /// <exception cref="ArgumentException">Motion driver name not supported by this driver.</exception>
        /// <exception cref="InvalidOperationException">Illegal driver state transition.</exception>
        void SetState(string deviceName, MotionDriverState state);

        /// <summary>
        /// Executes the specified External CMD.
        /// </summary>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="cmd">The command.</param>
        /// <param name="intValues">The int values.</param>
        /// <param name="doubleValues">The double values.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentException">Motion driver name not supported by this driver.</exception>
        /// <exception cref="InvalidOperationException">Illegal driver state transition.</exception>
        int ExecuteCmd(string deviceName, string cmd, int?[] intValues, double?[] doubleValues);
        /// <summary>
        /// External base test
        /// </summary>
        IFrame ExternalBaseTest(IExternalBaseDescription externalBaseDescription, ref bool valid);


        /// <summary>
        /// Updates the external base.
        /// </summary>
        void ExternalBase(IExternalBaseDescription externalBaseDescription);

    }
}
