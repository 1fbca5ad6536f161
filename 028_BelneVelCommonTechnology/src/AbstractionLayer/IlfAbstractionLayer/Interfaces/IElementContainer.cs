/*
 * An inline form element that holds child fields. It adds bool, int, real and list fields, and
 * fetches a child by name as a requested element type.
 */
using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.DataContracts;

namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces
{
	public interface IElementContainer : IInlineFormElement
	{
		IValueHolder<bool> AddBoolField(string robName, bool value);

		IIntField AddIntField(IntFieldDescription description);
		IRealField AddRealField(RealFieldDescription description);

		IInlineFormListField AddListField(string name, System.Collections.Generic.Dictionary<string, string> content);

		T GetChild<T>(string childName) where T : class, IInlineFormElement;
	}
}
