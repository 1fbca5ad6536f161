/*
 * Produces the object a builder works on: a new TObject when no template was given, otherwise a
 * copy of the template. The copy comes from Clone for object-model elements, or from reparsing the
 * template's KRL text for any other implementation.
 */
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
	internal class BuilderTarget<TTemplate, TObject>
		where TTemplate : class, IKrlNode
		where TObject : KrlElement, new()
	{
		public BuilderTarget(TTemplate template)
		{
			this.template = template;
		}
		public BuilderTarget()
		{}
		public TObject CreateObject()
		{
			return template == null ? new TObject() : CloneTemplate();
		}

		private TObject CloneTemplate()
		{
			TObject result;
			if (template is KrlElement)
			{
				result = (TObject)template.Clone();
			}
			else
			{
				result = Statements.FromString<TObject>(template.ToKrl());
			}
			return result;
		}
		private readonly TTemplate template;
	}
}
