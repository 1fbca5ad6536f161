/*
 * Builds the property-editor rows for one robot position frame and keeps them in step with it. The
 * constructor creates each descriptor once (name, status, turn, parts, KRL text, robot and
 * external joints) and only then subscribes to a PositionObserver. GetProperties yields those
 * descriptors in a fixed order after a fresh position-matrix row. Setters write into the position
 * and then call Refresh, which re-raises value changes, may move the active robot to the
 * selection, and updates simulation and rendering. Observer changes that alter which rows exist
 * raise PropertyCollectionChanged on the dispatcher; Dispose detaches the observer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using LanviTix.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Programs.Observer;
using LanviTix.Programming.PropertyEditor.Editors;
using LanviTix.Programming.Ui.Converters;
using LanviTix.Programming.Ui.Validations;
using BelneVel.Krl2.DataModel;
using TelveVo.Create3D;
using Resources = LanviTix.Programming.Properties.Resources;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.PropertyEditor.Resolvers
{
    internal partial class PositionFrameProperties : IPropertyBox
    {
        /// <summary>
        /// The frame that every descriptor below reads from and writes to.
        /// </summary>
        private readonly IPositionFrame position;
        private readonly PositionObserver observer;
        /// <summary>
        /// Null when the position has no "Name" property; GetProperties still yields it as is.
        /// </summary>
        private readonly IPropertyDescriptor nameProperty;
        /// <summary>
        /// Null when the position has no "Configuration" property, which is why Refresh uses a
        /// null-conditional call on it.
        /// </summary>
        private readonly PropertyDescriptor<string> statusProperty;
        private readonly PropertyDescriptor<string> turnProperty;
        private readonly PropertyDescriptor<List<SelectableValue>> partsProperty;
        private readonly PropertyDescriptor<string> krlTextProperty;
        /// <summary>
        /// Empty for Cartesian positions, because CreateRobotJointProperties yields nothing unless
        /// the position is a joints position.
        /// </summary>
        private readonly List<SimPropertyDescriptor> robotJointProperties;
        private readonly List<SimPropertyDescriptor> externalKinematicJointProperties;
        /// <summary>
        /// Case-insensitive, so a property named "a1" matches as well as "A1".
        /// </summary>
        private static readonly HashSet<string> RobotJointPropertyNames = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase) { "A1", "A2", "A3", "A4", "A5", "A6" };
        private static readonly HashSet<string> ExternalJointPropertyNames = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase) { "E1", "E2", "E3", "E4", "E5", "E6" };
        private bool disposed;

        /// <summary>
        /// Joint-versus-Cartesian choices (parts list, KRL format, robot joint rows) are fixed here
        /// from the position's state at construction.
        /// </summary>
        public PositionFrameProperties(IPositionFrame position)
        {
            this.position = position;
            this.nameProperty = this.CreateNameProperty();
            this.statusProperty = this.CreateStatusProperty();
            this.turnProperty = this.CreateTurnProperty();
            this.partsProperty = this.CreatePartsProperty();
            this.krlTextProperty = this.CreateKrlTextProperty();
            // Copying into a list runs the lazy iterator once, so later enumerations reuse the
            // same descriptors instead of creating new ones.
            this.robotJointProperties = new List<SimPropertyDescriptor>(this.CreateRobotJointProperties());
            this.externalKinematicJointProperties = new List<SimPropertyDescriptor>(this.CreateExternalKinematicJointProperties());
            // Subscribed last so that OnPositionChanged never runs before the descriptors it
            // refreshes exist.
            this.observer = new PositionObserver(position);
            this.observer.Changed += this.OnPositionChanged;
        }

        public event EventHandler? PropertyCollectionChanged;

        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            // A new position-matrix value, with its services resolved from IoC, is created on
            // every enumeration rather than cached.
            yield return PropertySetup.For<PositionMatrixValue>("PositionMatrix", new PositionMatrixValue(IoC.Get<IManipulateViewModel>(), IoC.Get<ITranslationRotationService>()));
            yield return this.nameProperty;
            yield return this.statusProperty;
            yield return this.turnProperty;
            yield return this.partsProperty;
            foreach (SimPropertyDescriptor property in this.robotJointProperties)
            {
                yield return property;
            }

            foreach (SimPropertyDescriptor property in this.externalKinematicJointProperties)
            {
                yield return property;
            }

            yield return this.krlTextProperty;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The guard makes repeated Dispose calls harmless; the flag is set even when disposing
            // is false.
            if (!this.disposed && disposing)
            {
                this.observer.Changed -= this.OnPositionChanged;
                this.observer.Dispose();
            }

            this.disposed = true;
        }

        /// <summary>
        /// Returns an error message or null when valid. Character checks run before the length
        /// check, so "1P" fails on its first character, "P-1" on a later one, and only a
        /// 25-character name made of valid characters reports the length error.
        /// </summary>
        private static string? IsValidVariableName(object value)
        {
            var name = (string)value;
            if (string.IsNullOrWhiteSpace(name))
            {
                return Resources.PointNameMustNotBeEmpty;
            }

            if (!IsValidStartCharacter(name[0], allowDigit: false))
            {
                return Resources.PointNameContainsInvalidCharacters;
            }

            if (name.Skip(1).Any(character => !IsValidStartCharacter(character, allowDigit: true)))
            {
                return Resources.PointNameContainsInvalidCharacters;
            }

            if (name.Length > 24)
            {
                return Resources.PointNameToLong;
            }

            return null;
        }

        private static bool IsValidStartCharacter(char character, bool allowDigit)
        {
            // Letters, underscore and dollar are allowed anywhere; digits only when allowDigit is
            // true, i.e. after the first character.
            return char.IsLetter(character) || character == '_' || character == '$' || (allowDigit && char.IsDigit(character));
        }

        /// <summary>
        /// Blank text is accepted because SetKrlE6Axis turns it into an empty KrlE6Axis; any other
        /// text is valid only if parsing throws no exception.
        /// </summary>
        private static string? IsValidKrlE6Axis(object arg)
        {
            if (string.IsNullOrWhiteSpace((string)arg))
            {
                return null;
            }

            try
            {
                var _ = KrlE6Axis.FromString((string)arg);
                return null;
            }
            catch (Exception)
            { }

            return Resources.InvalidKrlPosition;
        }

        /// <summary>
        /// Same rule as IsValidKrlE6Axis, applied to the Cartesian KRL format that SetKrlE6Pos
        /// parses.
        /// </summary>
        private static string? IsValidKrlE6Pos(object arg)
        {
            if (string.IsNullOrWhiteSpace((string)arg))
            {
                return null;
            }

            try
            {
                var _ = KrlE6Pos.FromString((string)arg);
                return null;
            }
            catch (Exception)
            { }

            return Resources.InvalidKrlPosition;
        }

        private static void JogToSelectedPosition()
        {
            var teachContext = IoC.Get<ITeachContext>();
            var selectionManager = IoC.Get<ISelectionManager>();

            // Moves the robot only in Jog mode and only when the active robot target has a
            // controller.
            if (IoC.Get<IManipulateViewModel>().ActiveManipulationMode != ManipulationMode.Jog || teachContext.ActiveRobotTarget?.RobotController is null)
            {
                return;
            }

            // A selected position frame wins over a selected statement; in either case the last
            // item of that selection is used.
            var selectedObject = selectionManager.GetSelected<IPositionFrame>() is not null
                ? selectionManager.GetSelection<IPositionFrame>().LastOrDefault()
                : selectionManager.GetSelected<IStatement>() is not null
                    ? (object?)selectionManager.GetSelection<IStatement>().LastOrDefault()
                    : null;

            if (selectedObject is not null)
            {
                teachContext.ActiveRobotTarget.MoveToItem(selectedObject);
            }
        }

        /// <summary>
        /// Decides whether a property change alters the set of rows, not just their values. "Name"
        /// always does; "IsJointsPosition" does on a manual change, when added with value true, or
        /// when removed; all other names and a null property do not.
        /// </summary>
        private static bool IsFullRefreshRequired(PropertyChangeType changeType, IProperty? property)
        {
            if (property is null)
            {
                return false;
            }

            switch (property.Name)
            {
                case "Name":
                    return true;
                case "IsJointsPosition":
                    {
                        if (changeType is PropertyChangeType.ValueChangedManual)
                        {
                            return true;
                        }

                        // Only "IsJointsPosition" reaches the checks below. Example: added with
                        // value false gives false, and removed gives true.
                        break;
                    }

                default:
                    return false;
            }

            if (changeType is PropertyChangeType.PropertyAdded && property.Value is true)
            {
                return true;
            }

            return changeType is PropertyChangeType.PropertyRemoved;
        }

        private IPropertyDescriptor? CreateNameProperty()
        {
            var namedProperty = this.position.GetProperty("Name");
            if (namedProperty is null)
            {
                return null;
            }

            // Snapshot of the other positions' names taken once when the descriptor is built,
            // compared without regard to case, so "p1" collides with "P1".
            var existingNames = this.position.Program is not null
                ? this.position.Program.Positions
                .Where(p => p != this.position)
                .Select(p => p.Name)
                .ToHashSet(StringComparer.OrdinalIgnoreCase)
                : new HashSet<string>();
            return PropertySetup.For(namedProperty)
                .WithDisplayName(Resources.Name)
                .WithDeactivatedMultiSelectionSupport()
                .AddValidation(value => existingNames.Contains((string)value) ? Resources.PointNameAlreadyExists : null)
                .AddValidation(IsValidVariableName);
        }

        private PropertyDescriptor<string>? CreateStatusProperty()
        {
            var configurationProperty = this.position.GetProperty("Configuration");
            if (configurationProperty is null)
            {
                return null;
            }

            // The getter casts the configuration value to string; the setter goes through
            // SetStatus so the position is recomputed after the change.
            return PropertySetup.For("Status", () => (string)configurationProperty.Value!, v => this.SetStatus(v, configurationProperty))
                .WithDisplayName(Resources.StatusCaption)
                .SetEditorType(typeof(StatusItemEditor))
                .SetAllowedValues(configurationProperty.AllowedValues.Select(a => new AllowedValue(a.Value, string.IsNullOrEmpty(a.LocalizedName) ? a.Name : a.LocalizedName)));
        }

        private PropertyDescriptor<string> CreateTurnProperty()
        {
            // Turn is not stored separately: the getter derives it from the current joint values
            // and the setter adjusts those joints.
            return PropertySetup.For("Turn", () => TurnByte.FromJoints(this.position.JointValues).Value.ToString(), this.SetTurn)
                .WithDisplayName(Resources.TurnCaption)
                .SetTextExtender(TurnToBitStringConverter.ConvertToBitString)
                .AddValidation(TurnValidationRule.Validate);
        }

        private PropertyDescriptor<List<SelectableValue>> CreatePartsProperty()
        {
            return PropertySetup.For("PositionParts", this.GetSelectableParts, this.SetSelectedParts)
                .WithDisplayName(Resources.PositionPartsCaption)
                .UseMultiSelectComboBox();
        }

        /// <summary>
        /// Builds the multi-select list from the position's part flags: A1–A6 for joints positions,
        /// X, Y, Z, A, B, C, Status and Turn otherwise, and E1–E6 in both cases, each ticked when
        /// its flag is set.
        /// </summary>
        private List<SelectableValue> GetSelectableParts()
        {
            var selectablePart = new List<SelectableValue>();
            var positionParts = this.position.GetPositionParts();
            if (this.position.IsJointsPosition())
            {
                selectablePart.Add(new SelectableValue(PositionParts.A1, "A1", positionParts.HasFlag(PositionParts.A1)));
                selectablePart.Add(new SelectableValue(PositionParts.A2, "A2", positionParts.HasFlag(PositionParts.A2)));
                selectablePart.Add(new SelectableValue(PositionParts.A3, "A3", positionParts.HasFlag(PositionParts.A3)));
                selectablePart.Add(new SelectableValue(PositionParts.A4, "A4", positionParts.HasFlag(PositionParts.A4)));
                selectablePart.Add(new SelectableValue(PositionParts.A5, "A5", positionParts.HasFlag(PositionParts.A5)));
                selectablePart.Add(new SelectableValue(PositionParts.A6, "A6", positionParts.HasFlag(PositionParts.A6)));
            }
            else
            {
                selectablePart.Add(new SelectableValue(PositionParts.X, "X", positionParts.HasFlag(PositionParts.X)));
                selectablePart.Add(new SelectableValue(PositionParts.Y, "Y", positionParts.HasFlag(PositionParts.Y)));
                selectablePart.Add(new SelectableValue(PositionParts.Z, "Z", positionParts.HasFlag(PositionParts.Z)));
                selectablePart.Add(new SelectableValue(PositionParts.A, "A", positionParts.HasFlag(PositionParts.A)));
                selectablePart.Add(new SelectableValue(PositionParts.B, "B", positionParts.HasFlag(PositionParts.B)));
                selectablePart.Add(new SelectableValue(PositionParts.C, "C", positionParts.HasFlag(PositionParts.C)));
                selectablePart.Add(new SelectableValue(PositionParts.Status, Resources.StatusCaption, positionParts.HasFlag(PositionParts.Status)));
                selectablePart.Add(new SelectableValue(PositionParts.Turn, Resources.TurnCaption, positionParts.HasFlag(PositionParts.Turn)));
            }

            selectablePart.Add(new SelectableValue(PositionParts.E1, "E1", positionParts.HasFlag(PositionParts.E1)));
            selectablePart.Add(new SelectableValue(PositionParts.E2, "E2", positionParts.HasFlag(PositionParts.E2)));
            selectablePart.Add(new SelectableValue(PositionParts.E3, "E3", positionParts.HasFlag(PositionParts.E3)));
            selectablePart.Add(new SelectableValue(PositionParts.E4, "E4", positionParts.HasFlag(PositionParts.E4)));
            selectablePart.Add(new SelectableValue(PositionParts.E5, "E5", positionParts.HasFlag(PositionParts.E5)));
            selectablePart.Add(new SelectableValue(PositionParts.E6, "E6", positionParts.HasFlag(PositionParts.E6)));

            return selectablePart;
        }

        /// <summary>
        /// ORs the flags of the ticked entries together; with nothing ticked the position gets
        /// PositionParts.None.
        /// </summary>
        private void SetSelectedParts(List<SelectableValue> selectableValues)
        {
            var positionParts = PositionParts.None;
            foreach (var selectableValue in selectableValues
                .Where(c => c.IsSelected))
            {
                positionParts |= ((PositionParts)selectableValue.Value);
            }

            this.position.SetPositionParts(positionParts);
            this.Refresh();
        }


        /// <summary>
        /// Both variants pass the current part mask to the KRL conversion, so the text follows the
        /// parts chosen in the parts list; a null conversion result shows as null text.
        /// </summary>
        private PropertyDescriptor<string> CreateKrlTextProperty()
        {
            if (this.position.IsJointsPosition())
            {
                return PropertySetup.For("KRL", () => this.position.ToKrlModelJoints(this.position.GetPositionParts())?.ToString(), this.SetKrlE6Axis)
                    .WithDisplayName("KRL")
                    .AddValidation(IsValidKrlE6Axis);
            }

            return PropertySetup.For("KRL", () => this.position.ToKrlModelPos(this.position.GetPositionParts())?.ToString(), this.SetKrlE6Pos)
                .WithDisplayName("KRL")
                .AddValidation(IsValidKrlE6Pos);
        }

        private IEnumerable<SimPropertyDescriptor> CreateRobotJointProperties()
        {
            if (!this.position.IsJointsPosition())
            {
                yield break;
            }

            // Entries that are null or have no name are skipped before the name lookup.
            foreach (var property in this.position.Properties)
            {
                if (property is null or { Name: null })
                {
                    continue;
                }

                if (RobotJointPropertyNames.Contains(property.Name))
                {
                    yield return new RobotJointProperty(property, this.position);
                }
            }
        }

        /// <summary>
        /// Only visible E1–E6 properties get rows, shown with six decimals.
        /// </summary>
        private IEnumerable<SimPropertyDescriptor> CreateExternalKinematicJointProperties()
        {
            foreach (var property in
                from p in this.position.Properties
                where p.IsVisible
                where ExternalJointPropertyNames.Contains(p.Name)
                select p)
            {
                yield return PropertySetup.For(property)
                    .SetStringFormat("0.000000")
                    .OnPropertyValueChanged(() =>
                    {
                        // After an external axis value changes, the position is recomputed through
                        // the controller before the rows are refreshed.
                        this.RefillPosition();
                        this.Refresh();
                    });
            }
        }

        /// <summary>
        /// The observer's events are marshalled onto the WPF application dispatcher: an initial
        /// statement refreshes values synchronously, while a change that alters the row set is
        /// raised asynchronously.
        /// </summary>
        private void OnPositionChanged(object sender, PositionChangedEventArgs e)
        {
            if (e.ChangeType is PositionChangeType.InitialStatement)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(this.Refresh);
            }
            else if (e.ChangeType is PositionChangeType.Property && IsFullRefreshRequired(e.PropertyChangeType, e.Property))
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(
                    new Action(() => this.PropertyCollectionChanged?.Invoke(this, EventArgs.Empty)));
            }
        }

        /// <summary>
        /// Re-raises the value-changed notifications on the rows whose values depend on other
        /// fields, then pushes the change to the robot, statement handlers, simulation and
        /// renderer.
        /// </summary>
        private void Refresh()
        {
            this.statusProperty?.RaiseValueChanged();
            this.turnProperty.RaiseValueChanged();
            this.krlTextProperty.RaiseValueChanged();
            this.partsProperty.RaiseValueChanged();
            foreach (var robotJointProperty in this.robotJointProperties)
            {
                robotJointProperty.RaiseValueChanged();
            }

            // Help points never trigger a jog of the robot.
            if (!this.position.IsHelpPoint())
            {
                JogToSelectedPosition();
            }

            this.UpdateStatementProcessHandlers(this.position.Statements);
            IoC.Get<IApplication>().Simulation.Update();
            IoC.Get<IRenderService>().RequestRender();
        }

        private void SetStatus(string value, IProperty configurationProperty)
        {
            // The raw configuration is written first; RefillPosition then recomputes the rest of
            // the position from it.
            configurationProperty.Value = value;
            this.RefillPosition();
            this.Refresh();
        }

        private void SetTurn(string turnString)
        {
            var turnByte = TurnByte.Parse(turnString);
            // The current joint values are copied into an array and adjusted by the controller to
            // match the parsed turn before being written back.
            this.position.SetJoints(turnByte.GetAdjustedJointValues(this.position.JointValues.ToArray(), this.position.Controller));
            this.Refresh();
        }

        private void SetKrlE6Pos(string value)
        {
            // Blank input resets the position to an empty KrlE6Pos instead of being parsed.
            var e6pos = string.IsNullOrWhiteSpace(value) ? new KrlE6Pos() : KrlE6Pos.FromString(value);
            this.position.FillPosition(e6pos);
            this.Refresh();
        }

        private void SetKrlE6Axis(string value)
        {
            var e6axis = string.IsNullOrWhiteSpace(value) ? new KrlE6Axis() : KrlE6Axis.FromString(value);
            this.position.FillPosition(e6axis);
            this.Refresh();
        }

        private void RefillPosition()
        {
            // Without a statement or a controller there is nothing to recompute, so the position
            // is left unchanged.
            if (this.position.Statement is null || this.position.Controller is null)
            {
                return;
            }

            var statement = this.position.Statement;

            // A temporary controller target, disposed by the using declaration, is filled from the
            // position and then written back into it, so the position is brought back into line
            // with the controller's view of it.
            using var motionTarget = this.position.Controller.CreateTarget();
            motionTarget.FillTargetFromPosition(statement, this.position, null, null, false);
            motionTarget.FillPositionFromTarget(statement, this.position, true);
        }
    }
}
