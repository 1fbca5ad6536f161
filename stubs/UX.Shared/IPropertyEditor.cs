// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;
using System.Data.SqlClient;
using TelveVo.Create3D;

namespace TelveVo.UX.Shared
{
    /// <summary>
    /// A property editor the host composes (MEF export): the host asks each whether it can handle the
    /// selected object and hands the selection to the one that can.
    /// </summary>
    public interface IPropertyEditor
    {
        void Initialize();

        bool CanHandle(object obj);

        void SortProperties(SortOrder sortOrder);

        void SetFilter(string filterText);

        bool TranslateRotateVisibility { get; set; }

        /// <summary>Whether the editor shows the object's name itself.</summary>
        bool DefinesName { get; }

        void SetActiveObjects(object item, IList<INamed> items);
    }
}
