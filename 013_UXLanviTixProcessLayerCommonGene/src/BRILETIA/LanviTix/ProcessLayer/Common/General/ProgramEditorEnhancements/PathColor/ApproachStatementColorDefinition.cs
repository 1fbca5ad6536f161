/*
 * Supplies one fixed blue path color for approach statements. The MEF Export attribute publishes
 * it as an IPathColorDefinition, so a composition container can collect it. SupportedStatementType
 * and CanHandle both key on ApproachStatement, and CanSupportConfiguration accepts only
 * RcsPathColorConfiguration and GeometricalPathColorConfiguration.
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
  public class ApproachStatementColorDefinition : IPathColorDefinition
  {
    public Type SupportedStatementType
    {
      get
      {
        return typeof(ApproachStatement);
      }
    }

    public int Priority
    {
      get
      {
        return 100;
      }
    }

    public bool CanHandle(object obj)
    {
      return obj is ApproachStatement;
    }

    public Color GetColor(object obj)
    {
      // The argument is ignored, so every handled statement gets the same color.
      return Brushes.Blue.Color;
    }

    public bool CanSupportConfiguration(IPathColorConfiguration configuration)
    {
      return configuration is RcsPathColorConfiguration || configuration is GeometricalPathColorConfiguration;
    }
  }
}
