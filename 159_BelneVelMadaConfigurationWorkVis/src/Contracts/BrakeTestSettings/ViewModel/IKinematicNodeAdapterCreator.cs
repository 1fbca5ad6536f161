/*
 * Declares a creator that turns kinematic machines into sequences of KinematicNodeAdapter objects
 * for the brake test settings view model. Its overloads take a whole set of machines, one machine
 * with its index, or one machine with its index and a device controller.
 */
using System.Collections.Generic;

using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.MadaConfiguration.WorkVisual.Contracts.BrakeTestSettings.ViewModel
{
    public interface IKinematicNodeAdapterCreator
    {
        IEnumerable<MadaConfiguration.WorkVisual.ViewModel.BrakeTestSettings.KinematicNodeAdapter> CreateKinematicNodeAdapters(IEnumerable<IKinematicMachine> kinematicMachines);
        IEnumerable<MadaConfiguration.WorkVisual.ViewModel.BrakeTestSettings.KinematicNodeAdapter> CreateKinematicNodeAdapters(IKinematicMachine kinematicMachine, int kinematicMachineIndex);
        IEnumerable<MadaConfiguration.WorkVisual.ViewModel.BrakeTestSettings.KinematicNodeAdapter> CreateKinematicNodeAdapters(IKinematicMachine kinematicMachine, IDeviceController deviceController, int kinematicMachineIndex);
    }
}
