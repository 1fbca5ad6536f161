/*
 * Base for read-only position structures that the KRL interpreter can read like ordinary structure
 * values. Reading a component by name goes through the indexer to the subclass's
 * GetComponentValue. Paths written with dots are split up, and only a single level is resolved.
 * Values are converted to the requested type with KrlConvert when they do not match already. Type
 * information comes from a default structure given by the subclass. Every setter and the indexer
 * setter throw NotSupportedException; BeginEdit and Freeze do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.Memory;

namespace LanviTix.ProgrammingCore.Execution.Helper
{
    internal abstract class SimMotionPosition : IStructure
    {
        /// <summary>
        /// Supplies component types and type info only; its values are never read.
        /// </summary>
        private readonly IStructure defaultStructure;

        public abstract IEnumerator<KeyValuePair<string, object>> GetEnumerator();
        public abstract object Clone();
        public event EventHandler ValueChanged;

        protected abstract object GetComponentValue(string name);

        protected SimMotionPosition( IStructure defaultStructure )
        {
            this.defaultStructure = defaultStructure;
        }

        /// <summary>
        /// Returns a disposable that does nothing, because there are no edits to group.
        /// </summary>
        public IDisposable BeginEdit()
        {
            return new DummyDisposable();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Freeze()
        {
        }


        /// <summary>
        /// True only when the subclass returns a non-null value for the name.
        /// </summary>
        public bool ContainsComponent(string componentName)
        {
            return this[ componentName ] != null;
        }

        /// <summary>
        /// Takes the first path element as the component name and the rest as a nested path. Nested
        /// paths are not supported, so a path such as ["X", "Y"] throws. A single element whose
        /// value already is a T is returned as it is; otherwise it is converted. For example, X
        /// holding 12.5 and read as int goes through ChangeType.
        /// </summary>
        public T GetValue<T>(IList<string> paths)
        {
            if (paths == null)
                throw new ArgumentNullException("paths");

            var name = paths[ 0 ];
            paths = paths.Skip(1).ToArray();

            var value = this[ name ];
            // An unknown name gives null from the indexer, so it throws here as "not initialized".
            if (value == null)
                throw new MemoryException("Component '" + name + "' is not initialized.");

            if (paths.Count == 0)
            {
                // this is the last one
                if (value is T)
                {
                    return (T) value;
                }

                return ChangeType<T>(value);
            }

            throw new MemoryException("Can not resolve path '" + string.Join(".", paths) + "' on object of type E6POS");
        }

        /// <summary>
        /// For a nullable T such as int?, the conversion targets the underlying int, because
        /// KrlConvert gets the non-nullable type and the result is boxed back into T.
        /// </summary>
        private static T ChangeType<T>(object value)
        {
            var underlyingNullable = Nullable.GetUnderlyingType(typeof(T));
            if (underlyingNullable != null)
            {
                return value == null ? default(T) : (T) KrlConvert.ChangeType(value, underlyingNullable);
            }

            return KrlConvert.ChangeType<T>(value);
        }

        /// <summary>
        /// Splits on dots, so "x" resolves to X and "X.Y" reaches the nested-path error in the list
        /// overload.
        /// </summary>
        public T GetValue<T>(string componentName)
        {
            if (componentName == null)
            {
                throw new ArgumentNullException("componentName");
            }

            var names = componentName.Split('.');
            var paths = names.ToList();
            return GetValue<T>(paths);
        }

        /// <summary>
        /// Reports true for every name, known or not.
        /// </summary>
        public bool IsComponentInitialized(string componentName)
        {
            return true;
        }

        public StructureAssignmentBehavior AssignmentBehavior { get; set; }

        public object this[ string name ]
        {
            get
            {
                return GetComponentValue(name);
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Casts the looked-up value directly to T without KrlConvert. An unknown name gives null,
        /// which casts only to reference or nullable types.
        /// </summary>
        public T GetValue<T>(string componentName, Func<T> defaultValue)
        {
            return (T) GetComponentValue(componentName);
        }

        public T GetValue<T>(IList<string> paths, Func<T> defaultValue)
        {
            throw new NotSupportedException();
        }

        public void SetValue(IList<string> paths, object value)
        {
            throw new NotSupportedException();
        }

        public void SetValue(string componentName, object value)
        {
            throw new NotSupportedException();
        }

        public IKrlDataType GetComponentType(string componentName)
        {
            return this.defaultStructure.GetComponentType(componentName);
        }

        public IStructureTypeInfo TypeInfo
        {
            get
            {
                return this.defaultStructure.TypeInfo;
            }
        }

        public bool IsPrototype => false;

        public void SetValue<T>(IList<string> paths, T value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Leaves out null components and formats each value with the invariant culture. Subclasses
        /// replace this with their own equivalent version.
        /// </summary>
        public override string ToString()
        {
            return "{ " +
                   string.Join(", ", this.Where(p => p.Value != null).Select(p => $"{p.Key} {FormatInvariant(p.Value)}")) +
                   " }";
        }

        internal static string FormatInvariant(object v)
        {
            IConvertible conv = v as IConvertible;
            if (conv == null)
                return v.ToString();
            return conv.ToString(CultureInfo.InvariantCulture);
        }


        /// <summary>
        /// A no-op disposable returned by BeginEdit.
        /// </summary>
        private sealed class DummyDisposable : IDisposable
        {
            public void Dispose()
            {
            }
        }
    }
}
