/*
 * Supplies one fixed blue path color for depart statements and is exported through MEF as an
 * IPathColorDefinition, like the approach definition. SupportedStatementType and CanHandle both
 * key on DepartStatement, and CanSupportConfiguration accepts only the RcsPathColorConfiguration
 * and GeometricalPathColorConfiguration types.
 */
using LanviTix.ProgrammingCore;
using System;
using System.ComponentModel.Composition;
using System.Windows.Media;
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements;
using UX.LanviTix.ProcessLayer.Shared.Interfaces;
using UX.LanviTix.ProcessLayer.Shared.PathColor.ProcessColor;

namespace UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.PathColor
{
  [Export(typeof(IPathColorDefinition))]
  public class DepartStatementColorDefinition : IPathColorDefinition
  {
    public int Priority
    {
      get
      {
        return 100;
      }
    }

    public Type SupportedStatementType
    {
      get
      {
        return typeof(DepartStatement);
      }
    }

    public bool CanHandle(object obj)
    {
      return obj is DepartStatement;
    }

    public bool CanSupportConfiguration(IPathColorConfiguration configuration)
    {
      return configuration is RcsPathColorConfiguration || configuration is GeometricalPathColorConfiguration;
    }

    public Color GetColor(object obj)
    {
      // The argument is not inspected, so any handled statement gets this same color.
      return Brushes.Blue.Color;
    }
  }
}
