namespace Syritia.Fdt.Container
{
    /// <summary>
    /// A function a DTM offers, with the id the DTM invokes it by.
    /// </summary>
    public class DtmFunction : IDtmFunction
    {
        public DtmFunction(string name, int functionId)
        {
            this.Name = name;
            this.FunctionId = functionId;
        }

        public string Name { get; }

        /// <summary>
        /// The id the DTM numbered the function with in its functions document.
        /// </summary>
        public int FunctionId { get; }
    }
}
