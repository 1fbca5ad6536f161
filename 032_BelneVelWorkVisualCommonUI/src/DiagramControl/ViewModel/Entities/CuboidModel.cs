namespace BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel.Entities
{
    /// <summary>
    /// A rectangular diagram shape with connectors spread around its border.
    /// </summary>
    public class CuboidModel : DataEntityModel
    {
        public CuboidModel(IViewModel parent)
            : base(parent)
        {
        }

        public int NumberOfConnectors { get; set; }
    }
}
