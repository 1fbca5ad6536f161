/*
 * Builds and edits an inline form. Fields are appended by name or inserted at an index, then found
 * by name or removed. Parameter lists behind buttons can be queried, refreshed and closed.
 */
namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces
{
	public interface IInlineForm
	{
		IInlineFormLabel AddLabel(string name, string label);
		IInlineFormParameterListButton AddParameterListButton(string name);
		IInlineFormTextField AddTextField(string name, string content);
		IValueHolder<int> AddIntField(string name, int content, int min, int max);

		void CloseVisibleParameterList(bool closeOnlyIfValuesAreValid);

		int GetIndexOfChildByName(string name);

		bool IsChildAtIndexExisting(int index);

		IInlineFormParameterListButton GetParamListButtonByName(string name);

		IInlineFormLabel GetLabelByName(string name);

		void RemoveField(string name);

		IInlineFormParameterList GetVisibleParameterList();

		bool IsAnyParameterListVisible();

		bool ContainsChildWithName(string name);

		void RefreshVisibleParameterList();

		void RefreshInlineForm();

		/// <summary>
		/// The Insert methods take a position, such as one returned by GetIndexOfChildByName.
		/// IsChildAtIndexExisting lets callers check that a position exists before using it.
		/// </summary>
		IInlineFormLabel InsertLabel(int index, string content);
		IInlineFormTextField InsertTextField(int index, string name, string content);
		IValueHolder<int> InsertIntField(int index, string name, int content, int min, int max);
	}
}
