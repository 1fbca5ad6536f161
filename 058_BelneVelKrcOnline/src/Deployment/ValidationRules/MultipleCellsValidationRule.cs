namespace BelneVel.KrcOnline.Deployment.ValidationRules
{
    using System.Collections.Generic;
    using System.Linq;
    using Atoms.Device;
    using Contracts.DeviceInfoService;
    using Properties;

    /// <summary>
    ///     The multiple cells validation rule: the controllers of one local cell are matched to
    ///     online controllers that belong to different cells.
    /// </summary>
    public class MultipleCellsValidationRule : IValidationRule
    {
        /// <summary>
        ///     Validates the matched controllers.
        /// </summary>
        /// <returns>One conflict when the online controllers are in more than one cell.</returns>
        public IList<DeploymentConflict> Validate(List<KeyValuePair<IDeviceController, FullDeviceInfo>> matchedController)
        {
            var cells = matchedController
                .Where(pair => pair.Value != null)
                .Select(pair => pair.Value.CellId ?? pair.Value.CellName)
                .Distinct()
                .ToList();

            if (cells.Count > 1)
            {
                return new List<DeploymentConflict>
                {
                    new DeploymentConflict(Resources.MultipleCellsTitle, Resources.MultipleCellsDescription, ConflictType.ControllersInDifferentCells)
                };
            }

            return new List<DeploymentConflict>();
        }
    }
}
