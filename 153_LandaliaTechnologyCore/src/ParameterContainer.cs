/*
 * Keeps a named set of command parameters, resolves dotted paths into nested containers, and
 * relays notifications from the parameters it holds. Constructing or adding claims ownership of a
 * parameter that has none and subscribes to its change and attribute events, plus add and remove
 * events for groups; removing or disposing unsubscribes. Lookups try the exact name first, then
 * split the name at NameSeparator. They walk into a parameter whose value is itself a container,
 * or create that container or a list element when creation is allowed. Each relayed notification
 * runs a protected virtual hook first and reaches the public event only while EnableRaisingEvents
 * is true.
 */
using System;
using System.Collections.Generic;

namespace Landalia.TechnologyCore
{
	public abstract class ParameterContainer : IParameterContainer, ICommandParameterValue
	{
		private bool disposed;

		/// <summary>
		/// Only the first occurrence splits a path, so "A.B.C" resolves as root "A", and "B.C" is
		/// handed to A's own container.
		/// </summary>
		public string NameSeparator { get; set; } = ".";

		/// <summary>
		/// Cached for the IsAssignableFrom check that decides whether a missing group value may be
		/// created.
		/// </summary>
		private readonly Type parameterContainerType = typeof(IParameterContainer);

		/// <summary>
		/// Names compare ignoring case, so "Speed" and "speed" address the same entry, and relayed
		/// events start disabled.
		/// </summary>
		protected ParameterContainer()
			: this(new Dictionary<string, ICommandParameter>(StringComparer.OrdinalIgnoreCase))
		{ }

		protected ParameterContainer(IDictionary<string, ICommandParameter> parameters)
			: this(parameters, false)
		{ }

		protected ParameterContainer(IDictionary<string, ICommandParameter> parameters, bool enableRaisingEvents)
		{
			ParameterDictionary = parameters ?? throw new ArgumentNullException(nameof(parameters));
			EnableRaisingEvents = enableRaisingEvents;
			// Every supplied parameter is subscribed, but SetOwner below only claims those that
			// have no container yet.
			AttachEvents(true);

			foreach (var parameter in ParameterDictionary.Values)
				SetOwner(parameter, this);
		}

		public event EventHandler<AttributeChangedEventArgs> AttributeChanged;
		public event EventHandler<ParameterEventArgs> ParameterAdded;
		public event EventHandler<ParameterChangedEventArgs> ParameterChanged;
		public event EventHandler<ParameterEventArgs> ParameterRemoved;

		public ICommandParameter Owner { get; set; }

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public IEnumerable<ICommandParameter> Parameters => ParameterDictionary.Values;

		public ICommandParameter GetParameter(string name)
		{
			return GetParameter(name, false);
		}

		/// <summary>
		/// Exact names win over paths: an entry literally named "A.B" is returned before any nested
		/// lookup is tried. Null comes back when nothing matches and nothing can be created.
		/// </summary>
		public ICommandParameter GetParameter(string name, bool allowCreateGroups)
		{
			if (name == null)
				throw new ArgumentNullException(nameof(name));

			if (ParameterDictionary.TryGetValue(name, out var parameter))
				return parameter;

			return GetOrCreateNestedParameter(name, allowCreateGroups);
		}

		/// <summary>
		/// Calls defaultValue with null when the name is unknown and with the parameter when its
		/// value is null; otherwise the value is cast directly, with no conversion.
		/// </summary>
		public T GetParameterValue<T>(string name, Func<ICommandParameter, T> defaultValue)
		{
			var parameter = GetParameter(name);

			return parameter != null ? GetParameterValueInternal(parameter, defaultValue) : defaultValue(null);
		}

		/// <summary>
		/// Unlike the overload above, a missing parameter throws ParameterNotFoundException instead
		/// of falling back to a default.
		/// </summary>
		public T GetParameterValue<T>(string name)
		{
			var parameter = GetParameter(name);

			if (parameter is null)
				throw new ParameterNotFoundException(name);

			var value = parameter.Value;

			// Values of another type go through Convert.ChangeType; for example, a stored int 5
			// read as double yields 5.0.
			return (value is T result) ? result : (T)Convert.ChangeType(parameter.Value, typeof(T));
		}

		public bool SetParameterValue<T>(string name, T value, bool ignoreMissingParameter)
		{
			// Passing true lets a path such as "Group.Value" create the missing Group container on
			// the way.
			var parameter = GetParameter(name, true);

			if (parameter != null)
			{
				parameter.Value = value;

				return true;
			}

			// Returns false only when the caller chose to ignore missing names; otherwise an
			// unknown name throws.
			if (ignoreMissingParameter)
				return false;

			throw new ParameterNotFoundException(name);
		}

		public bool SetParameterValue<T>(string name, T value)
		{
			return SetParameterValue(name, value, false);
		}

		public virtual bool CanAddParameter()
		{
			return true;
		}

		public virtual bool CanRemoveParameter()
		{
			return true;
		}

