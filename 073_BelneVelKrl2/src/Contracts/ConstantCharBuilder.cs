/*
 * Sets the value and the output format of a KRL character constant, on either a given template or
 * a newly created one. Configure copies only the settings that were given.
 */
using System;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
	internal class ConstantCharBuilder : BuilderBase<IKrlConstantChar, ConstantChar>, IUninitializedConstantCharBuilder, IConstantCharBuilder
	{
		public IConstantCharBuilder WithValue(char value)
		{
			charValue.Value = value;
			return this;
		}

		public IConstantCharBuilder WithValue(int value)
		{
			// Stores the int cast to char and also records the Decimal format, so Configure sets
			// Decimal on the template unless a later WithFormat call replaces it.
			charValue.Value = (char)value;
			return WithFormat(KrlCharacterFormat.Decimal);
		}

		public IConstantCharBuilder WithFormat(KrlCharacterFormat format)
		{
			charFormat.Value = format;
			return this;
		}

		IConstantCharBuilder IUninitializedConstantCharBuilder.FromTemplate(IKrlConstantChar constantChar)
		{
			SetTemplate(constantChar);
			return this;
		}

		IConstantCharBuilder IUninitializedConstantCharBuilder.WithValue(char value)
		{
			// The uninitialized entry point creates a fresh template before it records the value.
			CreateTemplate();
			return WithValue(value);
		}

		public override IKrlConstantChar Configure(ConstantChar template)
		{
			charValue.SetValueWhenSpecified(value => template.Value = value);
			charFormat.SetValueWhenSpecified(value => template.Format = value);
			return template;
		}


		private readonly BuilderValue<char> charValue = new BuilderValue<char>();
		private readonly BuilderValue<KrlCharacterFormat> charFormat = new BuilderValue<KrlCharacterFormat>();
	}
}
