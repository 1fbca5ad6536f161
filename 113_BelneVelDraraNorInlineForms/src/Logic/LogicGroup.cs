namespace BelneVel.DraraNor.InlineForms.Logic
{
	using BelneVel.Common.Technology.InlineFormGeneration;

	///<summary>
	/// LogicGroup creates the group of an inlineform on first request
	/// and holds it until the group is cleared.
	///</summary>
	public class LogicGroup
	{
		readonly InlineFormGenerator generator;
		InlineFormGroup group;

		internal LogicGroup(InlineFormGenerator ilfGenerator)
		{
			this.generator = ilfGenerator;
		}

		internal InlineFormGroup GenerateOrGetGroup
		{
			get
			{
				// Created lazily on first access; after ClearIlfGroup the next access adds a new
				// group to the generator.
				if (this.group == null)
				{
					this.group = generator.AddGroup();
				}

				return this.group;
			}
		}

		internal void ClearIlfGroup()
		{
			this.group = null;
		}

	}
}