		/// <summary>
		/// Unknown names count as removable; only an existing required parameter blocks removal.
		/// </summary>
		public virtual bool CanRemoveParameter(string name)
		{
			return !(ParameterDictionary.TryGetValue(name, out var parameter) && parameter.IsRequired());
		}

		public bool ContainsParameter(string name)
		{
			if (name is null)
				throw new ArgumentNullException(nameof(name));

			return ParameterDictionary.ContainsKey(name);
		}

		public void AddParameter(ICommandParameter parameter)
		{
			if (parameter == null)
				throw new ArgumentNullException(nameof(parameter));

			if (!CanAddParameter())
				throw new InvalidOperationException("Adding parameters is not supported by this container");

			// The entry is stored before ownership and subscriptions are set up. With the default
			// dictionary, a duplicate name (ignoring case) throws here, before anything else is
			// registered.
			ParameterDictionary.Add(parameter.Name, parameter);

			SetOwner(parameter, this);
			AttachToParameterEvents(parameter, true);

			var eventArgs = new ParameterEventArgs(parameter, this);

			// The hook runs before listeners. ParameterAdded fires here regardless of
			// EnableRaisingEvents, which only gates events relayed from nested parameters.
			ParameterAddedOverride(this, eventArgs);
			ParameterAdded?.Invoke(this, eventArgs);
		}

		public void RemoveParameter(string name)
		{
			if (name == null)
				throw new ArgumentNullException(nameof(name));

			// HandleInvalidParameterRemove throws by default; an override that returns normally
			// turns the removal into a no-op.
			if (!CanRemoveParameter())
			{
				HandleInvalidParameterRemove();
				return;
			}

			// An unknown name is silently ignored.
			if (ParameterDictionary.TryGetValue(name, out var parameter))
			{
				if (!CanRemoveParameter(name))
				{
					HandleInvalidParameterRemove(parameter);
					return;
				}

				// Unsubscribing first stops the parameter's later changes from being relayed;
				// ownership is cleared only if this container holds it.
				AttachToParameterEvents(parameter, false);

				ParameterDictionary.Remove(name);
				RemoveOwner(parameter);

				var eventArgs = new ParameterEventArgs(parameter, this);

				ParameterRemovedOverride(this, eventArgs);
				ParameterRemoved?.Invoke(this, eventArgs);
			}
		}

		protected virtual void HandleInvalidParameterRemove(ICommandParameter parameter)
		{
			throw new InvalidOperationException("Removing the parameter " + parameter.Name + " is not allowed for this container");
		}

		protected virtual void HandleInvalidParameterRemove()
		{
			throw new InvalidOperationException("Removing parameters is not possible for this container");
		}

		/// <summary>
		/// Removal is by name, so whatever entry is registered under parameter.Name is removed,
		/// even if it is a different instance.
		/// </summary>
		public void RemoveParameter(ICommandParameter parameter)
		{
			if (parameter == null)
				throw new ArgumentNullException(nameof(parameter));

			RemoveParameter(parameter.Name);
		}

		public bool EnableRaisingEvents { get; set; }

		protected internal IDictionary<string, ICommandParameter> ParameterDictionary { get; }

		/// <summary>
		/// Unsubscribing happens at most once and only for explicit disposal. The flag is set
		/// either way, so a Dispose(true) after Dispose(false) does not unsubscribe.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposed && disposing)
				AttachEvents(false);

			disposed = true;
		}

		/// <summary>
		/// Listeners receive this container as sender but the original event args unchanged.
		/// </summary>
		private void OnParameterChanged(object sender, ParameterChangedEventArgs e)
		{
			ParameterChangedOverride(sender, e);

			if (EnableRaisingEvents)
				ParameterChanged?.Invoke(this, e);
		}

		protected virtual void ParameterAddedOverride(object sender, ParameterEventArgs e)
		{
		}

		protected virtual void ParameterAttributeChangedOverride(object sender, AttributeChangedEventArgs e)
		{
		}

		protected virtual void ParameterChangedOverride(object sender, ParameterChangedEventArgs e)
		{
		}

		protected virtual void ParameterRemovedOverride(object sender, ParameterEventArgs e)
		{
		}

		private static IParameterContainer CreateParameterValue(ICommandParameter rootParameter)
		{
			// Needs a public parameterless constructor on the root parameter's declared type, and
			// that type must implement IParameterContainer or the cast fails.
			return (IParameterContainer)Activator.CreateInstance(rootParameter.Type);
		}

		private static T GetParameterValueInternal<T>(ICommandParameter parameter, Func<ICommandParameter, T> defaultValue)
		{
			// A non-null value of an incompatible type throws InvalidCastException here.
			return parameter.Value is null ? defaultValue(parameter) : (T)parameter.Value;
		}

		private void AttachEvents(bool attach)
		{
			foreach (var parameter in ParameterDictionary.Values)
				AttachToParameterEvents(parameter, attach);
		}

