using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl.CodeGeneration.PredefinedDataTypes;

namespace BelneVel.Krl.CodeGeneration.KrlDataTypes
{
    /// <summary>
    /// This Class represents any KRL Array.
    /// </summary>
    /// <typeparam name="T">Type parameter of the Array</typeparam>
    public class KrlArrayClass<T> : KrlComposedCustomTypeClass, IKrlArray<T>, INonGenericKrlArray where T : KrlVariableBaseClass, new()
    {
        /// <summary>
        /// Only the int overload of InitializeArrayLength checks this limit.
        /// </summary>
        private const int MaxArrayDimensions = 3;
        private Array containedArray;
        private int[] indexLengths;
        private bool fireChangedEventEnabled = true;

        private T typeDefiningElement;

        /// <summary>
        /// Creates an empty Array (without any specified lengths)
        /// </summary>
        public KrlArrayClass()
        {
            InitializeArrayLength(0);
            SetTypeDefiningElement();
        }

        /// <summary>
        /// Create a new Array of a name and give the array the length of the template
        /// </summary>
        /// <param name="name">The name of the Array</param>
        /// <param name="template">The Template for this array (to create the array's length)</param>
        public KrlArrayClass(string name, KrlArrayClass<T> template) : base(name)
        {
            // Copies the lengths only, not the elements. The defining element is shared by
            // reference with the template.
            InitializeArrayLength(template.IndexLengths);

            if (template.TypeDefiningElement != null)
            {
                TypeDefiningElement = template.TypeDefiningElement;
            }
        }

        #region Constructors

        /// <summary>
        /// Creates an n-dimensional array of type T
        /// </summary>
        /// <param name="name">The name of the Array</param>
        /// <param name="lengths">n-Parameters for the length of all dimensions (e.g. for int[3][2] lengths would be 3,2)</param>
        public KrlArrayClass(string name, params uint[] lengths) : base(name)
        {
            InitializeArrayLength(lengths);
            SetTypeDefiningElement();
        }

