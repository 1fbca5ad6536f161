/*
 * Holds one MADA parameter as a persistent named object with five fields: name, unit, an untyped
 * value, a tag for the value's type, and a group string. It also exposes nested subparameters as a
 * composition list. The five fields follow four paths with the same keys: the serialization
 * constructor and `GetObjectData`, and `OnReading` and `OnWriting` for the object store. Copying
 * uses `SetState`, which copies a field and raises a change event only when that field differs.
 * Nothing in this class checks that `ParameterValue` actually matches `ParameterValueType`, so
 * callers must keep the two consistent.
 */
using Syritia;
using Syritia.ObjectStore.DomainObjects;
using System;
using System.Runtime.Serialization;

namespace BelneVel.Atoms.KinematicMachine
{
    [Serializable]
    public class MadaParameter : NamedDomainObject, Syritia.Internal.ObjectStore.Data.IPersistentObject, IMadaParameter
    {
        /// <summary>
        /// Built once per process from the type's full name plus a fixed assembly name. Every
        /// instance returns this same string.
        /// </summary>
        private static readonly string TypeInfoString = string.Concat(typeof(MadaParameter).FullName, ", BelneVel.AtomsImpl");

        [Persistent]
        private string _ParameterName;

        [Persistent]
        private string _ParameterUnit;

        /// <summary>
        /// The value is typed as object so any kind of value can be stored. The setter does not
        /// check it against `_ParameterValueType`.
        /// </summary>
        [Persistent]
        private object _ParameterValue;

        [Persistent]
        private MadaParameterType _ParameterValueType;

        [Persistent]
        private string _ParameterGroup;

        [KeepImplementation]
        string Syritia.Internal.ObjectStore.Data.IPersistentObject.TypeInfo
        {
            get
            {
                return TypeInfoString;
            }
        }

        public MadaParameter()
        {
        }

        public MadaParameter(Syritia.Internal.ObjectStore.Model.AutomationRoot root, Syritia.Internal.ObjectStore.Model.AutomationComposite container, int id, string name, int index, short switches, Syritia.Internal.ObjectStore.Model.AutomationComposite parent)
            : base(root, container, id, name, index, switches, parent)
        {
        }

        public MadaParameter(Syritia.Internal.ObjectStore.Model.AutomationRoot root, string name, Syritia.Internal.ObjectStore.Model.InitializeArgs args)
            : base(root, name, args)
        {
        }

        public MadaParameter(MadaParameter original, Syritia.Internal.ObjectStore.Model.AutomationComposite parent, Syritia.Internal.ObjectStore.Model.CopyArguments args)
            : base(original, parent, args)
        {
            SetState(original);
        }

        public MadaParameter(MadaParameter original)
            : base(original)
        {
            SetState(original);
        }

        public MadaParameter(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _ParameterName = info.GetString("_ParameterName");
            _ParameterUnit = info.GetString("_ParameterUnit");
            // It is read back as object, matching the typed `AddValue` in `GetObjectData`, so the
            // runtime type stored there is what comes back.
            _ParameterValue = info.GetValue("_ParameterValue", typeof(object));
            _ParameterValueType = (MadaParameterType)info.GetValue("_ParameterValueType", typeof(MadaParameterType));
            _ParameterGroup = info.GetString("_ParameterGroup");
        }

        /// <summary>
        /// Gets or sets the name of the MADA parameter.
        /// </summary>
        public virtual string ParameterName
        {
            get { return _ParameterName; }
            set { base.SetField<string>("ParameterName", ref _ParameterName, value); }
        }

        /// <summary>
        /// Gets or sets the unit of the parameter value, or <see langword="null"/> if there is no such unit.
        /// </summary>
        public virtual string ParameterUnit
        {
            get { return _ParameterUnit; }
            set { base.SetField<string>("ParameterUnit", ref _ParameterUnit, value); }
        }

        /// <summary>
        /// Gets or sets the value of the parameter in a type specified by <see cref="ParameterValueType"/>.
        /// </summary>
        public virtual object ParameterValue
        {
            // The getter goes through `GetField` rather than returning the field directly. This is
            // the only property in this class that does so.
            get { return base.GetField<object>(_ParameterValue); }
            set { base.SetField<object>("ParameterValue", ref _ParameterValue, value); }
        }

        /// <summary>
        /// Gets or sets the type of the parameter value.
        /// </summary>
        public virtual MadaParameterType ParameterValueType
        {
            get { return _ParameterValueType; }
            set { base.SetField<MadaParameterType>("ParameterValueType", ref _ParameterValueType, value); }
        }

        /// <summary>
        /// Gets or sets a string defining which MADA parameters grouped together.
        /// </summary>
        public virtual string ParameterGroup
        {
            get { return _ParameterGroup; }
            set { base.SetField<string>("ParameterGroup", ref _ParameterGroup, value); }
        }

