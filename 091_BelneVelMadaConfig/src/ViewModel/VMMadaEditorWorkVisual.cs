/*
 * Editor view model built on VMMadaEditorBase that holds a configuration object, a message logger
 * and a resource accessor handed to it at construction. The three-argument constructor rejects any
 * null argument with ArgumentNullException before storing the three values. The parameterless
 * constructor sets none of them.
 */
using System;
using BelneVel.CoreUtil.Logging;
using BelneVel.Common.ResourceAccess;

namespace BelneVel.MadaConfig.ViewModel
{
    /// <summary>
    /// specialized iVMMadaEditor for WorkVisual
    /// </summary>
    public class VMMadaEditorWorkVisual : VMMadaEditorBase
    {
        /// <summary>
        /// These three fields are assigned together only in the three-argument constructor, so an
        /// instance made through the parameterless constructor keeps all of them null.
        /// </summary>
        private WorkVisualMadaConfiguration configuration;
        private MessageLogger logger;
        private FrameworkResourceAccessor resources;

        public VMMadaEditorWorkVisual(WorkVisualMadaConfiguration madaConfiguration,
                                      MessageLogger workVisualMessageLogger,
                                      FrameworkResourceAccessor workVisualMadaResources)
        {
            if (madaConfiguration == null)
            {
                throw new ArgumentNullException("madaConfiguration");
            }

            if (workVisualMessageLogger == null)
            {
                throw new ArgumentNullException("messageLogger");
            }

            if (workVisualMadaResources == null)
            {
                throw new ArgumentNullException("workVisualMadaResources");
            }

            // assign fields
            this.configuration = madaConfiguration;
            this.logger = workVisualMessageLogger;
            this.resources = workVisualMadaResources;
        }

        /// <summary>
        /// needed for C++/CLI create instance for ui.
        /// </summary>
        public VMMadaEditorWorkVisual()
        {
        }
    }
}
