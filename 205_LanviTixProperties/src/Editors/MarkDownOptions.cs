namespace LanviTix.Properties.Editors
{
    /// <summary>
    /// Options of the mark down editor, set through <see cref="PropertyDescriptorMetadata.UseMarkDown{T}(T, System.Action{MarkDownOptions}[])"/>.
    /// </summary>
    public class MarkDownOptions
    {
        public bool ShowDisplayName { get; set; } = true;

        public bool ShowBorder { get; set; }

        public double MaxHeight { get; set; } = double.PositiveInfinity;
    }
}
