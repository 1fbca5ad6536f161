/*
 * Event data that carries an anchor point before and after a change, each as a pair of a
 * selectable series and an int index; the constructor sets both, and they are read-only outside
 * the class.
 */
using System;
using System.Collections.Generic;

namespace Landalia.Trace.Ui.PlotViewEx
{
    public class AnchorPointChangedEventArgs : EventArgs
    {
        public KeyValuePair<ISelectableDataPointSeries, int> OldAnchorPointIndex { get; private set; }
        public KeyValuePair<ISelectableDataPointSeries, int> NewAnchorPointIndex { get; private set; }

        public AnchorPointChangedEventArgs(KeyValuePair<ISelectableDataPointSeries, int> oldAnchorPointIndex, KeyValuePair<ISelectableDataPointSeries, int> newAnchorPointIndex)
        {
            OldAnchorPointIndex = oldAnchorPointIndex;
            NewAnchorPointIndex = newAnchorPointIndex;
        }
    }
}
