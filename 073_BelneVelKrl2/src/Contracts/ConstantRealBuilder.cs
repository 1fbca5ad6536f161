/*
 * Configures a KRL real constant either by a plain value or by a mantissa and exponent, together
 * with a scientific-notation flag. The two ways exclude each other: once a value is recorded,
 * setting a mantissa or exponent throws, and the reverse. Starting from a template or string
 * copies the template's notation flag. Starting from a value selects normal format, and starting
 * from a mantissa or exponent selects scientific format.
 */
using System;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
	internal class ConstantRealBuilder
		: BuilderBase<IKrlConstantReal, ConstantReal>
			, IUninitializedConstantRealBuilder
			, IConstantRealBuilder
			, IConstantRealBuilderNormal
			, IConstantRealBuilderBase
			, IConstantRealBuilderScientific
	{
		public override IKrlConstantReal Configure(ConstantReal template)
		{
			// Each setting reaches the template only if it was recorded; the notation flag is
			// assigned before the numbers.
			scientificFormat.SetValueWhenSpecified(value => template.IsScientificNotation = value);
			doubleValue.SetValueWhenSpecified(value => template.Value = value);
			mantissa.SetValueWhenSpecified(value => template.Mantissa = value);
			exponent.SetValueWhenSpecified(value => template.Exponent = value);
			return template;
		}

		public IConstantRealBuilder WithValue(double value)
		{
			// Enforces the exclusion: for example, WithMantissa(1.5) followed by WithValue(2.0)
			// throws InvalidOperationException instead of mixing the two forms.
			if (mantissa.ValueSpecified)
			{
				throw new InvalidOperationException("A mantissa is already specified");
			}
			if (exponent.ValueSpecified)
			{
				throw new InvalidOperationException("An exponent is already specified");
			}
			doubleValue.Value = value;
			return this;
		}

		public IConstantRealBuilder WithExponent(int value)
		{
			if (doubleValue.ValueSpecified)
			{
				throw new InvalidOperationException("A value is already specified");
			}
			exponent.Value = value;
			return this;
		}

		public IConstantRealBuilder WithMantissa(double value)
		{
			if (doubleValue.ValueSpecified)
			{
				throw new InvalidOperationException("A value is already specified");
			}
			mantissa.Value = value;
			return this;
		}
		IConstantRealBuilder IUninitializedConstantRealBuilder.FromTemplate(IKrlConstantReal constantReal)
		{
			SetTemplate(constantReal);
			SetTemplateNotation(constantReal);
			return this;
		}
		private void SetTemplateNotation(IKrlConstantReal constantReal)
		{
			// Only an object-model ConstantReal exposes its notation flag. For any other
			// implementation no format is recorded, and Configure leaves the template's flag as it
			// is.
			var ctc = constantReal as ConstantReal;
			if (ctc == null)
				return;

			if (ctc.IsScientificNotation)
			{
				ToScientificFormat();
			}
			else
			{
				ToNormalFormat();
			}
		}
		IConstantRealBuilder IUninitializedConstantRealBuilder.FromString(string realValue)
		{
			var constantReal = Statements.FromString<ConstantReal>(realValue);
			return ((IUninitializedConstantRealBuilder)this).FromTemplate(constantReal);
		}

		IConstantRealBuilderNormal IUninitializedConstantRealBuilder.WithValue(double value)
		{
			// Creates the template before choosing normal format, so a builder begun with a value
			// sets IsScientificNotation to false unless ToScientificFormat is called afterwards.
			CreateTemplate();
			return ToNormalFormat().WithValue(value);
		}

		IConstantRealBuilderScientific IUninitializedConstantRealBuilder.WithMantissa(double value)
		{
			CreateTemplate();
			return ToScientificFormat().WithMantissa(value);
		}

		IConstantRealBuilderScientific IUninitializedConstantRealBuilder.WithExponent(int value)
		{
			CreateTemplate();
			return ToScientificFormat().WithExponent(value);
		}

		public IConstantRealBuilderScientific ToScientificFormat()
		{
			scientificFormat.Value = true;
			return this;
		}

		public IConstantRealBuilderNormal ToNormalFormat()
		{
			scientificFormat.Value = false;
			return this;
		}
		private readonly BuilderValue<double> mantissa = new BuilderValue<double>();
		private readonly BuilderValue<double> doubleValue = new BuilderValue<double>();
		private readonly BuilderValue<int> exponent = new BuilderValue<int>();
		private readonly BuilderValue<bool> scientificFormat = new BuilderValue<bool>();
	}
}
