/*
 * Declares a value item named by Id, with a help text reference and an array of assignments, all
 * get-only.
 */
namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    public interface IValueItem
    {
        #region Properties

        string Id { get; }

        ITextReference Help { get; }

        IAssign[] Assignments { get; }

        #endregion
    }
}
