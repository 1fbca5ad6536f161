/*
 * Supplies the change marks to draw and raises an event when they change.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.Merge.UI.MergeActionOverlay
{
    internal interface IChangeMarksProvider : IDisposable
    {
        event EventHandler ChangeMarksChanged;

        IList<IMergeNodeChangeMark> GetChangeMarks();
    }
}
