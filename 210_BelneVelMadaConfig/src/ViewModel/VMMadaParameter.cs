/*
 * Wraps one mada parameter in a view model and hands the parent domain object and object store to
 * the shared base class.
 */
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CodeGeneration;
using Syritia.ObjectStore;

namespace BelneVel.MadaConfig.ViewModel
{
  /// <summary>
  /// The ViewModel for a mada axiscouple parameter. 
  /// </summary>
  public class VMMadaParameter : VMBase
  {
    /// <summary>
    /// The attribute keeps JetBrains code analysis from reporting this field as unread.
    /// </summary>
    [UsedImplicitly]
    private IMadaParameter parameter;

    public VMMadaParameter(IMadaParameter madaParameter, INamedDomainObject parentDomainObject , IObjectStore objectStore) : base(parentDomainObject, objectStore)
    {
      parameter = madaParameter;
    }
  }
}
