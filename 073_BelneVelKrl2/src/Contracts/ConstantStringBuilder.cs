/*
 * Sets the text of a KRL string constant on a non-null template or on a newly created one.
 * Configure copies the text only when WithValue was called.
 */
using System;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
	internal class ConstantStringBuilder : BuilderBase<IKrlConstantString, ConstantString>, IUninitializedConstantStringBuilder, IConstantStringBuilder
	{
		public IConstantStringBuilder WithValue(string value)
		{
			// A null value is accepted and still counts as specified, so Configure then assigns
			// null to the template's Value.
			stringValue.Value = value;
			return this;
		}

		public IConstantStringBuilder FromTemplate(IKrlConstantString constantString)
		{
			if (constantString == null) throw new ArgumentNullException(nameof(constantString));
			SetTemplate(constantString);
			return this;
		}

		IConstantStringBuilder IUninitializedConstantStringBuilder.WithValue(string value)
		{
			CreateTemplate();
			return WithValue(value);
		}

		public override IKrlConstantString Configure(ConstantString template)
		{
			stringValue.SetValueWhenSpecified(value => template.Value = value);
			return template;
		}

		private readonly BuilderValue<string> stringValue = new BuilderValue<string>();
	}
}
