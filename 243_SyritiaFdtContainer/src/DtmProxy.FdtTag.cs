/*
 * The FDT tag is the original name, which a rename through Name does not change.
 */
namespace Syritia.Fdt.Container
{
    public partial class DtmProxy
    {
        /// <inheritdoc />
        public string FdtTag
        {
            get { return this.OriginalName; }
        }
    }
}
