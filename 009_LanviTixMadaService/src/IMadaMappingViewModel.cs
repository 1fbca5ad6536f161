/*
 * Contract for a view model that receives component-to-machine maps for robots and external
 * kinematics plus utilities, and reports acceptance.
 */
using System.Collections.Generic;
using Landalia.Projector.Model;
using TelveVo.Create3D;

namespace LanviTix.MadaService
{
    public interface IMadaMappingViewModel
    {
        void Initialize(Dictionary<ISimComponent, Machine> robots, Dictionary<ISimComponent, Machine> externalKinematics, MadaUtilities utilities);
        bool ChangesAccepted { get; }
    }
}
