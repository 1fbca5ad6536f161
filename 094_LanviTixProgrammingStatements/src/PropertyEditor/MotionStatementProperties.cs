/*
 * Presents a motion statement as editable properties, with the row set depending on the
 * statement's parent path, motion type, relative flag and target point. A PropertyMonitor watches
 * the statement. Changes to MotionType, MotionKind or IsRelative rebuild the cached list. Other
 * changes only make every existing row raise its value-changed notification. Disposing the
 * instance disposes the monitor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanviTix.Programming.Statements.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Properties;
using TelveVo.Create3D;

namespace LanviTix.Programming.Statements.PropertyEditor
{
    /// <summary>
    /// Builds its property list at construction and rebuilds it when a change alters which
    /// properties apply; such changes are reported through PropertyCollectionChanged so the owner
    /// can rebuild from a new instance or enumeration.
    /// </summary>
    public class MotionStatementProperties : IPropertyBox, IPropertyProvider, INotifyPropertyCollectionChanged, IDisposable
    {
        private readonly MotionStatement statement;

        /// <summary>
        /// Owned by this instance and disposed with it; it is the source of every rebuild and
        /// refresh.
        /// </summary>
        private readonly PropertyMonitor monitor;

        /// <summary>
        /// Mutated in place by ReloadProperties, so GetProperties always hands out this same list
        /// object.
        /// </summary>
        private readonly List<AdaptablePropertyDescriptor> properties;

        private bool disposed;

        public MotionStatementProperties(MotionStatement statement)
        {
            this.statement = statement;
            // The handler is attached before the first build so that any later statement change
            // reaches OnPropertyChanged.
            this.monitor = new PropertyMonitor(statement);
            this.monitor.PropertyChanged += this.OnPropertyChanged;
            this.properties = this.CreateProperties().ToList();
        }

        public event EventHandler PropertyCollectionChanged;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            return this.properties;
        }

        protected virtual void Dispose(bool disposing)
        {
            // The disposed check makes repeated Dispose calls dispose the monitor only once.
            if (!this.disposed && disposing)
            {
                this.monitor.Dispose();
            }

            this.disposed = true;
        }

        private static IEnumerable<AllowedValue> GetAllowedMotionTypes()
        {
            yield return new AllowedValue(MotionStatementType.Ptp.ToString(), MotionStatementType.Ptp.ToString());
            yield return new AllowedValue(MotionStatementType.Lin.ToString(), MotionStatementType.Lin.ToString());
            yield return new AllowedValue(MotionStatementType.Circ.ToString(), MotionStatementType.Circ.ToString());
            yield break;
        }

        /// <summary>
        /// A PTP element may only stay PTP, while any other element may switch among LIN, CIRC and
        /// SPL. It never offers a change between PTP and the Cartesian types.
        /// </summary>
        private static IEnumerable<AllowedValue> GetAllowedSplineElementMotionTypes(MotionStatementType currentMotionType)
        {
            if (currentMotionType == MotionStatementType.Ptp)
            {
                yield return new AllowedValue(MotionStatementType.Ptp.ToString(), MotionStatementType.Ptp.ToString());
            }
            else
            {
                yield return new AllowedValue(MotionStatementType.Lin.ToString(), MotionStatementType.Lin.ToString());
                yield return new AllowedValue(MotionStatementType.Circ.ToString(), MotionStatementType.Circ.ToString());
                yield return new AllowedValue(MotionStatementType.Spl.ToString(), MotionStatementType.Spl.ToString());
            }

            yield break;
        }

        private IEnumerable<AdaptablePropertyDescriptor> CreateProperties()
        {
            // A statement with a parent path gets a reduced set with no motion-kind or blending
            // rows. Both branches add a relative-relation row only when IsRelative is set, and a
            // CIRC angle row only for CIRC, evaluated at build time.
            if (statement.ParentPath != null)
            {
                yield return PropertySetup.For(statement.GetProperty("MotionType")).WithDisplayName(Resources.Motion).SetAllowedValues(GetAllowedSplineElementMotionTypes(statement.MotionType));
                yield return PropertySetup.For("IsRelative", () => statement.IsRelative, v => statement.IsRelative = v).WithDisplayName(Resources.IsRelativeDisplayName);
                if (statement.IsRelative)
                {
                    yield return PropertySetup.For("RelativeMotionRelation", () => statement.RelativeMotionRelation, v => statement.RelativeMotionRelation = v).WithDisplayName(Resources.RelativeMotionRelationDisplayName).SetAllowedValues(GetAllowedRelativeMotionRelations());
                }

                if (statement.MotionType == MotionStatementType.Circ)
                {
                    yield return PropertySetup.For("CircAngle", () => statement.CircAngle, (String v) => statement.CircAngle = v).WithDisplayName(Resources.CircAngle).SetUnit("°");
                }
            }
            else
            {
                yield return PropertySetup.For(statement.GetProperty("MotionType")).WithDisplayName(Resources.Motion).SetAllowedValues(GetAllowedMotionTypes());
                yield return PropertySetup.For("MotionKind", () => statement.MotionKind, SetMotionKind).WithDisplayName(Resources.MotionKindDisplayName).SetAllowedValues(GetAllowedMotionKinds());
                yield return PropertySetup.For("IsRelative", () => statement.IsRelative, v => statement.IsRelative = v).WithDisplayName(Resources.IsRelativeDisplayName);
                if (statement.IsRelative)
                {
                    yield return PropertySetup.For("RelativeMotionRelation", () => statement.RelativeMotionRelation, v => statement.RelativeMotionRelation = v).WithDisplayName(Resources.RelativeMotionRelationDisplayName).SetAllowedValues(GetAllowedRelativeMotionRelations());
                }

                if (statement.MotionType == MotionStatementType.Circ)
                {
                    yield return PropertySetup.For("CircAngle", () => statement.CircAngle, (String v) => statement.CircAngle = v).WithDisplayName(Resources.CircAngle).SetUnit("°");
                }

                yield return PropertySetup.For(statement.GetProperty("Blending1")).WithDisplayName(Resources.Blending1DisplayName);
                yield return PropertySetup.For(statement.GetProperty("Blending2")).WithDisplayName(Resources.Blending2DisplayName);
            }

            // Point and frame rows follow the motion rows in both branches, so row order is motion
            // settings, then targets, then the assumed frames.
            foreach (AdaptablePropertyDescriptor prop in this.CreatePointProperties())
            {
                yield return prop;
            }

            foreach (AdaptablePropertyDescriptor prop2 in this.CreateFrameDataProperties())
            {
                yield return prop2;
            }

            yield break;
        }

        private IEnumerable<AdaptablePropertyDescriptor> CreatePointProperties()
        {
            yield return PropertySetup.For("POINTEXPRESSION", () => statement.CurrentPointExpression, this.SetTarget).WithDisplayName(Resources.PointExpressionDisplayName);
            if (statement.MotionType == MotionStatementType.Circ)
            {
                // Only CIRC motions have an auxiliary point, so the help-point row exists only for
                // them.
                yield return PropertySetup.For("HELPPOINTEXPRESSION", () => statement.CurrentHelpPointExpression, this.SetHelpTarget).WithDisplayName(Resources.HelpPointExpressionDisplayName);
            }

            yield break;
        }

        private IEnumerable<AdaptablePropertyDescriptor> CreateFrameDataProperties()
        {
            var point = statement.GetPoint();
            // Without a resolved point no frame rows are shown, since the assumed frames describe
            // that point.
            if (point == null)
            {
                yield break;
            }

            yield return PropertySetup.For("Tool", () => statement.CurrentTool?.Name ?? string.Empty).WithDisplayName(Resources.AssumedTool).SetReadOnly();
            // Joint positions carry no Cartesian frame, so only the tool is shown for them, while
            // base and external TCP appear just for Cartesian points.
            if (!point.IsJointsPosition())
            {
                yield return PropertySetup.For("Base", () => statement.CurrentBase?.Name ?? string.Empty).WithDisplayName(Resources.AssumedBase).SetReadOnly();
                yield return PropertySetup.For("ExternalTCP", statement.CurrentExternalTcp).WithDisplayName(Resources.AssumedExternalTcp).SetReadOnly();
            }

            yield break;
        }

        private void OnPropertyChanged(object sender, PropertyEventArgs e)
        {
            // These three properties decide which rows CreateProperties yields, so they need a
            // full rebuild. Any other change keeps the row set and only refreshes values.
            if (e.Property.Name == "MotionType" || e.Property.Name == "MotionKind" || e.Property.Name == "IsRelative")
            {
                this.ReloadProperties();
            }
            else
            {
                this.RefreshProperties();
            }
        }

        private void ReloadProperties()
        {
            this.properties.Clear();
            // Enumerates CreateProperties eagerly, so the conditions are evaluated against the
            // statement's state after the change.
            this.properties.AddRange(this.CreateProperties());
            EventHandler propertyCollectionChanged = this.PropertyCollectionChanged;
            if (propertyCollectionChanged == null)
            {
                return;
            }

            propertyCollectionChanged(this, EventArgs.Empty);
        }

        private void RefreshProperties()
        {
            // Notifications are skipped while the statement is invalid, which leaves the editor
            // showing the last values.
            if (!statement.IsValid)
            {
                return;
            }

            foreach (AdaptablePropertyDescriptor adaptablePropertyDescriptor in this.properties)
            {
                adaptablePropertyDescriptor.RaiseValueChanged();
            }
        }

        private void SetTarget(string krlExpression)
        {
            this.statement.SetPointByKrlExpression(krlExpression);
        }

        private void SetHelpTarget(string krlExpression)
        {
            this.statement.SetHelpPointByKrlExpression(krlExpression);
        }

        private static IEnumerable<AllowedValue> GetAllowedMotionKinds()
        {
            return new AllowedValue[]
            {
                new AllowedValue(MotionKind.Classic, "Classic"),
                new AllowedValue(MotionKind.Spline, "Spline")
            };
        }

        private static IEnumerable<AllowedValue> GetAllowedRelativeMotionRelations()
        {
            return new AllowedValue[]
            {
                new AllowedValue(RelativeMotionRelation.None, string.Empty),
                new AllowedValue(RelativeMotionRelation.Base, "#BASE"),
                new AllowedValue(RelativeMotionRelation.Tool, "#TOOL")
            };
        }

        private void SetMotionKind(MotionKind value)
        {
            // Writes the kind onto the statement first, then mirrors it to the robot's KRL
            // executor. The executor update is skipped when there is no robot or no executor.
            statement.SetEnumPropertyValue("MotionKind", value);

            var robot = statement.GetRobot();
            var executor = robot?.GetKrlExecutor();
            if (executor != null)
            {
                executor.ActiveMotionKind = value;
            }
        }
    }
}
