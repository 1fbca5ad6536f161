/*
 * Times each run of a wrapped pipeline stage and publishes the last, minimum, average and maximum
 * durations as one read-only debug property. Filter runs MyFilter as a filter, or else as a
 * visualizer, measures the call with a Stopwatch and updates the running statistics. GetProperties
 * exposes the text built by the most recent Filter call. The class is exported through MEF as a
 * property provider.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel.Composition;

using LanviTix.Properties;

using TelveVo.UX.PathSnapper;

namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers
{
    [Export(typeof(IPropertyProvider))]
    public class DebugFilterWrapper :  IPathFilter, IPathSnapperStage, IPropertyProvider
    {
        #region Data

        TimeSpan avrgSpan;
        private int count;
        TimeSpan maxSpan;
        TimeSpan minSpan;

        TimeSpan sumSpan;
        private string timeValue;

        #endregion

        #region Constructors

        #endregion

        #region Properties

        /// <summary>
        /// When this is null or neither a filter nor a visualizer, Filter still times the empty
        /// call and counts it.
        /// </summary>
        public IPathSnapperStage MyFilter { get; set; }

        #endregion

        #region Methods

        #region IPathFilter

        public void Filter(ISnapperPath path, ISnapperFocus snapperFocus)
        {
            var timer = new Stopwatch();

            timer.Start();

            var filter = MyFilter as IPathFilter;
            if (filter != null)
            {
                filter.Filter(path, snapperFocus);
            }
            else
            {
                var visualizer = MyFilter as IPathVisualizer;
                visualizer?.Visualize(path, snapperFocus);
            }

            timer.Stop();

            count++;

            // On the first call count is 1, so minSpan takes the elapsed time instead of keeping
            // its zero default; later calls keep the smaller value.
            minSpan = count > 1 && minSpan < timer.Elapsed ? minSpan : timer.Elapsed;
            maxSpan = maxSpan < timer.Elapsed ? timer.Elapsed : maxSpan;

            sumSpan = sumSpan + timer.Elapsed;
            // Total ticks divided by calls; for example 30 ms over 3 runs gives 10 ms.
            avrgSpan = new TimeSpan(sumSpan.Ticks / count);

            timeValue = $"{timer.Elapsed} {minSpan} {avrgSpan} {maxSpan}";
        }

        #endregion

        #region IPropertyProvider

        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            // The hash code makes the key differ between wrappers; the lambda reads timeValue when
            // the property is read, so it shows the latest run and is null before the first
            // Filter.
            yield return PropertySetup.For(GetHashCode() + "_time", () => timeValue)
            .WithDisplayName((MyFilter?.GetType().Name))
            .SetReadOnly()
            .WithGroup("DEBUG")
            .WithCategory("Snapper Pipeline")
            .WithDescription("Description");
        }

        #endregion

        #endregion
    }
}
