/*
 * Base for declarations that carry a data type. Reading Type resolves a custom type still marked
 * Unknown against the model's type cache. GetElement uses the type's column span to decide whether
 * a position falls on the type or on the declaration.
 */
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using System.Linq;

namespace BelneVel.Krl2.ObjectModel
{
  /// <summary>
  /// Represents a <see cref="IKrlVariableDeclaration"/> within a <see cref="IKrlFormalParameter"/>
  /// </summary>
  internal abstract class DeclarationWithDataType : DeclarationWithModifiers, IKrlDeclarationWithDataType, IDataTypedItemInternal
  {
    private IKrlDataType type;

    protected DeclarationWithDataType()
    {
    }

    protected DeclarationWithDataType(IKrlDataType type)
    {
      SetType(type);
    }

    /// <inheritdoc />
    public virtual IKrlDataType Type
    {
      get
      {
        if (type is CustomDataType c)
        {
          // The lookup needs a name, a module with a model, and a cached entry. Otherwise the type
          // is returned unchanged. Resolution writes into the stored CustomDataType, so later
          // reads skip the cache.
          if (c.Type == KnownCustomTypes.Unknown && c.Name != null && HasModule && Module.HasModel 
            && Module.Model.TypeCache.Contains(c.Name))
          {
            c.Type = Module.Model.TypeCache.GetType(c.Name).Type;
            return c;
          }
        }

        return type;
      }
      internal set
      {
        type = value;
      }
    }

    /// <summary>
    /// Sets the type.
    /// </summary>
    /// <param name="dataType">The data type.</param>
    public void SetType(IKrlDataType dataType)
    {
      Type = dataType;
    }

    /// <inheritdoc />
    public override KrlElement GetElement(int line, int column)
    {
      if (column < Type.Column)
      {
        return null;
      }

      // For example, a type at column 5 whose KRL is "INT" covers columns 5 to 8, while column 9
      // onward returns this declaration.
      if (column >= Type.Column && column <= Type.Column + Type.ToKrl().Length)
      {
        return Type.As<KrlElement>();
      }
      else
      {
        return this;
      }
    }
  }
}
