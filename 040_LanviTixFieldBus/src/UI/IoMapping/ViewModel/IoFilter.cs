namespace LanviTix.FieldBus.UI.IoMapping.ViewModel
{
    #region Richtlinien

    /// <summary>
    ///     Dieser Filter (input,output) beschreibt welche Signale in der UI dargestellt werden sollten.
    /// </summary>

    #endregion

    public class IoFilter
    {
        #region Konstruktoren, Destruktor

        public IoFilter(bool isInput, bool isOutput)
        {
            Input = isInput;
            Output = isOutput;
        }

        #endregion

        #region Eigenschaften, Indexer

        public bool Input { get; set; }

        public bool Output { get; set; }

        #endregion

        #region Methoden

        /// <summary>
        /// Shows both inputs and outputs; each call returns a new instance, so changing one does
        /// not affect the others.
        /// </summary>
        public static IoFilter FullFilter()
        {
            return new IoFilter(true, true);
        }

        #endregion
    }
}
