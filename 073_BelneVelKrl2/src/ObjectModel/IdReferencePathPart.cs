/*
 * Models one ".Name[indices]" segment in the member path of an identifier reference, such as the
 * member access on a struc variable. The index list is created on first write or first read
 * through Indices, while GetIndices can read it without creating it. ToKrl writes the dot, the
 * name and any bracketed, comma-separated indices. GetDataType and GetStructDeclaration both walk
 * the owning IdReference's Path from its first segment, looking up each segment in the struc
 * declaration of the segment before it, until they reach this segment. The resolved type is cached
 * in dataType once it is no longer unknown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
   
   internal class IdReferencePathPart : KrlElement, IKrlMemberPath, IHaveIndices
   {
      /// <summary>
      /// Shared empty result for GetIndices, so reading indices through IHaveIndices or Clone never
      /// creates the backing list.
      /// </summary>
      private static readonly IReadOnlyList<IKrlAddition> EmptyIndices = Array.Empty<IKrlAddition>();
      /// <summary>
      /// Null until something goes through the Indices property, AddIndex or AddIndices; a null
      /// entry inside the list marks an omitted index slot.
      /// </summary>
      private List<IKrlAddition> indices;
      /// <summary>
      /// Starts as Unknown; GetDataType resolves again on every call while the value is still
      /// unknown and keeps the first known result.
      /// </summary>
      private IKrlDataType dataType = DataType.Unknown;

      /// <summary>
      /// Creates the backing list with capacity 1 on first access, so even reads such as HasIndices
      /// and ToKrl allocate it.
      /// </summary>
      internal List<IKrlAddition> Indices
      {
         get { return indices ?? (indices = new List<IKrlAddition>(1)); }
      }

      /// <summary>
      /// The given reference is the owner whose Path ResolveDataType and GetStructDeclaration walk
      /// to locate this segment.
      /// </summary>
      public IdReferencePathPart(IdReference idReference)
      {
         IdReference = idReference;
      }

      public IdReferencePathPart(IdReference idReference, string name)
         : this(idReference)
      {
         Name = name;
      }

      /// <summary>
      /// Used by Clone, which fills in position, name and indices but leaves IdReference unset.
      /// </summary>
      private IdReferencePathPart()
      {
      }

      IKrlIdentifierReference IKrlMemberPath.IdReference
      {
         get { return IdReference; }
      }
      
      public string Name
      {
         get;
         set;
      }

      /// <summary>
      /// Each index is cloned, cast to Addition and re-parented to the clone; null slots are added
      /// as null so index positions stay aligned.
      /// </summary>
      public override object Clone()
      {
         var clone = new IdReferencePathPart
                        {Line = Line, Column = Column, ParsedToLine = ParsedToLine, EndColumn = EndColumn, Name = Name};

         foreach (var addition in GetIndices())
         {
            var clonedAddition = (Addition) addition?.Clone();

            if (clonedAddition != null)
            {
               clonedAddition.Parent = clone;
            }
            clone.AddIndex(clonedAddition);
         }
         return clone;
      }

      /// <summary>
      /// Example: Name "Pos" with indices [constant 2, null] gives ".Pos[2,]"; with no indices it
      /// gives ".Pos" and no brackets.
      /// </summary>
      public override string ToKrl(IFormatterContext context)
      {
         var builder = new StringBuilder(".");
         builder.Append(Name);
         if (Indices.Count > 0)
         {
            var first = true;
            builder.Append("[");
            foreach (var index in Indices)
            {
               if (!first)
               {
                  builder.Append(",");
               }

               if (index != null)
               {
                  // A null index, or a constant integer index not greater than zero, leaves its
                  // slot empty but still keeps its comma separator.
                  if (!index.IsConstantInteger() || index.GetConstantInteger() > 0)
                  {
                     builder.Append(index.ToKrl(context));
                  }
               }

               first = false;
            }
            builder.Append("]");
         }
         return builder.ToString();
      }
      
      public IdReference IdReference { get; internal set; }
      
      IReadOnlyList<IKrlAddition> IHaveIndices.Indices
      {
         get { return GetIndices();  }
      }

      private IReadOnlyList<IKrlAddition> GetIndices()
      {
         IReadOnlyList<IKrlAddition> nullableIndices = indices;
         return nullableIndices ?? EmptyIndices;
      }

      /// <summary>
      /// A zero value stands for an omitted index and is stored as null; for example AddIndices(3,
      /// 0) stores [constant 3, null].
      /// </summary>
      public void AddIndices(params uint[] indicesToAdd)
      {
         for (int i = 0; i < indicesToAdd.GetLength(0); i++)
         {
            if (indicesToAdd[i] == 0)
            {
               Indices.Add(null);
            }
            else
            {
               var addition = new Addition();
               addition.SetConstant(indicesToAdd[i]);
               Indices.Add(addition);
            }
         }
      }

      /// <summary>
      /// Null is accepted and recorded as an omitted slot; the argument is returned unchanged.
      /// </summary>
      internal IKrlAddition AddIndex([CanBeNull] IKrlAddition addition)
      {
         Indices.Add(addition);
         return addition;
      }

      /// <summary>
      /// Resolution is lazy because it needs the owning reference's full path and the visible struc
      /// declarations.
      /// </summary>
      public IKrlDataType GetDataType()
      {
         if (dataType.IsUnknown())
         {
            dataType = ResolveDataType();
         }
         return dataType;
      }

      /// <summary>
      /// Starts from the struc declaration named by the root variable's type, then for each path
      /// segment finds the member whose identifier matches case-insensitively and takes its type,
      /// returning as soon as the segment is this one. A segment with no matching member gives
      /// InvalidStrucMember; a missing root struc, a missing path or an invisible next declaration
      /// gives Unknown.
      /// </summary>
      private IKrlDataType ResolveDataType()
      {
         var structName = IdReference.GetDataType().GetName();
         var structDeclaration = this.IdReference.GetVisibleStrucDeclaration(structName);
         if (structDeclaration == null)
         {
            return DataType.Unknown;
         }
        
         IKrlDataType type = null;
         if (!IdReference.HasPath())
         {
            return DataType.Unknown;
         }

         foreach (var pathPart in IdReference.Path)
         {
            // Reset per segment so that a segment with no matching member is detected after the
            // inner loop.
            type = null;
            foreach (var strucMember in structDeclaration.Members)
            {
               if (strucMember.Identifiers.FirstOrDefault(x => x.Name.Equals(pathPart.Name, StringComparison.InvariantCultureIgnoreCase)) != null)
               {
                  var strucType = strucMember.Type as CustomDataType;
                  if (strucType != null)
                  {
                     // A custom type name missing from the model's type cache breaks out with type
                     // still null, which ends resolution as an invalid member.
                     if (!strucMember.Module.Model.TypeCache.Contains(strucType.Name))
                     {
                        break;
                     }

                     var t = strucMember.Module.Model.TypeCache.GetType(strucType.Name);
                     // Writes the cached type into the member's own CustomDataType, so the
                     // declaration itself is updated, not just this result.
                     strucMember.Type.As<CustomDataType>().Type = t.Type;
                     type = strucMember.Type;
                  }
                  else
                  {
                     var arrayType = strucMember.Type as IKrlArrayType;
                     if (arrayType != null)
                     {
                        // An array member yields its element type only when the matched segment's
                        // last index is non-null; an omitted last index yields the whole array type.
                        if (pathPart.Indices.LastOrDefault() != null)
                        {
                           type = arrayType.ElementType;
                        }
                        else
                        {
                           type = arrayType;
                        }
                     }
                     else
                     {
                        // simple
                        type = strucMember.Type;
                     }
                  }
                  // Stops at the first member with a matching identifier, so a name declared more
                  // than once resolves to the earliest member.
                  break;
               }
            }

            if (type == null)
            {
               return CustomDataType.InvalidStrucMember;
            }

            // Reference comparison: the walk ends at this exact segment object, so segments after
            // it do not affect its type.
            if (pathPart == this)
            {
               return type;
            }

            var strucTypeName = type.GetName();
            // The next struc declaration is looked up as seen from the path segment rather than
            // from the previous declaration.
            structDeclaration = pathPart.GetVisibleStrucDeclaration(strucTypeName);
            if (structDeclaration == null)
            {
               return DataType.Unknown;
            }
         }

         // Reached only when this segment is not found in IdReference.Path.
         return DataType.Unknown;
      }

      /// <summary>
      /// Goes through Indices, so it allocates the list; null slots count, so after AddIndices(0)
      /// this returns true.
      /// </summary>
      public bool HasIndices()
      {
         return Indices.Any();
      }

      /// <summary>
      /// Returns the struc declaration that declares this segment's member, not the declaration of
      /// its own type. Example: for ".A.B" on a variable of struc type S1 where member A has struc
      /// type S2, the first segment yields S1 and B yields S2.
      /// </summary>
      public IKrlStrucDeclaration GetStructDeclaration()
      {
         var structName = IdReference.GetDataType().GetName();
         var structDeclaration = this.IdReference.GetVisibleStrucDeclaration(structName);
         if (structDeclaration == null)
         {
            return null;
         }
         if (!IdReference.HasPath())
         {
            return null;
         }

         foreach (var pathPart in IdReference.Path)
         {
            if (pathPart == this)
            {
               return structDeclaration;
            }

            structDeclaration = GetStructDeclarationForPath(structDeclaration, pathPart);
            if (structDeclaration == null)
            {
               return null;
            }
         }

         return null;
      }

      /// <summary>
      /// Descends one level; a name that TryGetMember does not find, or a member whose type is not
      /// a struc, yields null and stops the walk.
      /// </summary>
      private IKrlStrucDeclaration GetStructDeclarationForPath(IKrlStrucDeclaration parentStruc, IKrlMemberPath pathPart)
      {
         IKrlStrucMember item;
         if (parentStruc.TryGetMember(pathPart.Name, out item))
         {
            if (item.Type.IsStruc())
            {
               return parentStruc.GetVisibleStrucDeclaration(item.Type.GetName());
            }
         }

         return null;
      }
   }
}
