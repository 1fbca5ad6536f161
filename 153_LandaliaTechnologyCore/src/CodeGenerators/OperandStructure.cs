/*
 * Plain data holders for a condition made of terms, where each term owns a list of operands and
 * both levels carry a key, a negation flag and an operand type. They are shaped for XML
 * serialization. TermStructure starts with an empty operand list, so callers can add operands
 * directly.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Landalia.TechnologyCore.InlineForms;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.CodeGenerators
{
 public class OperandStructure
  {
    public string Condition { get; set; }

    public int Index { get; set; }

    public string IndexName { get; set; }

    /// <summary>
    /// Excluded from XML serialization, so this flag is never written and reads back as false.
    /// </summary>
    [XmlIgnore]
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
}
