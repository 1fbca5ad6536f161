using System.Collections.Generic;

namespace BelneVel.Templates
{
    /// <summary>
    /// A set of files that can be inserted under a name chosen by the user.
    /// </summary>
    public interface ITemplate
    {
        string DisplayName { get; }

        string Category { get; }

        string Description { get; }

        object Icon { get; }

        IEnumerable<ITemplateFile> GetFiles();

        void Insert(string userName);

        bool IsUserNameValid(InsertionContext context, string userName, out string errorMessage);

        bool IsValidInContext(InsertionContext context, string userName, out string errorMessage);
    }
}
