/*
 * Exported color definition that draws Landalia path statements orange. It matches path statements
 * directly, and also spline blocks whose parent scope is one. It works only with RCS and
 * geometrical path color configurations.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Media;
using LanviTix.Programming.TechnologyCore.Statements;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.LandaliaPathStatement;
using UX.LanviTix.ProcessLayer.Shared.Interfaces;
using UX.LanviTix.ProcessLayer.Shared.PathColor.ProcessColor;

namespace UX.LanviTix.ProcessLayer.Common.Path.PathColor
{
    [Export(typeof(IPathColorDefinition))]
    public class ProcessPathColorDefinition : IPathColorDefinition
    {
        public int Priority
        {
            get { return 100; }
        }

        public Type SupportedStatementType
        {
            get { return typeof (ILandaliaPathStatement); }
        }

        /// <summary>
        /// A SplineBlockStatement counts only when its ParentScope is itself an
        /// ILandaliaPathStatement; any other object, including null, is rejected.
        /// </summary>
        public bool CanHandle(object obj)
        {
            if (obj is ILandaliaPathStatement)
                return true;

            var block = obj as SplineBlockStatement;

            return block != null && block.ParentScope is ILandaliaPathStatement;
        }

        public bool CanSupportConfiguration(IPathColorConfiguration configuration)
        {
            return configuration is RcsPathColorConfiguration 
                || configuration is GeometricalPathColorConfiguration;
        }

        /// <summary>
        /// The color does not depend on obj: every handled item gets orange.
        /// </summary>
        public Color GetColor(object obj)
        {
            return Brushes.Orange.Color;
        }
    }
}
