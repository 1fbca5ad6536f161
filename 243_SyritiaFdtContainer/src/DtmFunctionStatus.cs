namespace Syritia.Fdt.Container
{
    /// <summary>
    /// The state of a function's menu entry as the DTM gives it.
    /// </summary>
    public class DtmFunctionStatus
    {
        public bool Hidden { get; set; }

        public bool Enabled { get; set; }

        public bool Checked { get; set; }

        public bool Separator { get; set; }
    }
}
