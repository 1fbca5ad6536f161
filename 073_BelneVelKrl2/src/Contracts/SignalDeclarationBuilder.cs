/*
 * Builds a KRL signal declaration by editing a Signal object it holds directly. That Signal is
 * created from a name, parsed from text or copied from a template. Most settings are stored in
 * nullable fields and applied in Build, which either writes a constant value or sets up the start
 * and end IO entries and their kind. The signal type is also applied at once to any IO already on
 * the template, and Build returns the same template object it edited.
 */
using System;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
	public sealed class SignalDeclarationBuilder : ISignalDeclarationBuilder, IUninitializedSignalDeclarationBuilder
	{
		public IKrlSignalDeclaration Build()
		{
			// A constant value takes precedence: Build then leaves the stored indexes unapplied,
			// and IsDefined receives the constant.
			if (constantValue != null)
			{
				template.IsDefined = new ConstantBool(constantValue.Value);
			}
			else
			{
				// The start IO is created before AdjustIo runs, so a newly added IO also gets its
				// input and analog flags.
				AdjustStartIndex();
				AdjustEndIndex();
				AdjustIo(template.StartIo);
				AdjustIo(template.EndIo);
			}

			AdjustIsGlobal();
			AdjustComment();

			return template;
		}

		public ISignalDeclarationBuilder AsDigitalOutput()
		{
			return WithSignalType(SignalType.DigitalOutput);
		}

		public ISignalDeclarationBuilder AsDigitalInput()
		{
			return WithSignalType(SignalType.DigitalInput);
		}

		public ISignalDeclarationBuilder WithSignalType(SignalType type)
		{
			signalType = type;
			// Applies the type to the current template's IO at once and clears IsDefined. Build
			// applies the type again to any IO that is created later.
			AdjustSignalType();
			return this;
		}

		public ISignalDeclarationBuilder WithStartIndex(int index)
		{
			startIndex = index;
			return this;
		}

		public ISignalDeclarationBuilder WithName([NotNull] string name)
		{
			if (name == null)
			{
				throw new ArgumentNullException(nameof(name));
			}
			template.Id = new Id(name);
			return this;
		}

		public ISignalDeclarationBuilder WithComment(string text)
		{
			comment = new Comment(text);
			return this;
		}

		public ISignalDeclarationBuilder WithEndIndex(int? index)
		{
			// A null end index becomes -1, which Build treats as a request to remove the end IO.
			endIndex = index ?? -1;
			return this;
		}

		public ISignalDeclarationBuilder WithConstantValue(bool value)
		{
			constantValue = value;
			return this;
		}

		public ISignalDeclarationBuilder IsGlobal(bool value)
		{
			isGlobal = value;
			return this;
		}

		ISignalDeclarationBuilder IUninitializedSignalDeclarationBuilder.
			FromString(string signalDeclaration)
		{
			template = Statements.FromString<Signal>(signalDeclaration);

			return this;
		}

		ISignalDeclarationBuilder IUninitializedSignalDeclarationBuilder.
			FromTemplate(IKrlSignalDeclaration signalDeclaration)
		{
			if (signalDeclaration == null) throw new ArgumentNullException(nameof(signalDeclaration));

			var declaration = signalDeclaration as Signal;
			if (declaration != null)
			{
				// Other implementations are reproduced by parsing their KRL text.
				template = (Signal)declaration.Clone();
				return this;
			}

			return ((IUninitializedSignalDeclarationBuilder)this).FromString(signalDeclaration.ToKrl());
		}

		ISignalDeclarationBuilder IUninitializedSignalDeclarationBuilder.WithName(string signalName)
		{
			// A signal begun from a name starts as a constant defined as true; setting a start
			// index or a signal type clears that.
			template = new Signal
						{
							IsDefined = new ConstantBool(true)
						};
			return WithName(signalName);
		}

		private void AdjustComment()
		{
			if (comment != null)
			{
				template.Comment = comment.Text;
				// Keeps the comment element in step with the text: WithComment(null) clears both
				// Comment and CommentElement.
				template.CommentElement = comment.Text == null ? null : comment;
			}
		}

		private void AdjustEndIndex()
		{
			if (endIndex == null)
			{
				return;
			}

			// An end index needs a start index, given either to the builder or already on the
			// template. For example, end index 5 throws when the template has no StartIo and
			// WithStartIndex was not called.
			if (startIndex == null && template.StartIo == null)
			{
				throw new InvalidOperationException("Specifying the end index only is not valid.");
			}

			if (endIndex.Value < 0)
			{
				template.EndIo = null;
			}
			else
			{
				if (template.EndIo == null)
				{
					template.EndIo = new ObjectModel.Io();
				}

				template.EndIo.Index = endIndex.Value;
			}
		}

		private void AdjustIo(ObjectModel.Io io)
		{
			if (io == null || signalType == null)
			{
				return;
			}

			// Derives both flags from the type: AnalogInput gives In and Analog both true, while
			// DigitalOutput gives both false.
			io.In = signalType == SignalType.AnalogInput || signalType == SignalType.DigitalInput;
			io.Analog = signalType == SignalType.AnalogInput || signalType == SignalType.AnalogOutput;
		}

		private void AdjustIsGlobal()
		{
			if (isGlobal != null)
			{
				// True attaches a new Global modifier; false removes any existing one.
				template.GlobalModifier = isGlobal.Value ? new Global() : null;
			}
		}

		private void AdjustSignalType()
		{
			if (!signalType.HasValue)
			{
				return;
			}

			AdjustIo(template.StartIo);
			AdjustIo(template.EndIo);
			template.IsDefined = null;
		}

		private void AdjustStartIndex()
		{
			if (!startIndex.HasValue)
			{
				return;
			}

			if (template.StartIo == null)
			{
				template.StartIo = new ObjectModel.Io();
			}
			template.StartIo.Index = startIndex.Value;
			template.IsDefined = null;
		}
		private Comment comment;
		private bool? constantValue;
		private bool? isGlobal;
		private SignalType? signalType;
		private int? startIndex;
		private int? endIndex;
		private Signal template;
	}
}
