/*
 * Collects the parts of a variable declaration in a builder and applies them to one working
 * VariableDeclaration only when Build runs. The working declaration starts empty, is cloned from a
 * template, or is parsed from text. Identifiers added through the builder wait in a dictionary and
 * are appended to whatever ids that declaration already holds, so most identifier methods edit
 * both places. StatementBuilder is the static entry point that hands out a new builder on each
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.Krl2.ObjectModel;
#pragma warning disable 693
namespace BelneVel.Krl2.Contracts
{
   internal class VariableDeclarationBuilder : IVariableDeclarationBuilder, IUninitializedVariableDeclarationBuilder
   {
      private readonly BuilderValue<Comment> comment = new BuilderValue<Comment>();
      private readonly BuilderValue<IKrlConstant> constant = new BuilderValue<IKrlConstant>();
      /// <summary>
      /// Pending identifiers not yet in the declaration, mapped to their dimensions; keys compare
      /// ignoring case, so "Pos" and "POS" are one entry.
      /// </summary>
      private readonly Dictionary<string, int[]> identifiers = new Dictionary<string, int[]>(StringComparer.OrdinalIgnoreCase);
      private readonly BuilderValue<bool> isConst = new BuilderValue<bool>();
      private readonly BuilderValue<bool> isGlobal = new BuilderValue<bool>();
      private readonly BuilderValue<bool> useDecl = new BuilderValue<bool>();
      /// <summary>
      /// Null means SetDataType keeps the type the working declaration already has, such as one
      /// taken from a template.
      /// </summary>
      private IKrlDataType dataType;
      [NotNull]
      private VariableDeclaration declaration;

      internal VariableDeclarationBuilder()
      {
         this.declaration = new VariableDeclaration();
      }


      /// <summary>
      /// Starts over with a fresh declaration, then sets the type and asks for the DECL keyword.
      /// </summary>
      IVariableDeclarationBuilder IUninitializedVariableDeclarationBuilder.WithDataType(IKrlDataType type)
      {
         this.declaration = new VariableDeclaration();
         return this.WithDataType(type).WithDeclKeyword(true);
      }

      /// <summary>
      /// Same reset as WithDataType above, but seeded with a pending identifier.
      /// </summary>
      IVariableDeclarationBuilder IUninitializedVariableDeclarationBuilder.WithIdentifier(string identifier, params int[] dimensions)
      {
         this.declaration = new VariableDeclaration();
         return this.AddIdentifier(identifier, dimensions).WithDeclKeyword(true);
      }

      public IVariableDeclarationBuilder ChangeDimensions(string identifier, params int[] dimensions)
      {
         return this.ReplaceIdentifier(identifier, identifier, dimensions);
      }

      /// <summary>
      /// Gives every identifier the same dimensions, both ids already in the declaration and
      /// pending ones; all pending keys share the one array passed in. Example: pending A and B
      /// with dimensions {3} both become A[3] and B[3].
      /// </summary>
      public IVariableDeclarationBuilder ChangeDimensions(params int[] dimensions)
      {
         foreach (IKrlIdentifier item in this.declaration.GetIds() ?? Enumerable.Empty<IKrlIdentifier>())
         {
            item.Indices.Clear();
            foreach (int dimension in dimensions)
            {
               item.Indices.Add(dimension);
            }
         }

         foreach (string key in this.identifiers.Keys.ToArray())
         {
            this.identifiers[key] = dimensions;
         }

         return this;
      }

      /// <inheritdoc />
      public IVariableDeclarationBuilder WithComment([CanBeNull] string text)
      {
         // A null text stores a null comment, so Build clears both the comment element and its
         // text.
         this.comment.Value = text == null ? null : new Comment(text);
         return this;
      }

      /// <inheritdoc />
      public IVariableDeclarationBuilder WithDataType([NotNull] IKrlDataType type)
      {
         this.dataType = type ?? throw new ArgumentNullException(nameof(type));
         return this;
      }

      /// <inheritdoc />
      public IVariableDeclarationBuilder WithDataType(string typeName)
      {
         // The name is wrapped as a CustomDataType of kind KnownCustomTypes.Unknown.
         return this.WithDataType(new CustomDataType(typeName, KnownCustomTypes.Unknown));
      }

      /// <inheritdoc />
      public IVariableDeclarationBuilder AddIdentifier([NotNull] string identifier, params int[] dimensions)
      {
         if (identifier == null)
         {
            throw new ArgumentNullException(nameof(identifier));
         }

         // A repeat name, ignoring case, is ignored, and the first dimensions stay.
         if (!this.identifiers.ContainsKey(identifier))
         {
            this.identifiers.Add(identifier, dimensions);
         }

         return this;
      }

      /// <inheritdoc />
      public IVariableDeclarationBuilder FromTemplate([NotNull] IVariableDeclaration template)
      {
         if (template == null)
         {
            throw new ArgumentNullException(nameof(template));
         }

         // A VariableDeclaration is cloned; any other implementation is written out with ToKrl and
         // parsed back. Settings already made on the builder still apply at Build.
         this.declaration = template is VariableDeclaration variableDeclaration
            ? (VariableDeclaration)variableDeclaration.Clone()
            : Statements.FromString<VariableDeclaration>(template.ToKrl());

         return this;
      }

      /// <inheritdoc />
      public IVariableDeclarationBuilder FromString([NotNull] string variableDeclaration)
      {
         if (variableDeclaration == null)
         {
            throw new ArgumentNullException(nameof(variableDeclaration));
         }

         // Unlike FromTemplate, this parse passes a ThrowOnErrorStrategy.
         this.declaration = Statements.FromString<VariableDeclaration>(variableDeclaration, new ThrowOnErrorStrategy());
         return this;
      }

      /// <inheritdoc />
      public IVariableDeclarationBuilder KeepOnlyIdentifier(string identifier)
      {
         // Keys are copied with ToArray so entries can be removed while looping; the same filter
         // then runs over the declaration's ids.
         foreach (string currentIdentifier in this.identifiers.Keys.ToArray())
         {
            if (!string.Equals(currentIdentifier, identifier, StringComparison.OrdinalIgnoreCase))
            {
               this.identifiers.Remove(currentIdentifier);
            }
         }

         foreach (IKrlIdentifier declarationId in (this.declaration.GetIds() ?? Enumerable.Empty<IKrlIdentifier>()).ToArray())
         {
            if (!string.Equals(declarationId.Name, identifier, StringComparison.OrdinalIgnoreCase))
            {
               this.declaration.Remove(declarationId);
            }
         }

         return this;
      }

      /// <inheritdoc />
      public IVariableDeclarationBuilder ReplaceIdentifier(string existingIdentifier, string identifier,
         params int[] dimensions)
      {
         // An id already in the declaration is renamed in place, and a pending entry with the new
         // name is dropped so Build does not add it again. Null dimensions keep the old indices
         // here.
         Id declarationId = this.declaration.GetId(existingIdentifier).As<Id>();
         if (declarationId != null)
         {
            this.identifiers.Remove(identifier);
            declarationId.Name = identifier;
            if (dimensions != null)
            {
               declarationId.Indices.Clear();
               foreach (int i in dimensions)
               {
                  declarationId.Indices.Add(i);
               }
            }
         }
         else
         {
            // Only a pending name is renamed; an unknown name changes nothing. Null dimensions are
            // stored and mean no indices at Build. If the new name is already pending under
            // another key, Dictionary.Add throws ArgumentException.
            if (this.identifiers.Remove(existingIdentifier))
            {
               this.identifiers.Add(identifier, dimensions);
            }
         }

         return this;
      }


      public IVariableDeclarationBuilder ReplaceIdentifiers(string identifier,
         params int[] dimensions)
      {
         // Drops every identifier from both places, then adds one pending identifier.
         this.ClearIdentifiers();
         return this.AddIdentifier(identifier, dimensions);
      }

      /// <inheritdoc />
      public IVariableDeclarationBuilder RemoveIdentifier(string identifier)
      {
         IKrlIdentifier id = this.declaration.GetId(identifier);
         if (id != null)
         {
            this.declaration.Remove(id);
         }

         this.identifiers.Remove(identifier);
         return this;
      }

      /// <inheritdoc />
      public IVariableDeclarationBuilder ClearIdentifiers()
      {
         // GetIds may return null, hence the conditional call.
         this.declaration.GetIds()?.Clear();
         this.identifiers.Clear();
         return this;
      }

      /// <inheritdoc />
      public IVariableDeclaration Build()
      {
         // Each setting goes through SetValueWhenSpecified. The type is set before identifiers,
         // and SetIdentifiers throws if the result has none. The working declaration itself is
         // returned, not a copy.
         this.useDecl.SetValueWhenSpecified(value => this.declaration.Decl = value);
         this.isGlobal.SetValueWhenSpecified(value => this.declaration.MakeGlobal(value));
         this.isConst.SetValueWhenSpecified(value => this.declaration.MakeConstant(value));
         this.SetDataType();
         this.SetIdentifiers();
         this.constant.SetValueWhenSpecified(value => this.declaration.Constant = value);
         this.comment.SetValueWhenSpecified(
            value =>
            {
               this.declaration.CommentElement = value;
               // Both the comment element and its text are kept, so a null comment clears both.
               this.declaration.Comment = value?.Text;
            });

         return this.declaration;
      }

      /// <inheritdoc />
      public IVariableDeclarationBuilder WithInitialValue([NotNull] IKrlAggregate value)
      {
         if (value == null)
         {
            throw new ArgumentNullException(nameof(value));
         }

         // A clone of the aggregate is wrapped in a ConstantAggregate and stored through the
         // IKrlConstant overload.
         Aggregate copy = (Aggregate)value.Clone();
         return this.WithInitialValue(new ConstantAggregate(copy));
      }

      /// <inheritdoc />
      public IVariableDeclarationBuilder WithIsConstant(bool value)
      {
         this.isConst.Value = value;
         return this;
      }

      /// <inheritdoc />
      public IVariableDeclarationBuilder WithDeclKeyword(bool value)
      {
         this.useDecl.Value = value;
         return this;
      }

      /// <inheritdoc />
      public IVariableDeclarationBuilder WithInitialValue(IKrlConstant value)
      {
         this.constant.Value = value;
         return this;
      }

      /// <inheritdoc />
      public IVariableDeclarationBuilder WithIsGlobal(bool value)
      {
         this.isGlobal.Value = value;
         return this;
      }

      private void SetDataType()
      {
         // The builder's type wins, then the declaration's own type; with neither, Build fails.
         this.declaration.Type = this.dataType ??
                                 this.declaration.Type ??
                                 throw new InvalidOperationException("A data type must be specified.");
      }

      private void SetIdentifiers()
      {
         // Each pending entry becomes a new Id with its dimensions as indices. Example: {"A": [2,
         // 3]} gives Id A with indices 2 and 3.
         foreach (KeyValuePair<string, int[]> pair in this.identifiers)
         {
            Id id = new Id(pair.Key);
            foreach (int index in pair.Value ?? Enumerable.Empty<int>())
            {
               id.Indices.Add(index);
            }

            this.declaration.AddId(id);
         }

         // Count includes ids that came from a template or parsed text, not only the ones added
         // here.
         if (this.declaration.Count <= 0)
         {
            throw new InvalidOperationException("At least one identifier must be specified.");
         }
      }
   }


   /// <summary>
   /// Factory methods that each return a new builder behind its uninitialized interface.
   /// </summary>
   public static class StatementBuilder
   {
      public static IUninitializedVariableDeclarationBuilder CreateVariableDeclaration()
      {
         // The WithDataType and WithIdentifier methods that VariableDeclarationBuilder implements
         // for this interface each replace its working declaration with a new one.
         return new VariableDeclarationBuilder();
      }

      public static IUninitializedSignalDeclarationBuilder CreateSignalDeclaration()
      {
         return new SignalDeclarationBuilder();
      }

      public static IUninitializedStrucDeclarationBuilder CreateStrucDeclaration()
      {
         return new StrucDeclarationBuilder();
      }

      public static IUninitializedConstantIntegerBuilder CreateConstantInteger()
      {
         return new ConstantIntegerBuilder();
      }

      public static IUninitializedConstantRealBuilder CreateConstantReal()
      {
         return new ConstantRealBuilder();
      }

      public static IUninitializedConstantCharBuilder CreateConstantChar()
      {
         return new ConstantCharBuilder();
      }

      public static IUninitializedConstantStringBuilder CreateConstantString()
      {
         return new ConstantStringBuilder();
      }

      public static IUninitializedAggregateBuilder CreateAggregate()
      {
         return new AggregateBuilder();
      }

      public static IUninitializedConstantAggregateBuilder CreateConstantAggregate()
      {
         return new ConstantAggregateBuilder();
      }

      public static IUninitializedCallBuilder CreateCall()
      {
         return new CallBuilder();
      }
   }
}
