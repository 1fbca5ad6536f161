/*
 * Carries what providers and templates need about the insertion target: controller data used to
 * filter templates, and the path and validator used to check the new files.
 */
using System;

namespace BelneVel.Templates
{
    public class InsertionContext
    {
        #region Static Fields

        private static InsertionContext emptyContext;

        #endregion

        #region Public Properties

        /// <summary>
        /// Created on first access and then shared, so properties set on Empty are seen by every
        /// later user of it.
        /// </summary>
        public static InsertionContext Empty => emptyContext ?? (emptyContext = new InsertionContext());

        public string BaseAddress { get; set; }

        public string ControllerId { get; set; }

        /// <summary>
        /// CustomTemplateProvider accepts every type pattern when this is null, and every version
        /// range when ControllerVersion is null or has major version 0.
        /// </summary>
        public string ControllerType { get; set; }

        public Version ControllerVersion { get; set; }

        public string InsertionPath { get; set; }

        public ITemplateCreationValidation TemplateCreationValidation { get; set; }

        #endregion
    }
}
