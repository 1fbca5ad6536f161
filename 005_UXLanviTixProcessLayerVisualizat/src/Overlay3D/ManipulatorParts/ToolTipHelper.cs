/*
 * Builds tooltip text for a trajectory part: a description naming the statement scope and the part
 * description, plus a message block. The message block is either a custom tooltip property, or a
 * segment summary with running time and blending markers followed by the part's messages.
 * ToolTipHelpAdditionalMessages can then append help and shortcut text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using TelveVo.UX.Viewport;
using UX.LanviTix.ProcessLayer.Shared.Extensions.Enumerable;
using UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Path;
using UX.LanviTix.ProcessLayer.Visualization3D.Properties;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ManipulatorParts
{
    public class ToolTipHelper
    {
        #region Public Methods

        public void FillToolTipData(ITrajectoryViewPartData partData, out string description, out string messages)
        {
            // A null partData and a null Positions both end in an ArgumentException.
            var positions = partData?.Positions;

            if (positions == null)
            {
                throw new ArgumentException(@"partData");
            }


            // For example, scope "Main.Sub.Move" with description "Lin" gives "Move (Lin)";
            // without PartInfo, the ToolTipPath resource is used.
            description = partData.PartInfo != null
                ? $"{(partData.PartInfo.StatementScope == null ? "" : StripName(partData.PartInfo.StatementScope.ToString()))} ({partData.PartInfo.Description})"
                : Resources.ToolTipPath ?? "";

            var customtoolTip = partData.Properties.FirstOrDefault(p => p.Name == PathManipulatorPart.PropertyNameCustomToolTip)?.Value as string;

            // A custom tooltip replaces the generated messages entirely; the description is still
            // set above.
            if (customtoolTip != null)
            {
                messages = customtoolTip;
                return;
            }

            messages = GetSegmentInformation(positions);

            // An empty message list adds nothing; otherwise the messages are joined, each on its
            // own line, into the ToolTipMessages resource.
            messages += partData.PartInfo != null && partData.PartInfo.Messages != null
                ? !partData.PartInfo.Messages.Any() ? string.Empty : string.Format(Resources.ToolTipMessages, "\n" + string.Join("\n", partData.PartInfo.Messages)) ?? ""
                : "";
        }

        /// <summary>
        /// Returns messages untouched unless isToolTipHelp is set; a null messages throws even when
        /// it is not.
        /// </summary>
        public string ToolTipHelpAdditionalMessages(string messages, IList<ManipulatorPart> additionalParts, bool isToolTipHelp)
        {
            if (messages == null)
            {
                throw new ArgumentException(@"messages");
            }
            if (!isToolTipHelp)
            {
                return messages;
            }

            messages += string.Format(Resources.ToolTipHelp, "\n");

            // The shortcut text appears only for a non-null, empty list; null or non-empty lists
            // get the hide-positions text.
            messages += (additionalParts != null && additionalParts.Count == 0)
                ? string.Format(Resources.ToolTipShortCuts, "\n")
                : Resources.ToolTipHidePositions;

            return messages;
        }

        #endregion

        #region Private Methods

        private string GetSegmentInformation(IList<IPosition> positions)
        {
            var debuginfo = new System.Text.StringBuilder();
            if (positions.Count > 0)
            {
                var pathPosition = positions[0] as Overlay3D.Path.PathViewPosition;
                if (pathPosition != null && pathPosition.RcsPosition != null)
                {
                    // The running time comes from the first position only, divided by 1000 and
                    // rounded to three decimals.
                    debuginfo.Append(string.Format(Resources.ToolTipRunnningTime, Math.Round(pathPosition.RcsPosition.InterpolationSegment.ElapsedTime / 1000, 3)) + "\n");
                }
            }

            // Starts at false, so a marker line is appended at every switch of IsBlending, both
            // entering and leaving blending, and none at all if no position blends.
            var lastBlendingState = false;
            ForEachHelper.ForEach(positions, x =>
            {
                var position = x as Overlay3D.Path.PathViewPosition;
                if (position != null && position.RcsPosition != null && lastBlendingState != position.RcsPosition.InterpolationSegment.IsBlending)
                {
                    lastBlendingState = position.RcsPosition.InterpolationSegment.IsBlending;

                    debuginfo.Append(Resources.ToolTipBlendingPart + "\n");
                }
            });
            // The segment count line comes first, followed by the time and blending lines.
            return string.Format("{0}{1}", string.Format(Resources.ToolTipSegementInfo, positions.Count) + "\n", debuginfo);
        }

        private string StripName(string name)
        {
            //no strip possible
            if (string.IsNullOrEmpty(name)) return name;

            //strip until last .
            var lastDot = name.LastIndexOf(".");
            // "A.B.C" gives "C" and "A." gives an empty string; a name whose only dot is its first
            // character is kept whole.
            return lastDot <= 0 ? name : name.Substring(lastDot + 1);
        }

        #endregion
    }
}
