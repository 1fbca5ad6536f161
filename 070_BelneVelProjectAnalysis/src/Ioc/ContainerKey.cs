/*
 * Key that pairs a factory type with an optional service name and compares by both parts.
 */
#region Using Directives

using System;

using JetBrains.Annotations;

#endregion

namespace BelneVel.ProjectAnalysis.Ioc
{
  internal sealed class ContainerKey
  {
    #region Constructor

    public ContainerKey([NotNull] Type factoryType, string serviceName)
    {
      FactoryType = factoryType;
      Name = serviceName;
    }

    #endregion Constructor

    #region Public Methods

    /// <summary>
    /// Returns false when either side is null, so even two null keys are unequal. Otherwise both
    /// the type and the name must match, and two null names count as matching.
    /// </summary>
    public static bool Equals(ContainerKey obj1, ContainerKey obj2)
    {
      if (object.Equals(null, obj1) || object.Equals(null, obj2))
      {
        return false;
      }

      return obj1.FactoryType == obj2.FactoryType && obj1.Name == obj2.Name;
    }

    public bool Equals(ContainerKey other)
    {
      return Equals(this, other);
    }

    public override bool Equals(object obj)
    {
      return Equals(this, obj as ContainerKey);
    }

    /// <summary>
    /// XORs the hashes of the type and the name, skipping null parts, so equal keys hash alike; a
    /// key with a null name hashes to its type's hash alone.
    /// </summary>
    public override int GetHashCode()
    {
      var result = 0;
      if (FactoryType != null)
      {
        result = FactoryType.GetHashCode();
      }

      if (Name != null)
      {
        result = result ^ Name.GetHashCode();
      }

      return result;
    }

    #endregion Public Methods

    #region Public Properties

    public readonly Type FactoryType;
    public readonly string Name;

    #endregion Public Properties
  }
}
