/*
 * Reads every base frame reference and every tool reference of a device controller through the
 * injected tool-base management service, and turns each one into the intermediate Base or Tool
 * model with the injected transformer. Both queries throw for a null controller. Each returns a
 * new list in the order the service yields the references, and an empty service result gives an
 * empty list.
 */
namespace BelneVel.ToolBaseManagement.FileHandling
{
    using System;
    using System.Collections.Generic;

    using Atoms.Device;

    using AtomsServices.Interfaces.ToolBaseManagement;

    using Contracts;

    using IntermediateModel;

    public class ToolBaseFinder : IToolBaseFinder
    {
        #region Constructors

        /// <summary>
        /// Both dependencies are stored without null checks, so a null one only shows up when a
        /// query runs.
        /// </summary>
        public ToolBaseFinder(IToolBaseManagement toolBaseManagement, IObjectTransformer objectTransformer)
        {
            this.toolBaseManagement = toolBaseManagement;
            this.objectTransformer = objectTransformer;
        }

        #endregion

        #region Public Methods and Operators

        public IList<Base> GetAllBases(IDeviceController controller)
        {
            if (controller == null)
            {
                throw new ArgumentNullException(nameof(controller));
            }

            var bases = new List<Base>();
            // Each reference is transformed as it is enumerated, so the list keeps the service's
            // order and count.
            foreach (Atoms.PhysicalObject.IFrameReference baseReference in this.toolBaseManagement.GetAllFrameReferences(controller))
            {
                Base baseData = this.objectTransformer.Transform(baseReference);
                bases.Add(baseData);
            }
            return bases;
        }

        public IList<Tool> GetAllTools(IDeviceController controller)
        {
            if (controller == null)
            {
                throw new ArgumentNullException(nameof(controller));
            }

            var tools = new List<Tool>();
            // Same loop as GetAllBases, but over tool references instead of frame references.
            foreach (Atoms.PhysicalObject.ITcpReference toolReference in this.toolBaseManagement.GetAllTcpReferences(controller))
            {
                Tool toolData = this.objectTransformer.Transform(toolReference);
                tools.Add(toolData);
            }
            return tools;
        }

        #endregion

        #region Constants and Fields

        private readonly BelneVel.ToolBaseManagement.Contracts.IObjectTransformer objectTransformer;

        private readonly IToolBaseManagement toolBaseManagement;

        #endregion
    }
}
