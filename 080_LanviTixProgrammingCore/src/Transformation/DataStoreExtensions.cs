using System;
using System.Collections.Generic;
using System.Linq;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Transformation
{
	/// <summary>
	/// Provides convenience methods for the <seealso cref="IStatementDataStore"/>.
	/// </summary>
	public static class DataStoreExtensions
	{
		/// <summary>
		/// This key tags a nested store as a serialized property; RestoreProperties only picks up
		/// entries that carry it.
		/// </summary>
		private const string StoreType = "StoreType";
		private static readonly Type PropertyType = typeof(IProperty);

		/// <summary>
		/// Saves all <see cref="IProperty"/> instances found in <paramref name="propertyContainer"/> to <paramref name="dataStore"/>.
		/// </summary>
		/// <param name="dataStore">Represents the store every property should be serialized to.</param>
		/// <param name="propertyContainer">Is used to retrieve all available properties.</param>
		/// <exception cref="ArgumentNullException"><paramref name="dataStore"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="propertyContainer"/> is <see langword="null"/>.</exception>
		public static void PersistProperties(this IStatementDataStore dataStore,
		IPropertyContainer propertyContainer)
		{
			PersistProperties(dataStore, propertyContainer, p => true);
		}

		/// <summary>
		/// Saves all <see cref="IProperty"/> instances found in <paramref name="propertyContainer"/> that meet the condition
		/// specified in <paramref name="filter"/> to <paramref name="dataStore"/>.
		/// </summary>
		/// <param name="dataStore">Represents the store every property should be serialized to.</param>
		/// <param name="propertyContainer">Is used to retrieve all available properties.</param>
		/// <param name="filter">Represents a function to select which properties should be serialized.</param>
		/// <exception cref="ArgumentNullException"><paramref name="dataStore"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="propertyContainer"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="filter"/> is <see langword="null"/>.</exception>
		public static void PersistProperties(this IStatementDataStore dataStore,
		IPropertyContainer propertyContainer,
		Predicate<IProperty> filter)
		{
			if (dataStore is null)
				throw new ArgumentNullException(nameof(dataStore));

			if (propertyContainer is null)
				throw new ArgumentNullException(nameof(propertyContainer));

			if (filter is null)
				throw new ArgumentNullException(nameof(filter));

			// The filter is passed each property; those it rejects are left out and any entry
			// already stored under their names is kept.
			foreach (var property in propertyContainer.Properties.Where(p => filter(p)))
			{
				dataStore.PersistProperty(property);
			}
		}

		/// <summary>
		/// Saves the given <paramref name="property"/> instance to <paramref name="dataStore"/>.
		/// </summary>
		/// <param name="dataStore">Represents the store the property should be serialized to.</param>
		/// <param name="property">Is the property to serialize.</param>
		/// <exception cref="ArgumentNullException"><paramref name="dataStore"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="property"/> is <see langword="null"/>.</exception>
		public static void PersistProperty(this IStatementDataStore dataStore,
		IProperty property)
		{
			if (dataStore is null)
				throw new ArgumentNullException(nameof(dataStore));

			if (property is null)
				throw new ArgumentNullException(nameof(property));

			var propertyStore = CreatePropertyStore(property);
			// Each property is stored under its own name, so persisting it again overwrites the
			// earlier entry.
			dataStore.SetValue(property.Name, propertyStore);
		}

		/// <summary>
		/// Restores all <see cref="IProperty"/> instances found in the given <paramref name="dataStore"/> and adds the ones that are not already stored in
		/// <paramref name="propertyContainer"/>.
		/// </summary>
		/// <param name="dataStore">Represents the store every property should be restored from.</param>
		/// <param name="propertyContainer">Is the target property container each restored property is added to, if it doesn't exist already.</param>
		/// <returns>Returns the list of all restored properties or an empty list if there are none persisted.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="dataStore"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="propertyContainer"/> is <see langword="null"/>.</exception>
		public static IList<IProperty> RestoreProperties(this IStatementDataStore dataStore,
		IPropertyContainer propertyContainer)
		{
			// Accepts only nested stores whose StoreType is IProperty, skipping plain values and
			// stores of other kinds.
			bool PropertyFilter(DataStoreValue value)
			{
				if (value.ValueCase == DataStoreValue.ValueOneofCase.StoreValue &&
					PropertyType == value.StoreValue.GetValue(StoreType, () => (Type)null))
				{
					return true;
				}

				return false;
			}

			var restoredProperties = new List<IProperty>();
			var names = dataStore.GetNames(PropertyFilter);
			foreach (var name in names)
			{
				var property = dataStore.RestoreProperty(name,
					propertyContainer);
				// Null results are dropped, so the returned list can hold fewer entries than
				// matching names.
				if (property != null)
				{
					restoredProperties.Add(property);
				}
			}

			return restoredProperties;
		}

		/// <summary>
		/// Restores the property with given <paramref name="name"/> from <paramref name="dataStore"/>.
		/// </summary>
		/// <param name="dataStore">Represents the store the property should be restored from.</param>
		/// <param name="name">Is the name of the property to restore.</param>
		/// <param name="container">Is the target property container the property should be added to, if it doesn't exist already.</param>
		/// <param name="onNotAvailable">Represents an action that is executed when restore is not possible.</param>
		/// <returns>Returns the restored <see cref="IProperty"/> instance or <see langword="null"/> if it's not available.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="container"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="onNotAvailable"/> is <see langword="null"/>.</exception>
		public static IProperty RestoreProperty(this IStatementDataStore dataStore,
		string name,
		IPropertyContainer container,
		Func<IPropertyContainer, IProperty> onNotAvailable)
		{
			if (name is null)
				throw new ArgumentNullException(nameof(name));

			if (container is null)
				throw new ArgumentNullException(nameof(container));

			if (onNotAvailable is null)
				throw new ArgumentNullException(nameof(onNotAvailable));

			// Falls back to onNotAvailable when the name is missing, is not a nested store, or
			// lacks the IProperty type tag.
			if (dataStore.Contains<DataStore>(name))
			{
				var propertyStore = dataStore.GetValue<DataStore>(name);
				var type = propertyStore.GetValue(StoreType, () => (Type)null);
				if (type != null && type == typeof(IProperty))
				{
					return RestoreProperty(propertyStore, container);
				}
			}

			return onNotAvailable(container);
		}

		/// <summary>
		/// Restores the property with given <paramref name="name"/> from <paramref name="dataStore"/>.
		/// </summary>
		/// <param name="dataStore">Represents the store the property should be restored from.</param>
		/// <param name="name">Is the name of the property to restore.</param>
		/// <param name="container">Is the target property container the property should be added to, if it doesn't exist already.</param>
		/// <returns>Returns the restored <see cref="IProperty"/> instance or <see langword="null"/> if it's not available.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="container"/> is <see langword="null"/>.</exception>
		public static IProperty RestoreProperty(this IStatementDataStore dataStore,
		string name,
		IPropertyContainer container)
		{
			return dataStore.RestoreProperty(name, container, c => null);
		}

		/// <summary>
		/// The layout written here must match what the private RestoreProperty and
		/// GetPropertyConstraintType read back.
		/// </summary>
		private static IStatementDataStore CreatePropertyStore(IProperty property)
		{
			if (property is null)
				throw new ArgumentNullException(nameof(property));

			var propertyStore = new DataStore
			{
				Id = property.Name
			};

			void SetConstraints()
			{
				// The constraint type is stored as an int; GetPropertyConstraintType casts it back
				// and defaults to None.
				propertyStore.SetValue("ConstraintType", (int)property.ConstraintType);
				if (property.ConstraintType == PropertyConstraintType.MinMax)
				{
					propertyStore.SetValue("AllowedMinimum", property.AllowedMinimum);
					propertyStore.SetValue("AllowedMaximum", property.AllowedMaximum);
				}
				else if (property.ConstraintType == PropertyConstraintType.AllowedValues)
				{
					var storedValues = new List<DataStoreValue>();
					foreach (var allowedValue in property.AllowedValues)
					{
						var storedValue = new DataStore();
						storedValue.SetValue("Name", allowedValue.Name);
						storedValue.SetValue("LocalizedName",
							allowedValue.LocalizedName);
						storedValue.SetValue("Value", allowedValue.Value);

						storedValues.Add(new DataStoreValue { StoreValue = storedValue });
					}

					propertyStore.SetValues("AllowedValues", storedValues);
				}
			}

			// The type tag is written first; RestoreProperty and the filter in RestoreProperties
			// rely on it.
			propertyStore.SetValue(StoreType, typeof(IProperty));
			propertyStore.SetValue("PropertyType", property.PropertyType);
			propertyStore.SetValue("Value", property.Value);
			propertyStore.SetValue("IsVisible", property.IsVisible);
			propertyStore.SetValue("IsReadOnly", property.IsReadOnly);
			propertyStore.SetValue("IsPersistent", property.IsPersistent);
			propertyStore.SetValue("Order", property.Order);
			SetConstraints();

			return propertyStore;
		}

		private static PropertyConstraintType GetPropertyConstraintType(this
		DataStore propertyStore)
		{
			// A missing or non-integer ConstraintType reads as None, so restore then skips all
			// constraints.
			return propertyStore.Values.TryGetValue("ConstraintType",
						out var value) &&
					value.ValueCase == DataStoreValue.ValueOneofCase.IntValue
				? (PropertyConstraintType)value.IntValue
				: PropertyConstraintType.None;
		}

		private static IProperty RestoreProperty(DataStore dataStore,
		IPropertyContainer propertyContainer)
		{
			var propertyType = dataStore.GetValue<Type>("PropertyType");
			var constraintType = dataStore.GetPropertyConstraintType();
			// An existing property with the same Id is reused and overwritten; only a missing one
			// is created from the stored type.
			var property = propertyContainer.GetProperty(dataStore.Id) ??
							propertyContainer.CreateProperty(propertyType,
								constraintType,
								dataStore.Id);

			// Stored allowed values replace any existing ones on the property.
			void RestoreConstraints()
			{
				if (constraintType == PropertyConstraintType.MinMax)
				{
					property.AllowedMinimum = (IComparable)dataStore.GetValue("AllowedMinimum",
						propertyType);
					property.AllowedMaximum = (IComparable)dataStore.GetValue("AllowedMaximum",
						propertyType);
				}
				else if (constraintType == PropertyConstraintType.AllowedValues)
				{
					property.AllowedValues.Clear();
					foreach (var storedValue in dataStore.GetValues<DataStore>("AllowedValues"))
					{
						var value = storedValue.GetValue("Value", propertyType);
						var name = storedValue.GetValue<string>("Name");
						var localizedName = storedValue.GetValue<string>("LocalizedName");

						property.AllowedValues.Add(new PropertyAllowedValue(value,
							name,
							localizedName));
					}
				}
			}

			// The value is restored before the constraints, so it is not checked against the new
			// min, max or allowed values.
			property.Value = dataStore.GetValue("Value", propertyType);
			property.Order = dataStore.GetValue<int>("Order");
			property.IsVisible = dataStore.GetValue<bool>("IsVisible");
			property.IsReadOnly = dataStore.GetValue<bool>("IsReadOnly");
			property.IsPersistent = dataStore.GetValue<bool>("IsPersistent");
			RestoreConstraints();

			return property;
		}
	}
}
