/*
 * Models a SIGNAL declaration that binds one identifier either to an IO range or to a constant
 * boolean. ToKrl renders either form. GetSignalType classifies the signal from StartIo, and
 * GetArrayName and GetConstantValue depend on that result. GetReferences searches function bodies
 * for uses of the name, in this module or in every module when the signal is global. It skips
 * functions that declare the same name locally.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.ObjectModel
{
	/// <summary>
	///     {GLOBAL} SIGNAL identifier I... O...
	/// </summary>
	internal class Signal : DeclarationWithModifiers, IIdentifiable, IKrlSignalDeclaration, IMultiElementLine
	{
		/// <summary>
		/// A signal carries exactly one identifier, so the count is fixed and GetIds always returns
		/// a one-element list.
		/// </summary>
		public int Count => 1;

		/// <inheritdoc />
		public IKrlIdentifier Id { get; set; }

		/// <inheritdoc />
		public void AddId(IKrlIdentifier id)
		{
			// Replaces the identifier rather than adding one, so a second call overwrites the
			// first.
			Id = id;
		}

		/// <inheritdoc />
		public IKrlIdentifier GetId(string name)
		{
			// string.Equals here is ordinal and case-sensitive; a null name, or an Id cleared by
			// Remove, makes this call throw.
			if (name.Equals(Id.Name)) {
				return Id;
			}
			return null;
		}

		/// <inheritdoc />
		public IList<IKrlIdentifier> GetIds()
		{
			// After Remove this list holds a single null entry.
			return new List<IKrlIdentifier> { Id };
		}

		/// <inheritdoc />
		public void Remove(IKrlIdentifier id)
		{
			// An identifier that does not match is ignored and leaves Id unchanged.
			if (id.Equals(Id)) {
				Id = null;
			}
		}

		/// <inheritdoc />
		public override object Clone()
		{
			// Create the new instruction
			Signal clonedDeclaration = new Signal {
				Line = Line,
				Column = Column,
				ParsedToLine = ParsedToLine,
				EndColumn = EndColumn,
				Comment = Comment
			};
			// Every part is cloned against the new declaration, including the optional EndIo and
			// IsDefined, so both declaration forms survive the copy.
			clonedDeclaration.GlobalModifier = CloneProperty(clonedDeclaration, x => x.GlobalModifier);
			clonedDeclaration.Id = CloneProperty(clonedDeclaration, x => x.Id);
			clonedDeclaration.StartIo = CloneProperty(clonedDeclaration, x => x.StartIo);
			clonedDeclaration.EndIo = CloneProperty(clonedDeclaration, x => x.EndIo);
			clonedDeclaration.IsDefined = CloneProperty(clonedDeclaration, x => x.IsDefined);

			clonedDeclaration.CommentElement = CloneProperty(clonedDeclaration, x => x.CommentElement);

			// Return the clone
			return clonedDeclaration;
		}

		/// <inheritdoc />
		public IKrlIdentifier Identifier => Id;

		/// <inheritdoc />
		public IEnumerable<IKrlIdentifierReference> GetReferences()
		{
			//Find all referenced identifiers
			DeclarationList parent = this.GetParent<DeclarationList>();

			// A global signal is searched in every module of the model; otherwise only in
			// functions of this declaration's own module, reached through its DeclarationList
			// parent.
			if (Global) {
				//Search all modules
				foreach (IKrlModule module in parent.Module.Model.GetModules()) {
					//Search in all functions
					foreach (IKrlFunction function in module.SourceFile.GetFunctions()) {
						// A local declaration of the same name shadows the signal, so all
						// references in that function are skipped.
						if (function.SymbolTable.ContainsDeclaration(Identifier.Name)) {
							//If the function has a local symbol that is the same as we search for, global is overruled by the local declaration
							continue;
						}

						// Names are matched with ordinal, case-sensitive string.Equals.
						foreach (IKrlIdentifierReference reference in function.GetIdReferences().Where(x => string.Equals(x.Name, Identifier.Name))) {
							yield return reference;
						}
					}
				}
			} else {
				//Search in all functions
				foreach (IKrlFunction function in parent.Module.SourceFile.GetFunctions()) {
					if (function.SymbolTable.ContainsDeclaration(Identifier.Name)) {
						//If the function has a local symbol that is the same as we search for, global is overruled by the local declaration
						continue;
					}

					foreach (IKrlIdentifierReference reference in function.GetIdReferences().Where(x => string.Equals(x.Name, Identifier.Name))) {
						yield return reference;
					}
				}
			}
		}

		/// <inheritdoc />
		public override string ToKrl(IFormatterContext context)
		{
			// With a modifier and both bounds the line reads "GLOBAL SIGNAL ", then the name, the
			// start IO, " TO " and the end IO.
			StringBuilder krl = new StringBuilder();

			// Create KRL code of global keyword
			if (GlobalModifier != null) {
				// The keyword depends on GlobalModifier being present, not on the Global flag used
				// by GetReferences.
				krl.Append("GLOBAL ");
			}

			// Create KRL code of init declaration
			krl.Append("SIGNAL ");
			krl.Append(Id.Name);
			krl.Append(" ");
			// The IO form is written only when no constant is set; with a constant, StartIo and
			// EndIo are not written.
			if (IsDefined == null) {
				krl.Append(StartIo.ToKrl(context));
				if (EndIo != null) {
					krl.Append(" TO ");
					krl.Append(EndIo.ToKrl(context));
				}
			} else {
				krl.Append(IsDefined.ToKrl(context));
			}

			// Add the comment if existing
			this.AppendCommentIfExisting(krl);
			//Return result
			return krl.ToString();
		}
		
		/// <summary>
		/// A missing StartIo counts as not analog instead of throwing.
		/// </summary>
		public bool IsAnalog => StartIo?.Analog ?? false;

		/// <summary>
		/// StartIo is dereferenced directly, so this applies only to IO-based signals.
		/// </summary>
		public bool IsMainRunRelated => StartIo.C;

		/// <summary>
		/// A null StartIo means Constant; analog is checked before direction, so an analog IO with
		/// In false becomes AnalogOutput.
		/// </summary>
		public SignalType GetSignalType()
		{
			if (StartIo == null) {
				return SignalType.Constant;
			}

			if (IsAnalog) {
				if (StartIo.In) {
					return SignalType.AnalogInput;
				}
				return SignalType.AnalogOutput;
			}

			if (StartIo.In) {
				return SignalType.DigitalInput;
			}
			return SignalType.DigitalOutput;
		}

		/// <summary>
		/// Null for a constant signal.
		/// </summary>
		public int? GetStartIndex()
		{
			return StartIo?.Index;
		}

		/// <summary>
		/// Null when the signal maps to a single IO without a TO bound.
		/// </summary>
		public int? GetStopIndex()
		{
			return EndIo?.Index;
		}

		/// <summary>
		/// A constant signal has no backing system array, so it gets null.
		/// </summary>
		public string GetArrayName()
		{
			switch (GetSignalType()) {
				case SignalType.Constant:
					return null;
				case SignalType.DigitalInput:
					return "$IN";
				case SignalType.DigitalOutput:
					return "$OUT";
				case SignalType.AnalogInput:
					return "$ANIN";
				case SignalType.AnalogOutput:
					return "$ANOUT";
				default:
					throw new System.InvalidOperationException("Unknown signal type");
			}
		}

		/// <summary>
		/// Valid only for constant signals, which require IsDefined to be set because its Value is
		/// read directly.
		/// </summary>
		public bool GetConstantValue()
		{
			if (GetSignalType() != SignalType.Constant) {
				throw new System.InvalidOperationException("SignalType is not a constant");
			}
			return IsDefined.Value;
		}

		/// <summary>
		/// Explicit interface members expose the concrete Io properties as IKrlIo.
		/// </summary>
		IKrlIo IKrlSignalDeclaration.EndIo => EndIo;

		IKrlIo IKrlSignalDeclaration.StartIo => StartIo;

		public override void AcceptVisitor([NotNull]IStatementVisitor visitor)
		{
			if (visitor == null) {
				throw new System.ArgumentNullException(nameof(visitor));
			}

			visitor.VisitSignalDeclaration(this);
		}

		/// <summary>
		/// Order is modifier, identifier, start IO, then end IO; IsDefined is never yielded, and
		/// StartIo is yielded even when it is null.
		/// </summary>
		public IEnumerable<IKrlNode> GetElements()
		{
			if (GlobalModifier != null) {
				yield return GlobalModifier;
			}
			yield return Id;
			yield return StartIo;
			if (EndIo != null) {
				yield return EndIo;
			}
		}

		/// <inheritdoc />
		public Io EndIo { get; set; }

		/// <inheritdoc />
		public ConstantBool IsDefined { get; set; }

		/// <inheritdoc />
		public Io StartIo { get; set; }

		#region IIdentifiable implementation

		/// <inheritdoc />
		public IKrlIdentifier GetFirstId()
		{
			// The only identifier is also the first.
			return Id;
		}

		#endregion
	}
}
