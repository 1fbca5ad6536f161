/*
 * Colours InlineFormMotionStatement objects by their motion type, and only within
 * MotionPathColorConfiguration. CanHandle accepts only that statement type. GetColor looks the
 * statement's MotionType up in the Colors table and falls back to blue. Its priority of 50 is
 * above the 0 of the catch-all PathColorDefinition.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Media;
using LanviTix.ProgrammingCore.Statements;
using UX.LanviTix.ProcessLayer.Shared.Interfaces;

namespace UX.LanviTix.ProcessLayer.Shared.PathColor.MotionColor
{
    [Export(typeof(IPathColorDefinition))]
    public class MotionStatementColorDefinition : IPathColorDefinition, IPathColorDescription
    {
        public int Priority
        {
            get { return 50; }
        }

        public Type SupportedStatementType
        {
            get { return typeof(global::LanviTix.Programming.TechnologyCore.Statements.InlineFormMotionStatement); }
        }

        public bool CanHandle(object obj)
        {
            return obj is global::LanviTix.Programming.TechnologyCore.Statements.InlineFormMotionStatement;
        }

        public bool CanSupportConfiguration(IPathColorConfiguration configuration)
        {
            return configuration is MotionPathColorConfiguration;
        }

        /// <summary>
        /// For example, a Lin statement gives ForestGreen. Any other object, or a MotionType
        /// outside Ptp, Lin, Circ and Spl, gives Brushes.Blue's colour.
        /// </summary>
        public Color GetColor(object obj)
        {
            if (obj is global::LanviTix.Programming.TechnologyCore.Statements.InlineFormMotionStatement jointStatement
                && Colors.TryGetValue(jointStatement.MotionType, out var color))
            {
                return color;
            }

            return Brushes.Blue.Color;
        }

        /// <summary>
        /// A new dictionary is built on every get, so edits to the returned table are not kept and
        /// each GetColor call allocates one. The keys are boxed enum values, so the lookup matches
        /// by value.
        /// </summary>
        public IDictionary<object, Color> Colors
        {
            get
            {
                return new Dictionary<object, Color>()
                {
                    { MotionStatementType.Ptp, Brushes.CadetBlue.Color },
                    { MotionStatementType.Lin, Brushes.ForestGreen.Color },
                    { MotionStatementType.Circ, Brushes.DarkKhaki.Color },
                    { MotionStatementType.Spl, Brushes.BlueViolet.Color },
                };
            }
        }
    }
}
