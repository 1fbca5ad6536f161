/*
 * Graph link for a mathematical coupling. It adds access to measurement data and the master's root
 * frame, plus text descriptions of the bases and tools in use.
 */
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.CellConfiguration.Contracts;
using BelneVel.CellConfiguration.ViewModel;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.WorkVisualCommonUI.GraphLinks;

namespace BelneVel.CellConfiguration
{
  public interface IMathematicallyCoupleGraphLink : IGraphLink
  {
    IMeasurementDataAccessor MeasurementDataAccessor { get; }

    Frame GetMasterRootFrame();

    string GetUsedBasesDescription();

    string GetUsedToolsDescription();
  }
}
