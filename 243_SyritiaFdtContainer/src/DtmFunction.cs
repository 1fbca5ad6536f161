namespace Syritia.Fdt.Container
{
    /// <summary>
    /// A function a DTM offers, with the id the DTM invokes it by.
    /// </summary>
    public class DtmFunction : IDtmStandardFunction
    {
        public DtmFunction(string name, int functionId, ApplicationID applicationId = ApplicationID.DlgFull)
        {
            this.Name = name;
            this.FunctionId = functionId;
            this.ApplicationId = applicationId;
        }

        /// <summary>
        /// The standard application the function serves.
        /// </summary>
        public ApplicationID ApplicationId { get; }

        public string Name { get; }

        /// <summary>
        /// The menu text the DTM gives; the name when it gives none.
        /// </summary>
        public string Label
        {
            get { return this.label ?? this.Name; }
            set { this.label = value; }
        }

        public DtmFunctionStatus DtmFunctionStatus { get; set; }

        private string label;

        /// <summary>
        /// The id the DTM numbered the function with in its functions document.
        /// </summary>
        public int FunctionId { get; }
    }
}
