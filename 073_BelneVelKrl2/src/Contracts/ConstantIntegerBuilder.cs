/*
 * Records an integer value and a number format for a KRL integer constant and applies them in
 * Configure. The builder starts from either a non-null template or a newly created one.
 */
using System;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
	internal sealed class ConstantIntegerBuilder : BuilderBase<IKrlConstantInteger, ConstantInteger>, IUninitializedConstantIntegerBuilder, IConstantIntegerBuilder
	{
		IConstantIntegerBuilder IUninitializedConstantIntegerBuilder.FromTemplate(IKrlConstantInteger constantInteger)
		{
			if (constantInteger == null) throw new ArgumentNullException(nameof(constantInteger));

			SetTemplate(constantInteger);
			return this;
		}

		IConstantIntegerBuilder IUninitializedConstantIntegerBuilder.WithValue(int value)
		{
			// Starting from a value creates a new template first, then records the value as the
			// public WithValue does.
			CreateTemplate();
			return WithValue(value);
		}

		public IConstantIntegerBuilder WithValue(int value)
		{
			integerValue.Value = value;
			return this;
		}

		public IConstantIntegerBuilder WithNumberFormat(KrlNumberFormat value)
		{
			numberFormat.Value = value;
			return this;
		}

		public override IKrlConstantInteger Configure(ConstantInteger template)
		{
			// Settings that were not given leave the template alone: FromTemplate followed only by
			// WithNumberFormat keeps the template's integer value.
			integerValue.SetValueWhenSpecified(value => template.Value = value);
			numberFormat.SetValueWhenSpecified(value => template.NumberFormat = value);
			return template;
		}

		private readonly BuilderValue<int> integerValue = new BuilderValue<int>();
		private readonly BuilderValue<KrlNumberFormat> numberFormat = new BuilderValue<KrlNumberFormat>();
	}
}
