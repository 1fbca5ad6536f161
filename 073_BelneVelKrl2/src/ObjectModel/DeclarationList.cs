/*
 * Holds a DEFDAT data section as an ordered list of declarations with its own symbol table. The
 * list can be reached three ways: as an IList, as a statement container, and through
 * case-insensitive name lookups. Add and Insert through the IList set each statement's Container
 * to this list, but the IStatementContainer members, the indexer setter and AddDeclaration do not.
 * ToKrl writes the header, then one indented line per declaration, then EndDat. Clone copies the
 * header parts, the items and EndDat into a list that has no module.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.Parsing;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using StatementList = BelneVel.Krl2.Interfaces.StatementList;

namespace BelneVel.Krl2.ObjectModel
{
  internal sealed class DeclarationList : FilePart, IDeclarationList, IList<IKrlDeclaration>, IScope, ICommentedItem, IStatementContainer, IStatementHolder
  {
    /// <summary>
    /// Holds the declarations in source order, which is also the order ToKrl writes them in.
    /// </summary>
    private readonly List<IKrlDeclaration> items;
    /// <summary>
    /// Stays null until Public is first read, then caches the result; nothing resets it afterwards.
    /// </summary>
    private bool? isPublic;

    public DeclarationList(Module module)
    {
      Module = module;
      // The symbol table is built with this list as its scope.
      SymbolTable = new SymbolTable(this);
      items = new List<IKrlDeclaration>();
    }

    /// <inheritdoc/>
    public string Comment { get; set; }

    /// <inheritdoc/>
    public IKrlComment CommentElement { get; set; }

    /// <inheritdoc />
    public override object Clone()
    {
      // A null module is passed here, so the clone's Public depends only on its PUBLIC keyword.
      var result = new DeclarationList(null) { Line = Line, Column = Column, ParsedToLine = ParsedToLine, EndColumn = EndColumn };
      result.Id = CloneProperty(result, x => x.Id);
      result.PublicModifier = CloneProperty(result, x => x.PublicModifier);
      result.Comment = Comment;
      result.CommentElement = CloneProperty(result, x => x.CommentElement);
      foreach (var item in this)
      {
        // Each item must be a concrete Declaration, or the cast throws InvalidCastException. Add
        // then makes the clone's items point to the new list.
        var clone = (Declaration)item.Clone();
        clone.Parent = result;
        result.Add(clone);
      }

      // EndDat must be set and be a KeywordWithComment, or this line throws.
      var ep = (KeywordWithComment)EndDat.Clone();
      ep.Parent = result;
      result.EndDat = ep;

      return result;
    }

    public override void AcceptVisitor([NotNull] IFilePartVisitor visitor)
    {
      if (visitor == null)
      {
        throw new ArgumentNullException("visitor");
      }

      // The file-part visitor sees the whole list as one node, while the statement-visitor
      // overload walks the declarations themselves.
      visitor.VisitDeclarationList(this);
    }

    /// <inheritdoc />
    public void AcceptVisitor([NotNull] IStatementVisitor visitor)
    {
      if (visitor == null)
      {
        throw new ArgumentNullException("visitor");
      }

      // Each declaration dispatches itself in list order, and the list itself is never passed to
      // the statement visitor.
      foreach (var declaration in items)
      {
        declaration.AcceptVisitor(visitor);
      }
    }

    /// <inheritdoc />
    public int Count
    {
      get { return items.Count; }
    }

    /// <inheritdoc />
    public bool IsReadOnly { get; private set; }

    /// <inheritdoc />
    public void Add(IKrlDeclaration declaration)
    {
      items.Add(declaration);
      // Only declarations that are also statements get linked back to this list as their
      // Container.
      var stateful = declaration as IKrlStatement;
      if (stateful != null)
      {
        stateful.Container = this;
      }
    }

    /// <inheritdoc />
    public void Clear()
    {
      items.Clear();
    }

    /// <inheritdoc />
    public bool Contains(IKrlDeclaration item)
    {
      return items.Contains(item);
    }

    /// <inheritdoc />
    public void CopyTo(IKrlDeclaration[] array, int arrayIndex)
    {
      items.CopyTo(array, arrayIndex);
    }

    /// <inheritdoc />
    public bool Remove(IKrlDeclaration item)
    {
      return items.Remove(item);
    }

    /// <inheritdoc />
    public IKrlKeyword EndDat { get; internal set; }

    /// <inheritdoc />
    public bool Public
    {
      get
      {
        if(!isPublic.HasValue)
        {
          // Computed on the first read only, so later changes to PublicModifier or to the module
          // are not seen.
          isPublic = ComputeIsPublic();
        }

        return isPublic.Value;
      }
    }

    private bool ComputeIsPublic()
    {
      // For example, a list with a PUBLIC keyword is public. A list without one is public only
      // inside a system module, and a list with no module is false.
      if (PublicModifier != null)
      {
        return true;
      }

      if(HasModule && Module.IsSystemModule())
      {
        return true;
      }

      return false;
    }

    /// <inheritdoc />
    public IKrlIdentifier Identifier
    {
      get { return Id; }
    }

    /// <inheritdoc />
    IIdentifierDeclaration IDeclarationList.GetDeclaration(string name)
    {
      // Delegates to the generic string lookup with T set to IIdentifierDeclaration.
      return GetDeclaration<IIdentifierDeclaration>(name);
    }

    /// <inheritdoc />
    public T GetDeclaration<T>(IKrlIdentifierReference identifierReference) where T : IKrlDeclaration
    {
      // Returns the first match in list order, or null when no declaration of type T matches.
      foreach (var declaration in items.OfType<T>())
      {
        if(DoesMatch<T>(declaration, identifierReference))
        {
          return declaration;
        }
      }

      return default(T);
    }

    /// <inheritdoc />
    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    /// <inheritdoc />
    public IEnumerator<IKrlDeclaration> GetEnumerator()
    {
      return items.GetEnumerator();
    }

    /// <inheritdoc />
    public override string ToKrl(IFormatterContext context)
    {
      var result = new StringBuilder();
      result.Append("DEFDAT ");
      // Invariant uppercasing gives "DEFDAT MAIN PUBLIC" for a list named "main" that has a PUBLIC
      // keyword. Lists that are public only through a system module get no keyword written.
      result.Append(Id.Name.ToUpper(CultureInfo.InvariantCulture));
      if (PublicModifier != null)
      {
        result.Append(" PUBLIC");
      }

      AppendCommentIfExisting(result);
      // Ends the header line before the first declaration.
      result.AppendLine();
      foreach (var declaration in items)
      {
        // Each declaration gets its own indented line, so an empty-line declaration writes only
        // the indentation.
        result.Append(context.GetIndentation());
        result.Append(declaration.ToKrl(context));
        result.Append(Environment.NewLine);
      }

      // EndDat is written without indentation and without a trailing newline.
      result.Append(EndDat.ToKrl(context));
      return result.ToString();
    }

    /// <inheritdoc />
    public int IndexOf(IKrlDeclaration item)
    {
      return items.IndexOf(item);
    }

    /// <inheritdoc />
    public void Insert(int index, IKrlDeclaration item)
    {
      items.Insert(index, item);
      // Like Add, this links statement items back to this list.
      var stateful = item as IKrlStatement;
      if (stateful != null)
      {
        stateful.Container = this;
      }
    }

    /// <inheritdoc />
    public void RemoveAt(int index)
    {
      items.RemoveAt(index);
    }

    /// <inheritdoc />
    public IKrlDeclaration this[int index]
    {
      get { return items[index]; }
      // The setter replaces the item without setting its Container, unlike Add and Insert.
      set { items[index] = value; }
    }

    /// <inheritdoc />
    public ISymbolTable SymbolTable { get; }

    /// <inheritdoc />
    public IEnumerable<T> GetDeclarations<T>() where T : IKrlDeclaration
    {
      // Filters by runtime type and keeps list order.
      return items.OfType<T>();
    }

    /// <inheritdoc />
    public IEnumerable<T> GetDeclarations<T>(string name) where T : IKrlDeclaration
    {
      // Yields lazily and compares names case-insensitively with the invariant culture. The
      // declared identifier is tried first, then an array initialization's name, then any extra
      // ids.
      foreach (var declaration in items.OfType<T>())
      {
        if(declaration is IIdentifierDeclaration identifierDeclaration)
        {
          if (string.Equals(name, identifierDeclaration.Identifier.Name, StringComparison.InvariantCultureIgnoreCase))
          {
            yield return declaration;
            continue;
          }
        }

        if (declaration is IKrlArrayInitialization arrayInit)
        {
          if (string.Equals(name, arrayInit.ArrayName, StringComparison.InvariantCultureIgnoreCase))
          {
            yield return declaration;
            continue;
          }

        }

        if (declaration is IIdentifiable identifiable)
        {
          foreach (var id in identifiable.GetIds())
          {
            if(string.Equals(id.Name, name, StringComparison.InvariantCultureIgnoreCase))
            {
              yield return declaration;
              continue;
            }
          }
        }
      }
    }

    /// <inheritdoc />
    StatementList IStatementContainer.Statements => throw new NotSupportedException();

    /// <inheritdoc />
    IKrlStatement IStatementContainer.this[int index] => items[index];

    /// <inheritdoc />
    void IStatementContainer.Insert(int index, IKrlStatement statement)
    {
      // Non-declaration statements are ignored here, and unlike the public Insert, no Container is
      // set.
      var newDeclaration = statement as IKrlDeclaration;
      if (newDeclaration == null)
      {
        return;
      }
      items.Insert(index, newDeclaration);
    }

    /// <inheritdoc />
    void IStatementContainer.Remove(IKrlStatement statement)
    {
      // Non-declaration statements are ignored, and the caller gets no sign that nothing was
      // removed.
      var declaration = statement as IKrlDeclaration;
      if(declaration == null)
      {
        return;
      }

      items.Remove(declaration);
    }

    /// <inheritdoc />
    public int IndexOf(IKrlStatement statement)
    {
      // Returns -1 for non-declarations, the same value List.IndexOf gives for a missing item.
      var declaration = statement as IKrlDeclaration;
      if(declaration == null)
      {
        return -1;
      }

      return items.IndexOf(declaration);
    }

    /// <inheritdoc />
    IKrlStatement IStatementContainer.Add(IKrlStatement statement)
    {
      // Unlike Insert and Remove here, a non-declaration throws ArgumentException. The same
      // instance is returned.
      var declaration = statement as IKrlDeclaration;
      if(declaration == null)
      {
        throw new ArgumentException("Statement must be a declaration");
      }

      items.Add(declaration);
      return declaration;
    }

    /// <inheritdoc />
    IEnumerable<IKrlStatement> IStatementHolder.GetStatements()
    {
      // Items that are not statements are left out.
      return items.OfType<IKrlStatement>();
    }

    /// <inheritdoc />
    public Id Id { get; internal set; }

    /// <inheritdoc />
    public IKrlPublicModifier PublicModifier { get; internal set; }

    /// <inheritdoc />
    public T GetDeclaration<T>(string name) where T : IIdentifierDeclaration
    {
      // Returns the first declaration in list order whose own identifier, or any id it also
      // exposes, equals the name ignoring case. Otherwise it returns null.
      foreach (var declaration in items.OfType<T>())
      {
        if(string.Equals(name, declaration.Identifier.Name, StringComparison.InvariantCultureIgnoreCase))
        {
          return declaration;
        }

        if(declaration is IIdentifiable identifiable)
        {
          foreach (var id in identifiable.GetIds())
          {
            if (string.Equals(id.Name, name, StringComparison.InvariantCultureIgnoreCase))
            {
              return declaration;
            }
          }
        }
      }

      return default(T);
    }

    /// <inheritdoc />
    public IEnumerable<IKrlIdentifierReference> GetIdReferences(string name)
    {
      // A null name throws. Any other name is matched case-insensitively against the references
      // collected from array initializations.
      if (name == null)
      {
        throw new ArgumentNullException("name", "The name can not be null");
      }

      return GetIdReferences().Where(idRef => name.Equals(idRef.Identifier.Name, StringComparison.InvariantCultureIgnoreCase));
    }

    /// <summary>
    /// Rejects a declaration already present by reference or clashing by name. Unlike Add, it does
    /// not set Container.
    /// </summary>
    internal void AddDeclaration(Declaration declaration)
    {
      if (items.Contains(declaration))
      {
        throw new ArgumentException("Declaration already present in DeclarationList", "declaration");
      }

      var idDecl = declaration as IIdentifiable;
      if (idDecl != null)
      {
        // Names are compared with ==, which is ordinal and case-sensitive, unlike the lookups
        // above.
        var foundElement = items.OfType<IIdentifiable>().Any(
          id => id.Id.Name == idDecl.Id.Name);

        if (foundElement)
        {
          throw new ArgumentException("Declaration already present in DeclarationList", "declaration");
        }
      }

      var varDecl = declaration as VariableDeclaration;
      // A variable declaration can carry several ids, and a clash on any one of them rejects it.
      if (varDecl != null && items.OfType<IIdentifiable>().Any(
        id => varDecl.GetIds().Any(
          declarationId => id.Id.Name == declarationId.Name)))
      {
        throw new ArgumentException("Declaration already present in DeclarationList", "declaration");
      }

      items.Add(declaration);
    }

    [SuppressMessage("ReSharper", "PatternAlwaysOfType")]
    private bool DoesMatch<T>(T declaration, IKrlIdentifierReference identifierReference) where T : IKrlDeclaration
    {
      // Special case for IKrlVariableDeclaration. Take all variable definition, as one variable
      var variableDeclaration = declaration as IVariableDeclaration;
      // A reference without indices matches a variable declaration by any of its names, ignoring
      // case, so "B" matches a declaration of A and B. A reference with indices falls through to
      // the array check.
      if (variableDeclaration != null)
      {
        if (identifierReference.Indices.All(x => x == null))
        {
          return variableDeclaration.GetIds().Any(id => string.Equals(id.Name, identifierReference.Name, StringComparison.OrdinalIgnoreCase));
        }
      }


      int? GetIndex(IKrlIdentifierReference identifier, int indexAt)
      {
        // Returns the constant integer of the index at that position, or null when no index
        // expression is there.
        return identifier.Indices.ElementAt(indexAt)?.GetConstantInteger();
      }

      // Special case for implicit array declaration. Match index as well
      var arrayInitialization = declaration as IKrlArrayInitialization;
      if (arrayInitialization != null)
      {
        // The name must match first, ignoring case. Then only as many positions as the reference
        // has are compared, so A[2] matches an initialization of A[2] but not A[3].
        if (!string.Equals(arrayInitialization.ArrayName, identifierReference.Name, StringComparison.OrdinalIgnoreCase))
        {
          return false;
        }

        for (int i = 0; i < identifierReference.Indices.Count; i++)
        {
          var idxRef = arrayInitialization.Indices.ElementAt(i);
          if (idxRef != GetIndex(identifierReference, i))
          {
            return false;
          }
        }

        return true;
      }

      // else
      return false;
    }

    /// <summary>
    /// Filters the items by concrete declaration class rather than by interface.
    /// </summary>
    private IEnumerable<T> GetDeclarationsInternal<T>() where T : Declaration
    {
      return items.OfType<T>();
    }

    private IEnumerable<IKrlIdentifierReference> GetIdReferences()
    {
      // Yields the reference of each ArrayInitialization in list order, and only those.
      foreach (var arrayInitialization in GetDeclarationsInternal<ArrayInitialization>())
      {
        yield return arrayInitialization.IdReference;
      }
    }
  }
}