        /// <summary>
        /// Creates an n-dimensional array of type T
        /// </summary>
        /// <param name="name">The name of the Array</param>
        /// <param name="lengths">n-Parameters for the length of all dimensions (e.g. for int[3][2] lengths would be 3,2)</param>
        public KrlArrayClass(string name, params int[] lengths) : base(name)
        {
            InitializeArrayLength(lengths);
            SetTypeDefiningElement();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the length of the array
        /// </summary>
        public int Length => ContainedArray.Length;

        /// <summary>
        /// Get Or Set the type defining element.
        /// This element represent the type of this array.
        /// </summary>
        public T TypeDefiningElement
        {
            get { return typeDefiningElement; }
            set
            {
                typeDefiningElement = value;
                if (typeDefiningElement != null)
                {
                    TypeName = typeDefiningElement.TypeName;

                    // Enumeration elements are put to their default value before they are used as
                    // the array's type.
                    if (typeDefiningElement is KrlEnumerationClass)
                    {
                        (typeDefiningElement as KrlEnumerationClass).SetDefaultValue();
                    }
                    InitializeDefaults(0, new List<int>());
                }
                FireValueChanged();
            }
        }

        /// <summary>
        /// Returns the index lengths used in this array creation.
        /// </summary>
        public int[] IndexLengths => indexLengths;

        /// <summary>
        ///  The contained generic array
        /// </summary>
        protected Array ContainedArray => containedArray;

        /// <summary>
        /// Define if the Changed Event of the array and all it's included variables is fired
        /// </summary>
        protected bool FireChangedEventEnabled
        {
            get { return fireChangedEventEnabled; }
            set { fireChangedEventEnabled = value; }
        }

        #region Indexers

        /// <summary>
        /// Indexer for one-dimensional arrays
        /// </summary>
        /// <param name="i">the index</param>
        public virtual T this[int i]
        {
            get { return GetValue(i); }
            set { SetValue(value, i); }
        }

        /// <summary>
        /// Indexer for two-dimensional arrays
        /// </summary>
        /// <param name="index1">first index</param>
        /// <param name="index2">second index</param>
        public virtual T this[int index1, int index2]
        {
            get { return GetValue(index1, index2); }
            set { SetValue(value, index1, index2); }
        }

        /// <summary>
        /// Indexer for three-dimensional arrays
        /// </summary>
        /// <param name="index1">first index</param>
        /// <param name="index2">second index</param>
        /// <param name="index3">third index</param>
        public virtual T this[int index1, int index2, int index3]
        {
            get { return GetValue(index1, index2, index3); }
            set { SetValue(value, index1, index2, index3); }
        }

        /// <summary>
        /// Indexer for n-dimensional arrays
        /// </summary>
        /// <param name="indices">All required indices</param>
        public virtual T this[params int[] indices]
        {
            get { return GetValue(indices); }
            set { SetValue(value, indices); }
        }

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Creates a new Instance of an KrlArray. This Instance has the same Array lengths as this.
        /// </summary>
        /// <typeparam name="TU">The type parameter has to be KrlArrayClass<typeparamref name="T"/>. Any other Type is not allowed.</typeparam>
        /// <param name="variableName">The name of the instance</param>
        /// <returns>A new instance (type=KrlArrayClass<typeparamref name="T"/>) with the same lengths.</returns>
        public override TU GetNewInstance<TU>(string variableName)
        {
            // This type or one of its base types is allowed, so a subclass passed as TU is rejected.
            if (!typeof(TU).IsAssignableFrom(typeof(KrlArrayClass<T>)))
            {
                throw new InvalidCastException(string.Format("Type {0} not allowed. Only {1} is allowed.", typeof(TU),
                    GetType()));
            }
            return new KrlArrayClass<T>(variableName, this) as TU;
        }

        /// <summary>
        /// Creates a new Instance of an KrlArray. This Instance has the same Array lengths as this.
        /// </summary>
        /// <param name="variableName">The name of the instance</param>
        /// <returns>A new instance (type=KrlArrayClass<typeparamref name="T"/>) with the same lengths.</returns>
        public override KrlComposedCustomTypeClass GetNewInstance(string variableName)
        {
            return new KrlArrayClass<T>(variableName, this);
        }

        /// <summary>
        /// Get the value at indices
        /// </summary>
        /// <param name="indices">All indices to get the values from</param>
        /// <returns>The value</returns>
        public object GetValueAt(params int[] indices)
        {
            return this[indices];
        }

        /// <summary>
        /// Get the Type of all objects in this array
        /// </summary>
        /// <returns>The Type as T</returns>
        public Type GetArrayType()
        {
            return typeof (T);
        }

        /// <summary>
        /// Returns a bool indicating that the KrlVariableBaseClass is of the same type as "this".
        /// For arrays, IsTypeOf() returns true on the condition that both arrays have
        /// the same total length and the same type defining element.
        /// </summary>
        public override bool IsTypeOf(KrlVariableBaseClass otherVariable)
        {
            var otherArray = otherVariable as KrlArrayClass<T>;
            if (otherArray == null)
            {
                return false;
            }
            // Compares total element counts, so 2x3 and 3x2 arrays both count as 6 and pass this
            // check.
            if (Length != otherArray.Length)
            {
                return false;
            }

            if (TypeDefiningElement == null)
            {
                if (otherArray.TypeDefiningElement != null)
                {
                    return false;
                }
                return true;
            }
            if (otherArray.TypeDefiningElement == null)
            {
                return false;
            }

            if (!TypeDefiningElement.IsTypeOf(otherArray.TypeDefiningElement))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reset this object to his default values
        /// </summary>
        public override void Reset()
        {
            // Events are suppressed during the per-element resets so that one event is raised at
            // the end. Slots never filled are null and are skipped.
            FireChangedEventEnabled = false;
            var enumerator = containedArray.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var varClass = enumerator.Current as KrlVariableBaseClass;
                varClass?.Reset();
            }
            FireChangedEventEnabled = true;
            FireValueChanged();
        }

        /// <summary>
        /// Returns a snapshot. Slots not yet created come out as null because no lazy creation
        /// happens here.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            var enumerable = new List<T>();
            foreach (var variable in containedArray)
            {
                enumerable.Add(variable as T);
            }
            return enumerable.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return containedArray.GetEnumerator();
        }

        protected override void FireValueChanged()
        {
            // While disabled, both HasChanged and the event are skipped.
            if (!FireChangedEventEnabled)
            {
                return;
            }
            HasChanged = true;
            base.FireValueChanged();
        }

        protected void InitializeDefaults(int depth, List<int> previousIndices)
        {
        }

        private T GetValue(params int[] indices)
        {
            // Elements are created lazily on first read, so a read stores a new element and
            // subscribes to it.
            if (ContainedArray.GetValue(indices) == null)
            {
                InitializeDefaultValue(indices);
            }
            return ContainedArray.GetValue(indices) as T;
        }

