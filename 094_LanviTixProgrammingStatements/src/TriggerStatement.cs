/*
 * Models a KRL TRIGGER statement that fires an action either at a switching distance or at a path
 * offset. All values are named statement properties. GetProperties builds the editor's property
 * list from the current trigger type and the shape of the action. Changes to the type or the
 * action raise PropertyCollectionChanged so the editor rebuilds that list. ToString renders the
 * KRL text for whichever type is active. When the action assigns a constant-indexed $OUT element,
 * extra action and output-signal entries are added to the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.PropertyEditor;
using LanviTix.Programming.Statements.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Properties;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.DataModel;
using TelveVo.Create3D;

namespace LanviTix.Programming.Statements
{
    [PathElement("TRIGGER", "PATH", "DISTANCE")]
    [PythonIdentifier("Trigger")]
    public class TriggerStatement : LanviTixStatement, ICustomIcon, IPropertyProvider, INotifyPropertyCollectionChanged, ILanviTixPathElement
    {
        #region Public Properties

        public string IconName => IconNames.TriggerStatementIcon;

        public string DistanceExpression
        {
            get => this.GetPropertyValue("DistanceExpression", string.Empty);
            set => this.SetPropertyValue("DistanceExpression", value);
        }

        public string PathExpression
        {
            get => this.GetPropertyValue("PathExpression", string.Empty);
            set => this.SetPropertyValue("PathExpression", value);
        }

        public string TriggerAction
        {
            get => this.GetPropertyValue("TriggerAction", string.Empty);
            set => this.SetPropertyValue("TriggerAction", value);
        }

        public string TriggerDelay
        {
            get => this.GetPropertyValue("TriggerDelay", "0");
            set => this.SetPropertyValue("TriggerDelay", value);
        }

        /// <summary>
        /// The "-1" fallback is used only when the property is missing. OnCreated stores an empty
        /// string, which leaves PRIO out of the rendered text.
        /// </summary>
        public string TriggerPriority
        {
            get => this.GetPropertyValue("TriggerPriority", "-1");
            set => this.SetPropertyValue("TriggerPriority", value);
        }

        public TriggerType TriggerType
        {
            // Stored as a selection string and read back as the enum. Distance is the fallback
            // when the property is missing.
            get => this.GetEnumPropertyValue("TriggerType", TriggerType.Distance);
            set => this.SetEnumPropertyValue("TriggerType", value);
        }

        public bool TriggerOnStart
        {
            get => this.GetPropertyValue("TriggerOnStart", false);
            set => this.SetPropertyValue("TriggerOnStart", value);
        }

        public ILanviTixPathStatement ParentPath => this.GetParent<ILanviTixPathStatement>();

        /// <summary>
        /// Gives "TRIGGER" with "DISTANCE" or "PATH", which matches the names listed in the
        /// PathElement attribute.
        /// </summary>
        public PathElementType ElementType => new PathElementType("TRIGGER", TriggerType.ToString().ToUpperInvariant());

        #endregion

        #region Public Methods
        /// <summary>
        /// This is a lazy iterator, so ParentPath and TriggerType are read when a caller
        /// enumerates, not when the method is called. Inside a path statement the type selector is
        /// read-only, so the type can't be switched there.
        /// </summary>
        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            var triggerProperty = PropertySetup.For(GetProperty("TriggerType")).WithDisplayName(Resources.TriggerTypeDisplayName);

            if (ParentPath != null)
            {
                triggerProperty.SetReadOnly();
            }

            yield return triggerProperty;

            if (TriggerType == TriggerType.Distance)
            {
                foreach (var distanceProperty in GetDistanceTriggerProperties())
                {
                    yield return distanceProperty;
                }
            }
            else
            {
                foreach (var pathProperty in GetPathTriggerProperties())
                {
                    yield return pathProperty;
                }
            }

            // The action and output-signal entries are added only when the action parses as an
            // $OUT assignment with a single constant index. Either entry is skipped if its factory
            // returns null.
            if (IsTriggerActionOutputAssignment(out var actionIndex))
            {
                var actionConfiguration = ActionConfiguration.CreateActionConfiguration(this, actionIndex);
                if (actionConfiguration != null)
                {
                    yield return PropertySetup.For("ActionConfig", actionConfiguration);
                }

                var outputSignalInfo = OutputSignalInfo.CreateOutputSignalInfo(this, actionIndex);
                if (outputSignalInfo != null)
                {
                    yield return PropertySetup.For("OutputSignalInfo", outputSignalInfo);
                }
            }
        }

        public override string ToString()
        {
            if (TriggerType == TriggerType.Distance)
            {
                return GetDistanceDescription();
            }

            return GetPathDescription();
        }

        /// <summary>
        /// Event handlers aren't persisted, so a loaded statement has to re-subscribe here to keep
        /// refreshing the property list when the type or action changes.
        /// </summary>
        protected override void OnLoaded()
        {
            GetProperty(nameof(TriggerType)).PropertyChanged += (s, e) => UpdateUiProperties();
            GetProperty(nameof(TriggerAction)).PropertyChanged += (s, e) => UpdateUiProperties();

            base.OnLoaded();
        }

        protected override void OnCreated()
        {
            // The type is created as a string property restricted to the two enum names, and Path
            // is the initial value. That differs from the Distance fallback used in the getter.
            var triggerTypeProperty = CreateProperty(typeof(string), PropertyConstraintType.Selection, "TriggerType");
            var distance = TriggerType.Distance.ToString();
            var path = TriggerType.Path.ToString();
            triggerTypeProperty.AllowedValues.Add(new PropertyAllowedValue(distance, distance, distance));
            triggerTypeProperty.AllowedValues.Add(new PropertyAllowedValue(path, path, path));
            triggerTypeProperty.Value = path;

            CreateProperty(typeof(string), PropertyConstraintType.Normal, "DistanceExpression").Value = "1";
            CreateProperty(typeof(string), PropertyConstraintType.Normal, "PathExpression").Value = "0";
            CreateProperty(typeof(string), PropertyConstraintType.Normal, "TriggerDelay").Value = "0";
            var triggerActionProperty = CreateProperty(typeof(string), PropertyConstraintType.Normal, "TriggerAction");
            triggerActionProperty.Value = "$OUT[1]=TRUE";
            // This subscription and the one on the type property are made on the new property
            // objects, so a newly created statement refreshes its property list without needing
            // OnLoaded.
            triggerActionProperty.PropertyChanged += (s, e) => UpdateUiProperties();
            CreateProperty(typeof(string), PropertyConstraintType.Normal, "TriggerPriority").Value = "";
            CreateProperty(typeof(bool), PropertyConstraintType.Normal, "TriggerOnStart").Value = false;
            this.CreateComment();

            triggerTypeProperty.PropertyChanged += (s, e) => UpdateUiProperties();

            // Raised once at the end so listeners rebuild with the complete set of new properties.
            UpdateUiProperties();

            Name = Resources.Trigger;
            base.OnCreated();
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Example: "$OUT[1]=TRUE" gives true with index 1. "$IN[1]=TRUE", "$OUT[1,2]=TRUE", or
        /// text that fails to parse all give false. On those early exits index stays -1. For a
        /// non-constant index, the result is whatever TryGetConstantInteger reports.
        /// </summary>
        private bool IsTriggerActionOutputAssignment(out int index)
        {
            index = -1;
            try
            {
                var triggerAssignment = BelneVel.Krl2.Statements.FromString<IKrlAssignment>(TriggerAction);

                var outputName = "$OUT";
                // The variable name is compared ignoring case, so "$out" also matches.
                if (!string.Equals(outputName, triggerAssignment.IdReference.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    return false;
                }

                if (triggerAssignment.IdReference.Indices == null ||
                    triggerAssignment.IdReference.Indices.Count != 1)
                {
                    return false;
                }

                return triggerAssignment.IdReference.Indices[0].TryGetConstantInteger(out index);

            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Path triggers show the offset in mm, the ONSTART flag, the delay in ms, the action, and
        /// the priority, in that order. Distance triggers have no ONSTART entry.
        /// </summary>
        private IEnumerable<IPropertyDescriptor> GetPathTriggerProperties()
        {
            yield return PropertySetup.For(GetProperty("PathExpression"))
                .WithDisplayName(Resources.PathExpressionDisplayName)
                .WithDescription(Resources.PathExpressionDescription)
                .SetUnit("mm");

            yield return PropertySetup.For(GetProperty("TriggerOnStart"))
                .WithDisplayName(Resources.TriggerOnStartDisplayName);

            yield return PropertySetup.For(GetProperty("TriggerDelay"))
                .WithDisplayName(Resources.TriggerDelayDisplayName)
                .WithDescription(Resources.TriggerPathDelayDescription)
                .SetUnit("ms");
                
            yield return PropertySetup.For(GetProperty("TriggerAction"))
                .WithDisplayName(Resources.TriggerActionDisplayName);

            yield return PropertySetup.For(GetProperty("TriggerPriority"))
                .WithDisplayName(Resources.TriggerPriorityDisplayName);
        }

        private IEnumerable<IPropertyDescriptor> GetDistanceTriggerProperties()
        { 
            // A distance of exactly "0" or "1" (after trimming) is shown as a boolean toggle
            // instead of free text. Once the toggle is used, the value stays binary.
            if(IsDistanceExpressionBinary())
            {
                // The toggle is wired to the getter and setter below rather than to a stored
                // property, so it reads and writes DistanceExpression directly.
                yield return PropertySetup.For("BinaryDistanceExpression", 
                    GetBinaryDistanceExpression, 
                    SetBinaryDistanceExpression)
                    .WithDisplayName(Resources.OnStartDisplayName);
            }
            else
            {
                yield return PropertySetup.For(GetProperty("DistanceExpression"))
                    .WithDisplayName(Resources.DistanceExpressionDisplayName)
                    .WithDescription(Resources.DistanceExpressionDescription);
            }

            yield return PropertySetup.For(GetProperty("TriggerDelay"))
                .WithDisplayName(Resources.TriggerDelayDisplayName)
                .WithDescription(Resources.TriggerDistanceDelayDescription)
                .SetUnit("ms");

            yield return PropertySetup.For(GetProperty("TriggerAction"))
                .WithDisplayName(Resources.TriggerActionDisplayName);

            yield return PropertySetup.For(GetProperty("TriggerPriority"))
                .WithDisplayName(Resources.TriggerPriorityDisplayName);
        }

        private void SetBinaryDistanceExpression(bool onStart)
        {
            // A checked toggle maps to "0" and an unchecked one to "1", the reverse of the usual
            // boolean-to-number order.
            DistanceExpression = onStart ? "0" : "1";
        }

        private bool GetBinaryDistanceExpression()
        {
            // True only for "0", so any other text, including "1", reads as unchecked.
            return DistanceExpression?.Trim() == "0";
        }

        private bool IsDistanceExpressionBinary()
        {
            var trimmedExpression = DistanceExpression?.Trim();

            return trimmedExpression == "0" || trimmedExpression == "1";
        }

        private string GetDistanceDescription()
        {
            var builder = new System.Text.StringBuilder();
            // With the created defaults this gives "TRIGGER WHEN DISTANCE = 1 DELAY = 0 DO
            // $OUT[1]=TRUE".
            builder.Append($"TRIGGER WHEN DISTANCE = {DistanceExpression} DELAY = {TriggerDelay} DO {TriggerAction}");
            // A blank or whitespace-only priority leaves the PRIO clause out entirely. A priority
            // of "2" appends " PRIO = 2".
            if (!string.IsNullOrWhiteSpace(TriggerPriority))
            {
                builder.Append($" PRIO = {TriggerPriority}");
            }
            return builder.ToString();
        }

        private string GetPathDescription()
        {
            var builder = new System.Text.StringBuilder();
            // With the defaults this gives "TRIGGER WHEN PATH = 0 DELAY = 0 DO $OUT[1]=TRUE".
            // ONSTART is placed between the path value and DELAY.
            builder.Append($"TRIGGER WHEN PATH = {PathExpression}");
            if (TriggerOnStart)
            {
                builder.Append($" ONSTART");
            }

            builder.Append($" DELAY = {TriggerDelay} DO {TriggerAction}");
            if (!string.IsNullOrWhiteSpace(TriggerPriority))
            {
                builder.Append($" PRIO = {TriggerPriority}");
            }
            return builder.ToString();
        }

        private void UpdateUiProperties()
        {
            // The null-conditional call lets this run safely when nothing is subscribed.
            PropertyCollectionChanged?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region INotifyPropertyCollectionChanged

        /// <summary>
        /// Signals that the set of visible properties may have changed, not that a single value
        /// did. Subscribers are expected to call GetProperties again.
        /// </summary>
        public event EventHandler PropertyCollectionChanged;

        #endregion
    }
}
