/*
 * Wraps an optional underlying object together with a dependency container so that script code can
 * read and write its properties by name. Objects that are INamedDomainObject go through their
 * PropertiesRoot, and writes to them run inside an OsTrans transaction. Any other object falls
 * back to the SetProperty extension on writes and to reflection on reads. The wrapped object and
 * the container are set once in the constructor.
 */
using System;
using System.Reflection;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods.DotNet;
using BelneVel.CoreUtil.DependencyInjection;

namespace Landalia.WorkVisual.Scripting
{
    /// <summary>
    /// Generic implementation of an <see cref="IScriptingObject"/>
    /// </summary>
    /// <seealso cref="Landalia.WorkVisual.Scripting.IExtendableScriptingObject" />
    public class ScriptingObject : IExtendableScriptingObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptingObject" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="originalObject">The original object.</param>
        public ScriptingObject([NotNull] IContainer container, [CanBeNull] object originalObject)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }
            
            this.OriginalObject = originalObject;
            this.Container = container;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptingObject" /> class without an original object.
        /// </summary>
        /// <param name="container">The container.</param>
        public ScriptingObject([NotNull] IContainer container)
            : this(container, null)
        {
        }

        /// <inheritdoc />
        public object OriginalObject { get; }

        /// <inheritdoc />
        public IContainer Container { get; }

        /// <inheritdoc />
        public void SetProperty([NotNull] string name, object value)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            // Domain objects are read and written through their property tree rather than through
            // their CLR properties.
            var originalObject = this.OriginalObject as INamedDomainObject;

            if (originalObject != null)
            {
                // The transaction is named after the property, for example "SetValue:Speed", and
                // EndUpdate is called after the value is set and before the transaction is
                // disposed.
                using (var transaction = new OsTrans(originalObject, "SetValue:" + name))
                {
                    originalObject.PropertiesRoot.SetValue(name, value);
                    transaction.EndUpdate();
                }
                
                // Returning here keeps a domain object from also being passed to the SetProperty
                // extension below.
                return;
            }

            // Every object that is not a domain object, including a null OriginalObject, reaches
            // this call.
            this.OriginalObject.SetProperty(name, value);
        }

        /// <inheritdoc />
        public object GetProperty(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            var originalObject = this.OriginalObject as INamedDomainObject;

            // A domain object whose property tree lacks the name is not rejected here; it falls
            // through to the reflection lookup below.
            if (originalObject != null && 
                originalObject.PropertiesRoot.TryGetProperty(name, out var descr))
            {
                return descr.Value;
            }

            // This lookup finds only public properties, matched case-sensitively, on the runtime
            // type of the wrapped object.
            PropertyInfo property = OriginalObject.GetType().GetProperty(name);
            if (null == property)
            {
                throw new InvalidOperationException("A property with name " + name + " was not found.");
            }

            return property.GetValue(this.OriginalObject, null);
        }
    }
}
