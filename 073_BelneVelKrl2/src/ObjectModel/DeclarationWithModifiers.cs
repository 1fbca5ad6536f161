using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Parsing;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.ObjectModel
{
  /// <summary>
  /// Represents a declaration that has modifiers
  /// </summary>
  internal abstract class DeclarationWithModifiers : Declaration, IKrlDeclarationWithModifiers
  {
    /// <inheritdoc/>
    public bool Const
    {
      get { return ConstantModifier != null; }
    }

    /// <inheritdoc/>
    public bool Global
    {
      // A declaration in a system module is global even when no GLOBAL modifier is present.
      get { return GlobalModifier != null || IsGlobalByDefault(); }
    }

    /// <inheritdoc/>
    IKrlGlobalModifier IKrlCanBeGlobal.GlobalModifier
    {
      get { return GlobalModifier; }
    }

    /// <inheritdoc/>
    IKrlConstantModifier IKrlDeclarationWithModifiers.ConstantModifier
    {
      get { return ConstantModifier; }
    }

    /// <summary>
    /// The references to <paramref name="name"/> that this declaration is visible to: inside a function that function,
    /// otherwise the functions of the own module, or of every module when the declaration is global. Functions that
    /// declare the name themselves hide this declaration.
    /// </summary>
    protected IEnumerable<IKrlIdentifierReference> FindReferences(string name)
    {
      if (name == null || !HasModule)
        return Enumerable.Empty<IKrlIdentifierReference>();

      var function = GetParent<Function>();
      if (function != null)
        return function.GetIdReferences(name, true);

      var modules = Global && Module.HasModel ? Module.Model.GetModules() : new[] { Module };
      return modules.Where(m => m.HasSourceFile())
        .SelectMany(m => m.SourceFile.GetFunctions())
        .Where(f => !f.SymbolTable.ContainsDeclaration(name))
        .SelectMany(f => f.GetIdReferences(name, true));
    }

    internal Const ConstantModifier { get; set; }

    internal Global GlobalModifier { get; set; }

    /// <summary>
    /// Sets the CONST-Keyword on this instance
    /// </summary>
    /// <param name="value">If <see langword="true"/> then the CONST keyword will be created. Otherwise 
    /// the CONST keyword will be set to null</param>
    /// <returns>The value of <see cref="ConstantModifier"/></returns>
    internal Const MakeConstant(bool value)
    {
      if (value)
      {
        // An existing modifier is kept, so its position data is not lost.
        if (ConstantModifier == null)
        {
          ConstantModifier = new Const();
        }
      } 
      else
      {
        ConstantModifier = null;
      }
      return ConstantModifier;
    }

    /// <summary>
    /// Same as MakeConstant, but for the GLOBAL keyword. True keeps or creates the modifier, false
    /// removes it.
    /// </summary>
    internal Global MakeGlobal(bool value)
    {
      if (value)
      {
        if (GlobalModifier == null)
        {
          GlobalModifier = new Global();
        }
      }
      else
      {
        GlobalModifier = null;
      }
      return GlobalModifier;
    }

    private bool IsGlobalByDefault()
    {
      return HasModule && Module.IsSystemModule();
    }
  }
}
