/*
 * Contract for listing all motors or fetching one by its string id.
 */
using System.Collections.Generic;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Catalogs.Motors
{
    public interface IMotorProvider
    {
        IEnumerable<Motor> GetAllMotors();

        Motor GetMotor(string motorId);
    }
}
