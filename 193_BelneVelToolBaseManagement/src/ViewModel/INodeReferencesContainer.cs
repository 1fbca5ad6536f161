/*
 * Disposable holder of a kinematic machine that lists free numbers for an index and can refresh
 * its entire child tree.
 */
namespace BelneVel.ToolBaseManagement.ViewModel
{
  using System;
  using System.Collections.Generic;

  using Atoms.KinematicMachine;

  public interface INodeReferencesContainer : IDisposable
  {
    IKinematicMachine Machine { get; }

    IList<int> GetFreeNumbers(int index);

    /// <summary>
    ///   Refreshes the entire tree.
    /// </summary>
    void RefreshChildren();
  }
}
