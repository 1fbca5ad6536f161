/*
 * Acts as a catch-all colour definition. It accepts any non-null object, joins every
 * configuration, and returns one settable colour, black by default, whatever object it is given.
 * It has priority 0, the lowest value among the definitions shown, and reports IStatementScope as
 * its supported type.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Media;
using UX.LanviTix.ProcessLayer.Shared.Interfaces;
using TelveVo.Create3D;
using Color = System.Windows.Media.Color;

namespace UX.LanviTix.ProcessLayer.Shared.PathColor.MotionColor
{
    [Export(typeof(IPathColorDefinition))]
    public class PathColorDefinition : IPathColorDefinition

    {
        public Color PathColor { get; set; } = Brushes.Black.Color;
        public int Priority
        {
            get { return 0; }
        }

        public Type SupportedStatementType
        {
            get { return typeof(IStatementScope); }
        }

        /// <summary>
        /// Null is the only object rejected.
        /// </summary>
        public bool CanHandle(object obj)
        {
            return obj != null;
        }

        public Color GetColor(object obj)
        {
            return PathColor;
        }

        public bool CanSupportConfiguration(IPathColorConfiguration configuration)
        {
            return true;
        }
    }
}
