// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>A layout item drawing a line through a list of points; each point holds one value per schema property.</summary>
    public interface ILayoutSchemaPropertyList : ILayoutItem
    {
        int DataCount { get; }
        ISimNode Node { get; set; }
        bool IsPersistent { get; set; }
        int LineDisplaySchemaIndex { get; set; }
        int LineWidthSchemaIndex { get; set; }
        int LineVisibleSchemaIndex { get; set; }
        int LineColorSchemaIndex { get; set; }
        void Clear();
        void CreateSchemaProperty(Type type, string name);
        void SetSchemaValue(int index, int propertyIndex, object value);
        void SetSchemaValues(int index, int[] propertyIndices, object[] values);
        void InsertSchemaValues(int index, object[] values);
        void RemoveSchemaEntries(int index, int count);
        void Update();
    }
}
