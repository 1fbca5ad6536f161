/*
 * Plain data classes describing a wait condition as a list of terms, each term holding a list of
 * operands with an operand type and a negation flag. The constructors start the lists empty, so a
 * new instance has no null list until a setter assigns one.
 */
using System.Collections.Generic;

namespace BelneVel.BasisTech.InlineForms.Logics
{
    public class OperandStructure
    {
        public string Condition { get; set; }
        public int Index { get; set; }
        public string IndexName { get; set; }
        /// <summary>
        /// XmlIgnore keeps this flag out of XML serialisation, so it is not stored and is false
        /// after deserialising.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool IsUserList { get; set; }
        public string Key { get; set; }
        public bool Negated { get; set; }
        public OperandType Operand { get; set; }
        public string SysVar { get; set; }
    }

    public class TermStructure
    {
        public TermStructure()
        {
            Operands = new List<OperandStructure>();
        }

        public string Key { get; set; }
        public bool Negated { get; set; }
        public List<OperandStructure> Operands { get; set; }
        public OperandType OperandType { get; set; }
    }

    public class WaitForParameters
    {
        public WaitForParameters()
        {
            Terms = new List<TermStructure>();
        }

        public List<TermStructure> Terms { get; set; }
    }
}
