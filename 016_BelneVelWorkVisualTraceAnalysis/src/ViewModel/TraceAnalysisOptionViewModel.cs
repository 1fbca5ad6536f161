/*
 * Holds the trace analysis option that turns tooltips with legacy names on or off, and raises a
 * change notification for bound views. A shared instance is created on first access from inside
 * the assembly. The public constructor still lets callers create separate instances.
 */
using System.Linq.Expressions;
using System.Windows;
using BelneVel.Common.ViewModel;
using BelneVel.CoreUtil.Windows.Input;
using Colors = System.Windows.Media.Colors;
using SolidColorBrush = System.Windows.Media.SolidColorBrush;

namespace BelneVel.WorkVisual.Trace.Analysis.ViewModel
{
    public class TraceAnalysisOptionViewModel : PropertyChangedNotifier
    {
        #region Fields
        private static TraceAnalysisOptionViewModel instance;
        private bool _isLegacyNamesTooltipActive;

        #endregion

        #region Properties
        public bool IsLegacyNamesTooltipActive
        {
            get { return _isLegacyNamesTooltipActive; }
            set
            {
                // A change notification is raised even when the assigned value equals the current
                // one.
                _isLegacyNamesTooltipActive = value;
                FirePropertyChanged(() => IsLegacyNamesTooltipActive);
            }
        }
        #endregion
        #region Constructor

        internal static TraceAnalysisOptionViewModel Instance
        {
            get { return instance ?? (instance = new TraceAnalysisOptionViewModel()); }
        }

        public TraceAnalysisOptionViewModel()
        {
        }

        #endregion
    }
}
