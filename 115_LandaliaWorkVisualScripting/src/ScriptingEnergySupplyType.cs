namespace Landalia.WorkVisual.Scripting
{
  using System;
  using System.Resources;
  using Microsoft.CodeAnalysis;

  /// <summary>
  /// Defines the  physical properties of an EnergySupply.
  /// </summary>
  public enum ScriptingEnergySupplyType
  {
    #region fields

    /// <summary>
    /// AC Supply Type.
    /// </summary>
    AC = 0,

    /// <summary>
    /// DC Supply Type.
    /// </summary>
    DC = 1,

    /// <summary>
    /// Power supply line.
    /// </summary>
    Power = 2,

    /// <summary>
    /// Media supply line.
    /// </summary>
    Media = 3
    #endregion fields
  }
}