		/// <summary>
		/// Group parameters also report their own additions and removals, which are relayed the
		/// same way as changes.
		/// </summary>
		private void AttachToParameterEvents(ICommandParameter parameter, bool attach)
		{
			if (attach)
			{
				parameter.ParameterChanged += OnParameterChanged;
				parameter.AttributeChanged += OnParameterAttributeChanged;

				if (parameter is ICommandParameterGroup parameterGroup)
				{
					parameterGroup.ParameterAdded += OnParameterAdded;
					parameterGroup.ParameterRemoved += OnParameterRemoved;
				}
			}
			else
			{
				parameter.ParameterChanged -= OnParameterChanged;
				parameter.AttributeChanged -= OnParameterAttributeChanged;

				if (parameter is ICommandParameterGroup parameterGroup)
				{
					parameterGroup.ParameterAdded -= OnParameterAdded;
					parameterGroup.ParameterRemoved -= OnParameterRemoved;
				}
			}
		}

		private ICommandParameter GetOrCreateNestedParameter(string name, bool allowCreateGroups)
		{
			// With separator ".", "Motor.Speed" gives pos 5, root "Motor" and remainder "Speed".
			var pos = name.IndexOf(NameSeparator, StringComparison.Ordinal);

			// A plain name that was not found directly can only come from a list container that
			// agrees to create it; otherwise the result is null.
			if (pos < 0)
			{
				// try to create list parameter
				return this is ICommandParameterList parameterList && parameterList.CanCreateParameter(name) ? parameterList.CreateParameter(name) : null;
			}

			var rootParameterName = name.Substring(0, pos);
			var remainingName = name.Substring(pos + 1);

			// An unknown root may still be a list element that the list can create on demand.
			if (!ParameterDictionary.TryGetValue(rootParameterName, out var rootParameter))
				return CreateNestedListParameter(rootParameterName, remainingName, allowCreateGroups);

			// An existing container value takes over the rest of the path, recursing one level per
			// separator.
			if (rootParameter.Value is IParameterContainer parameterContainer)
				return parameterContainer.GetParameter(remainingName, allowCreateGroups);

			// A missing group value is created only when creation is allowed and the root's
			// declared type is a container type.
			return allowCreateGroups && parameterContainerType.IsAssignableFrom(rootParameter.Type) ? CreateParameter(rootParameter, remainingName) : null;
		}

		private static ICommandParameter CreateParameter(ICommandParameter rootParameter, string remainingName)
		{
			// The new container is attached to the root parameter only if the target was found, so
			// a failed lookup leaves the root's value unchanged.
			var parameterContainer = CreateParameterValue(rootParameter);
			var parameter = parameterContainer.GetParameter(remainingName, true);

			if (parameter != null)
				rootParameter.Value = parameterContainer;

			return parameter;
		}

		private ICommandParameter CreateNestedListParameter(string rootName, string remainingName, bool allowCreateGroups)
		{
			if (this is ICommandParameterList list && list.CanCreateParameter(rootName))
			{
				var parameter = list.CreateParameter(rootName);

				// Only an element whose value is a container can hold the rest of the path.
				if (parameter.Value is IParameterContainer parameterContainer)
				{
					var retValue = parameterContainer.GetParameter(remainingName, allowCreateGroups);

					// if target parameter could not be created, cleanup created element
					if (retValue is null)
						list.DeleteParameter(rootName);

					return retValue;
				}
			}

			return null;
		}

		private void OnParameterAdded(object sender, ParameterEventArgs e)
		{
			ParameterAddedOverride(sender, e);

			if (EnableRaisingEvents)
				ParameterAdded?.Invoke(this, e);
		}

		private void OnParameterAttributeChanged(object sender, AttributeChangedEventArgs e)
		{
			ParameterAttributeChangedOverride(sender, e);

			if (EnableRaisingEvents)
				AttributeChanged?.Invoke(this, e);
		}

		private void OnParameterRemoved(object sender, ParameterEventArgs e)
		{
			ParameterRemovedOverride(sender, e);

			if (EnableRaisingEvents)
				ParameterRemoved?.Invoke(this, e);
		}

		private void SetOwner(ICommandParameter parameter, IParameterContainer container)
		{
			// An already owned parameter keeps its owner and validation context; only unowned,
			// ownable ones are claimed.
			if (parameter.Container is null && parameter is IOwnedCommandParameter ownedParameter)
			{
				ownedParameter.SetOwner(container);

				if (parameter is IRequiresValidationContext requiresValidationContextParameter && container is IParameterValidationContext validationContext)
					requiresValidationContextParameter.ValidationContext = validationContext;
			}
		}

		private void RemoveOwner(ICommandParameter parameter)
		{
			// A parameter owned by another container is left untouched.
			if (Equals(parameter.Container, this) && parameter is IOwnedCommandParameter ownedParameter)
				ownedParameter.SetOwner(null);
		}
	}
}
