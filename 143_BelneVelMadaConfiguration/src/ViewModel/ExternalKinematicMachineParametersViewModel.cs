/*
 * Holds no value of its own. IsDirty keeps its default of false, and both GetValue and Save throw
 * NotSupportedException.
 */
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.Common.LockHandling;
using System;

namespace BelneVel.MadaConfiguration.ViewModel
{
  public class ExternalKinematicMachineParametersViewModel : PropertyViewModel
  {
    public ExternalKinematicMachineParametersViewModel([NotNull] IDomainObject propertyOwner, string propertyName,
      [NotNull] IServiceProvider serviceProvider, Func<string, string> resolveResource, LockCondition canParameterEditCondition)
      : base(propertyOwner, propertyName, serviceProvider, resolveResource, canParameterEditCondition)
    {
    }


    /// <summary>
    /// This get-only property is never assigned, so it always reads false.
    /// </summary>
    public override bool IsDirty { get; }
    public override object GetValue()
    {
      throw new NotSupportedException();
    }

    public override void Save()
    {
      throw new NotSupportedException();
    }
  }
}
