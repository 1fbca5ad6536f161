namespace Syritia.Fdt.Container
{
    /// <summary>
    /// The comparison text a DTM gave.
    /// </summary>
    public class DtmOnlineCompare : IDtmOnlineCompare
    {
        private readonly string result;

        public DtmOnlineCompare(string result)
        {
            this.result = result;
        }

        public override string ToString()
        {
            return this.result + "\n";
        }
    }
}
