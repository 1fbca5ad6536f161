namespace LanviTix.Properties.Editors.MultiTextBox
{
    using System.Collections.Generic;

    /// <summary>
    /// The values of one row of the multi text box editor (one text box per value, e.g. the
    /// property setups of a pattern segment's length and velocity).
    /// </summary>
    public class MultiTextBoxData : IMultiTextBoxData
    {
        /// <inheritdoc />
        public IList<object> Values { get; set; } = new List<object>();
    }
}
