namespace BelneVel.Common.ComponentModel
{
    /// <summary>
    /// A binding source whose properties can be edited one at a time and the edit ended or cancelled.
    /// </summary>
    public interface IPropertyEditableObject
    {
        void BeginEdit(string propertyName);
        void EndEdit(string propertyName);
        void CancelEdit(string propertyName);
    }
}