        /// <summary>
        /// Gets an enumeration of the subparameters inside this MADA parameter.
        /// </summary>
        public virtual IDomainObjectList<IMadaParameter> SubParameters
        {
            // No field of this class holds the subparameters. Each access returns a new wrapper
            // over the composition named "SubParameters" on this object.
            get { return new Syritia.Internal.ObjectStore.DomainObjects.CompositionList<IMadaParameter>(this, "SubParameters"); }
        }

        /// <summary>
        /// Gets actual interface type.
        /// </summary>
        public override System.Type InterfaceType
        {
            get
            {
                return typeof(IMadaParameter);
            }
        }

        public override Syritia.Internal.ObjectStore.Model.AutomationObject Clone()
        {
            return new MadaParameter(this);
        }

        protected override void SetState(Syritia.Internal.ObjectStore.Model.AutomationObject original)
        {
            base.SetState(original);
            SetState(original as MadaParameter);
        }

        private void SetState(MadaParameter original)
        {
            // For the string fields, `!=` compares content, so equal text is neither copied nor
            // reported as changed.
            if (_ParameterName != original._ParameterName)
            {
                _ParameterName = original._ParameterName;
                base.OnPropertyChanged("ParameterName");
            }
            if (_ParameterUnit != original._ParameterUnit)
            {
                _ParameterUnit = original._ParameterUnit;
                base.OnPropertyChanged("ParameterUnit");
            }
            // For object operands `!=` compares references. For example, two separately boxed
            // values of 5 are different references, so this branch still runs. It stores a
            // `CloneField` copy rather than sharing the original's value and raises a change
            // event.
            if (_ParameterValue != original._ParameterValue)
            {
                _ParameterValue = base.CloneField<object>(original._ParameterValue);
                base.OnPropertyChanged("ParameterValue");
            }
            // Enum values compare by value, so this check detects a real change in the type tag.
            if (_ParameterValueType != original._ParameterValueType)
            {
                _ParameterValueType = original._ParameterValueType;
                base.OnPropertyChanged("ParameterValueType");
            }
            if (_ParameterGroup != original._ParameterGroup)
            {
                _ParameterGroup = original._ParameterGroup;
                base.OnPropertyChanged("ParameterGroup");
            }
        }

        public override Syritia.Internal.ObjectStore.Model.AutomationObject Create(Syritia.Internal.ObjectStore.Model.AutomationRoot root, Syritia.Internal.ObjectStore.Model.AutomationComposite container, int id, string name, int index, short switches, Syritia.Internal.ObjectStore.Model.AutomationComposite parent)
        {
            return new MadaParameter(root, container, id, name, index, switches, parent);
        }

        public override Syritia.Internal.ObjectStore.Model.AutomationObject Create(Syritia.Internal.ObjectStore.Model.AutomationObject original, Syritia.Internal.ObjectStore.Model.AutomationComposite parent, Syritia.Internal.ObjectStore.Model.CopyArguments args)
        {
            return new MadaParameter((MadaParameter)original, parent, args);
        }

        public override Syritia.Internal.ObjectStore.Model.AutomationObject Create(Syritia.Internal.ObjectStore.Model.AutomationRoot root, string name, Syritia.Internal.ObjectStore.Model.InitializeArgs args)
        {
            return new MadaParameter(root, name, args);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // These keys must match those read at the top of the deserializing constructor.
            info.AddValue("_ParameterName", _ParameterName);
            info.AddValue("_ParameterUnit", _ParameterUnit);
            // The declared type is passed as object so that it matches the `GetValue` call in the
            // deserializing constructor.
            info.AddValue("_ParameterValue", _ParameterValue, typeof(object));
            info.AddValue("_ParameterValueType", _ParameterValueType);
            info.AddValue("_ParameterGroup", _ParameterGroup);
        }

        protected override void OnReading(Syritia.Internal.ObjectStore.Data.IFieldReader reader)
        {
            base.OnReading(reader);
            // The object-store keys reuse the serialization key names and must match those in
            // `OnWriting`.
            _ParameterName = reader.ReadValue<string>("_ParameterName");
            _ParameterUnit = reader.ReadValue<string>("_ParameterUnit");
            _ParameterValue = reader.ReadValue<object>("_ParameterValue");
            _ParameterValueType = reader.ReadValue<MadaParameterType>("_ParameterValueType");
            _ParameterGroup = reader.ReadValue<string>("_ParameterGroup");
        }

        protected override void OnWriting(Syritia.Internal.ObjectStore.Data.IFieldWriter writer)
        {
            base.OnWriting(writer);
            // The write keys mirror `OnReading`, so a renamed key must change in both places.
            writer.Write("_ParameterName", _ParameterName);
            writer.Write("_ParameterUnit", _ParameterUnit);
            writer.Write("_ParameterValue", _ParameterValue);
            writer.Write("_ParameterValueType", _ParameterValueType);
            writer.Write("_ParameterGroup", _ParameterGroup);
        }
    }
}
