/*
 * Pairs a tool or base frame with its index and name for display. ToString shows the index, a
 * colon and the name, using a localized unnamed label when the name is null or blank.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.EditorsAdapter.Common.Properties;

namespace BelneVel.EditorsAdapter.Common.KinematicTransformation
{
    public class ToolBaseData
    {
        public Frame Frame { get; set; }

        public int Index { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Example: Index 3 with Name "Gripper" gives "3: Gripper"; Index 5 with a blank name gives
        /// "5: " followed by the unnamed label.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}: {1}",
                Index,
                Name.IsNullOrWhiteSpace()
                    ? Resources.UnnamedItem
                    : Name);
        }
    }
}
