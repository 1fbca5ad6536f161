using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.ObjectModel
{
  /// <summary>
  ///     Contains the object model for a KRL STRUC member declaration: a data type followed by one or more identifiers.
  /// </summary>
  internal class StrucMember : KrlElement, IKrlStrucMember, IDataTypedItem, IDataTypedItemInternal, IMultiElementLine
  {
    /// <summary>
    /// Kept in declaration order; ToKrl and GetElements emit identifiers in this order, and
    /// duplicates are not rejected.
    /// </summary>
    private readonly List<Id> items;

    /// <summary>
    ///     Creates an empty STRUC member declaration.
    /// </summary>
    public StrucMember()
    {
      this.items = new List<Id>();
    }

    public StrucMember(IKrlDataType type)
      : this()
    {
      this.Type = type;
    }

    /// <summary>
    /// Type is assigned twice, once by the chained constructor and again here, with the same value.
    /// </summary>
    public StrucMember(IKrlDataType type, IEnumerable<Id> itemIds)
      : this(type)
    {
      this.Type = type;
      this.items.AddRange(itemIds);
    }

    public void SetType(IKrlDataType dataType)
    {
      this.Type = dataType;
    }

    public IKrlDataType Type { get; private set; }

    /// <summary>
    ///     Gets the names of all identifiers.
    /// </summary>
    public IEnumerable<string> Names
    {
      get { return this.Items.Select(x => x.Name); }
    }

    /// <summary>
    ///     The identifiers of all items of this STRUC instance.
    /// </summary>
    public IEnumerable<IKrlIdentifier> Identifiers
    {
      get { return this.Items; }
    }

    /// <summary>
    /// Position fields are copied, and Type and every identifier are cloned rather than shared. The
    /// cast to DataType throws if Type is another IKrlDataType implementation, and a null Type
    /// throws.
    /// </summary>
    public override object Clone()
    {
      var clone = new StrucMember
                  {
                    Line       = this.Line,
                    Column     = this.Column,
                    EndColumn  = this.EndColumn,
                    ParsedToLine = this.ParsedToLine
                  };

      clone.Type = (DataType) this.Type.Clone();

      foreach (var item in this.Items)
      {
        clone.AddIdentifier((Id) item.Clone());
      }

      return clone;
    }

    /// <summary>
    /// Identifier names compare case-insensitively, so "Foo" and "FOO" count as the same name.
    /// </summary>
    public bool Contains(string idName)
    {
      return this.Items.Any(i => String.Equals(i.Name, idName, StringComparison.OrdinalIgnoreCase));
    }

    public IKrlIdentifier GetIdentifier(string idName)
    {
      return this.Items.FirstOrDefault(i => String.Equals(i.Name, idName, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Writes the type, one space, then the identifiers joined by ", ", for example "INT a, b".
    /// With no identifiers the result keeps a trailing space.
    /// </summary>
    public override string ToKrl(IFormatterContext context)
    {
      var sb = new StringBuilder();

      sb.Append(this.Type.ToKrl(context));
      sb.Append(" ");

      var first = true;
      foreach (var variableDeclaration in this.Items)
      {
        if (first)
        {
          first = false;
        }
        else
        {
          sb.Append(", ");
        }

        sb.Append(variableDeclaration.ToKrl(context));
      }

      return sb.ToString();
    }

    /// <summary>
    /// The type always comes first, followed by the identifiers in declaration order.
    /// </summary>
    public IEnumerable<IKrlNode> GetElements()
    {
      yield return this.Type;

      foreach (var item in this.Items)
      {
        yield return item;
      }
    }
    /// <summary>
    ///     Gets the number of identifiers in this declaration.
    /// </summary>
    public int IdentifierCount
    {
      get { return this.items.Count; }
    }

    /// <summary>
    ///     The identifiers of all items of this STRUC instance.
    /// </summary>
    public IEnumerable<Id> Items
    {
      get { return this.items; }
    }

    public void AddIdentifier(Id id)
    {
      this.items.Add(id);
    }

    /// <summary>
    /// Returns false for null or for an Id not held by reference or equality; only the first match
    /// is removed.
    /// </summary>
    internal Boolean RemoveIdentifier(Id id)
    {
      return id != null && this.items.Remove(id);
    }

    /// <summary>
    /// Uses the same case-insensitive lookup as Contains, so at most one identifier with that name
    /// is removed per call.
    /// </summary>
    internal bool RemoveIdentifier(string identifier)
    {
      if (identifier == null)
      {
        return false;
      }

      var id = this.items.FirstOrDefault(item => String.Equals(item.Name, identifier, StringComparison.OrdinalIgnoreCase));

      return this.RemoveIdentifier(id);
    }
  }
}
