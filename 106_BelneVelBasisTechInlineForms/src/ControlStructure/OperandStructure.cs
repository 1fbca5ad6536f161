namespace BelneVel.BasisTech.InlineForms.ControlStructure
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Defines the control structure operand
    /// </summary>
    public class OperandStructure
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the Condition
        /// </summary>
        public string Condition { get; set; }

        /// <summary>
        /// Index and IndexName are serialised with the operand.
        /// </summary>
        public int Index { get; set; }

        public string IndexName { get; set; }

        /// <summary>
        /// Gets or sets a value whether this is a user list or not
        /// </summary>
        [XmlIgnore]
        public bool IsUserList { get; set; }

        /// <summary>
        /// Like IsUserList, this flag is left out of XML serialisation and so is lost on a round
        /// trip.
        /// </summary>
        [XmlIgnore]
        public bool IsFreeText { get; set; }

        public string Key { get; set; }

        public bool Negated { get; set; }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the Operand
        /// </summary>
        public OperandType Operand { get; set; }

        /// <summary>
        /// SysVar has no XmlIgnore, so it is written out and read back along with the operand.
        /// </summary>
        public string SysVar { get; set; }
        #endregion
    }
}
