using System;

using BelneVel.Common.Technology.MovementBasics;
using BelneVel.Common.Technology.RoboTeam.Interfaces;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.TechHandler2.FileWork;

namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.ParametersReader
{
    /// <summary>
    /// The spline movement parameters gatherer.
    /// </summary>
    public class SplineMovementParametersGatherer : IParametersReader
    {
        /// <summary>
        /// The inline form parameters.
        /// </summary>
        private readonly InlineFormParameters inlineFormParameters;

        /// <summary>
        /// The module.
        /// </summary>
        private readonly Module module;

        /// <summary>
        /// The messages.
        /// </summary>
        private readonly Messages messages;

        /// <summary>
        /// The sync setting manager.
        /// </summary>
        private readonly ISyncSettingManager syncSettingManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="SplineMovementParametersGatherer"/> class.
        /// </summary>
        /// <param name="syncSettingManager">
        /// The sync setting manager.
        /// </param>
        /// <param name="inlineFormParameters">
        /// The inline form parameters.
        /// </param>
        /// <param name="module">
        /// The module.
        /// </param>
        /// <param name="messages">
        /// The messages.
        /// </param>
        public SplineMovementParametersGatherer(
            ISyncSettingManager syncSettingManager,
            InlineFormParameters inlineFormParameters,
            Module module,
            Messages messages)
        {
            this.syncSettingManager = syncSettingManager;
            this.inlineFormParameters = inlineFormParameters;
            this.module = module;
            this.messages = messages;
        }

        /// <summary>
        /// The import sync parameters.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool ImportSyncParameters()
        {
            bool result = false;

            // A mark alone makes the result true, even when no robot list is found below.
            if (inlineFormParameters != null && inlineFormParameters.ContainsKey("SyncLabel"))
            {
                var syncMark = this.inlineFormParameters["SyncLabel"];
                this.syncSettingManager.ActualSyncSetting.SyncMark = syncMark;
                this.syncSettingManager.ActualSyncSetting.IsSyncActive = true;
                result = true;
            }

            // The robot list is taken from the spline fold at the cursor, or from its parent when
            // the cursor is inside a child fold.
            var foldAtCursor = this.module.FoldModel.GetFoldByLineNumber(this.module.LineCursorWasOnOpening);

            var text = string.Empty;

            if (foldAtCursor != null)
            {
                if (foldAtCursor.IsSplineFold())
                {
                    text = foldAtCursor.Text;
                }
                else if (foldAtCursor.Parent != null)
                {
                    text = foldAtCursor.Parent.Text;
                }
            }

            // Without fold text the result depends only on the mark found above.
            if (string.IsNullOrEmpty(text))
            {
                return result;
            }

            var parameterListParser = new FoldParamsParser(text);

            if (parameterListParser.ContainsKey("CoopRobots"))
            {
                try
                {
                    this.syncSettingManager.SynchronizeTeam(parameterListParser["CoopRobots"]);
                    this.syncSettingManager.ActualSyncSetting.IsSyncActive = true;
                }
                catch (Exception)
                {
                    this.messages.ShowMessageFromModule("RoboTeam", "TechHandler#SyncSettingNoLongerValid");
                    this.syncSettingManager.ActualSyncSetting.IsSyncActive = false;
                    return false;
                }
            }
            else
            {
                // A fold without a robot list leaves only the local robot listed and turns sync
                // off, even if a mark was read above.
                this.DisableSync();
            }

            return result;
        }

        /// <summary>
        /// The disable sync.
        /// </summary>
        private void DisableSync()
        {
            this.syncSettingManager.DisableSynchronization();
        }
    }
}