        private void InitializeDefaultValue(int[] indices)
        {
            // Restores the previous state, because this can run inside Reset or SetString, which
            // have already disabled events.
            var oldFireChangedState = FireChangedEventEnabled;
            FireChangedEventEnabled = false;
            T variableClass;
            // determine which TypeDefiningInstance should be used for generating a new TypeDefiningInstance
            if (typeof(T).Equals(typeof(KrlEnumerationClass)))
            {
                // A new enumeration copies the defining element's current value. A struct is built
                // from the defining struct as its template. Other types need the new() constraint.
                variableClass = new KrlEnumerationClass(string.Empty, typeDefiningElement as KrlEnumerationClass) as T;
                (variableClass as KrlEnumerationClass).Value = (typeDefiningElement as KrlEnumerationClass).Value;
            }
            else if (typeof(T).Equals(typeof(KrlStructClass)))
            {
                variableClass = new KrlStructClass(string.Empty, typeDefiningElement as KrlStructClass) as T;
            }
            else
            {
                variableClass = new T();
            }
            // Goes through the indexer so the element's change handler is attached. No event is
            // raised because events are disabled.
            this[indices] = variableClass;
            FireChangedEventEnabled = oldFireChangedState;
        }

        private void InitializeArrayLength(params uint[] lengths)
        {
            int[] lowerBounds = new int[lengths.Length];
            indexLengths = new int[lengths.Length];
            for (int index = 0; index < lengths.Length; index++)
            {
                // KRL indices start at 1. For example, lengths 3,2 give valid indices [1..3,
                // 1..2].
                lowerBounds[index] = 1;
                indexLengths[index] = (int)lengths[index];
            }
            containedArray = Array.CreateInstance(typeof(T), indexLengths, lowerBounds);
        }

        private void InitializeArrayLength(params int[] lengths)
        {
            if (lengths.Length > MaxArrayDimensions)
            {
                throw new InvalidOperationException(string.Format("Dimension of the array is to high (Max. Dimension: {0} ", MaxArrayDimensions));
            }
            int[] lowerBounds = new int[lengths.Length];
            indexLengths = new int[lengths.Length];
            for (int index = 0; index < lengths.Length; index++)
            {
                lowerBounds[index] = 1;
                indexLengths[index] = lengths[index];
            }
            containedArray = Array.CreateInstance(typeof(T), indexLengths, lowerBounds);
        }

        /// <summary>
        /// Set the TypeDefiningElement, if @type is supported (not for KrlStructClass or KrlEnumerationClass)
        /// </summary>
        private void SetTypeDefiningElement()
        {
            // only generate an instance of @type, if the Type is supported
            if (!typeof(T).Equals(typeof(KrlStructClass))
                && !typeof(T).Equals(typeof(KrlEnumerationClass)))
            {
                // Struct and enumeration arrays keep a null defining element until the first
                // SetValue supplies one.
                TypeDefiningElement = new T();
            }
        }

        private void SetValue(T value, params int[] indices)
        {
            SetValue(true, value, indices);
        }

        private void SetValue(bool fireEvent, T value, params int[] indices)
        {
            // if no type defining element is set, use value as an initialization
            if (TypeDefiningElement == null)
            {
                // The first value defines the array type. It is stored without a change handler
                // and without raising an event.
                TypeDefiningElement = value;
                ContainedArray.SetValue(value, indices);
                return;
            }

            // allow mixed Struct values only, if they have the same TypeName
            if (typeof(T).Equals(typeof(KrlStructClass)))
            {
                var definingStruct = TypeDefiningElement as KrlStructClass;
                var valueStruct = value as KrlStructClass;
                if (definingStruct != null && valueStruct != null)
                {
                    // An empty TypeName on the defining struct skips the name check, leaving only
                    // the signature comparison.
                    if ((!definingStruct.TypeName.Equals(string.Empty)) &&
                        !definingStruct.TypeName.Equals(valueStruct.TypeName))
                    {
                        throw new ArgumentException(
                            $"The Type {valueStruct.TypeName} of the Struct with the name {valueStruct.Name} does not match the Type {definingStruct.TypeName} of the first Struct in the array");
                    }
                    if (!definingStruct.IsTypeOf(valueStruct))
                    {
                        throw new ArgumentException(
                            $"The Signature of the Struct with the name {valueStruct.Name} does not match the signature of the first Struct in the array");
                    }
                }
            }

            // Changes made inside an element are passed up as changes of this array.
            value.ValueChanged += (sender, e) =>
            {
                FireValueChanged();
            };
            ContainedArray.SetValue(value, indices);
            if (fireEvent && FireChangedEventEnabled)
            {
                FireValueChanged();
            }
        }

        #endregion
    }
}
