using System.Collections.Generic;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// This interface defines the contract for a provder of additional machine information.
    /// </summary>
    public interface IAdditionalMachineInfoProvider
    {
        /// <summary>
        /// Gets the available Motion Mode for a component
        /// </summary>
        /// <param name="component">The component for which to retrieve the Motion Modes</param>
        /// <returns>A list of the available Motion Modes</returns>
        IEnumerable<string> GetAvailableMotionModes(ISimComponent component);

        /// <summary>
        /// Query that determines if a robot support palletizing functionality.
        /// </summary>
        /// <param name="component">Robot for which to determine if it supports palletizing functionality.</param>
        /// <returns>True if the robot supports palletizing, otherwise false.</returns>
        bool IsPalletizingRobot(ISimComponent component);
    }
}
