using System;
using System.Reflection;

using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStore;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Globalization;

namespace Syritia.ObjectStoreUI.StructureProvider
{
	/// <summary>
	/// Представляет содержимое элемента вспомогательного представления ассоциации на связываемом объекте предметной области.
	/// </summary>
	[Serializable]
	public sealed class AssociationRoleObject : IAssociationRoleObject, INotifyPropertyChanged, ISerializable
	{
		/// <summary>
		/// Происходит когда изменяется свойство какого-либо объекта.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged
		{
			// Handlers are attached to the displayed side: the supplier when Role is Supplier,
			// else the consumer. Events therefore come from that domain object, not from this
			// wrapper. If that side does not implement INotifyPropertyChanged, the handler is
			// dropped. Add and remove must pick the same side; they do, because association never
			// changes after construction.
			add
			{
				INotifyPropertyChanged p;
				if (association.Role == AssociationRole.Supplier)
				{
					p = supplier as INotifyPropertyChanged;
				}
				else
				{
					p = consumer as INotifyPropertyChanged;
				}
				if (p != null)
				{
					p.PropertyChanged += value;
				}
			}
			remove
			{
				INotifyPropertyChanged p;
				if (association.Role == AssociationRole.Supplier)
				{
					p = supplier as INotifyPropertyChanged;
				}
				else
				{
					p = consumer as INotifyPropertyChanged;
				}
				if (p != null)
				{
					p.PropertyChanged -= value;
				}
			}
		}


		/// <summary>
		/// Получает объект, содержащий ассоциацию.
		/// </summary>
		/// <value>Вмещающий ассоциацию объект предметной области.</value>
		public IDomainObject Consumer
		{
			get { return consumer; }
		}

		/// <summary>
		/// Получает поставщика ассоциации.
		/// </summary>
		/// <value>Ассоциируемый объект предметной области.</value>
		public IDomainObject Supplier
		{
			get { return supplier; }
		}

		/// <summary>
		/// Получает наименование объекта.
		/// </summary>
		/// <value>Наименование объекта.</value>
		public string DisplayName
		{
			get
			{
				// The same role rule as the event decides which side this wrapper shows.
				// DisplayName, Image, Name and GetDisplayName all follow it.
				if (association.Role != AssociationRole.Supplier)
				{
					return consumer.ToString();
				}
				return supplier.ToString();
			}
		}

		/// <summary>
		/// Получает изображение объекта.
		/// </summary>
		/// <value>Изображение объекта.</value>
		public object Image
		{
			get {

				if (association.Role != AssociationRole.Supplier)
				{
					return DefaultImageAttribute.GetValue(consumer);
				}
				return DefaultImageAttribute.GetValue(supplier);
				 }
		}

		/// <summary>
		/// Получает имя объекта.
		/// </summary>
		/// <value>Имя объекта.</value>
		public string Name
		{
			get {
				if (association.Role != AssociationRole.Supplier)
				{
					return consumer.Name;
				}
				return supplier.Name;
				}
		}

		/// <summary>
		/// Получает отражение ассоциации.
		/// </summary>
		/// <value>Свойство, которое обращается к ассоциации.</value>
		public PropertyInfo AssociationInfo
		{
			get { return associationInfo; }
		}

		/// <summary>
		/// Получает логические настройки ассоциации.
		/// </summary>
		/// <value>Настройки ассоциации.</value>
		public AssociationAttribute Association
		{
			get { return association; }
		}

		private IDomainObject supplier;
		private IDomainObject consumer;
		private PropertyInfo associationInfo;
		private AssociationAttribute association;

        /// <summary>
        /// Инициализирует экземпляр класса <see cref="AssociationRoleObject"/> с объектом, который поставляет ассоциацию, объектом-получателем ассоциации и наименованием члена класса, содержащего ассоциацию.
        /// </summary>
        /// <param name="supplier">Объект, который поставяет ассоциацию.</param>
        /// <param name="consumer">Объект-получатель ассоциации.</param>
        /// <param name="name">Наименование члена класса, содержащего ассоциацию.</param>
        public AssociationRoleObject(IDomainObject supplier, IDomainObject consumer, string name)
		{
			if (supplier == null)
			{
				throw new ArgumentNullException("supplier");
			}
			if (consumer == null)
			{
				throw new ArgumentNullException("consumer");
			}
			this.supplier = supplier;
			this.consumer = consumer;
			// The name is looked up on the consumer's interface type, so it must name an
			// association of the consumer, not of the supplier.
			associationInfo = consumer.InterfaceType.AssociationProperty(name);
			if (associationInfo == null)
			{
				throw new ArgumentException("name");
			}
			// The property must carry AssociationAttribute; its Role later decides which side is
			// shown.
			association = associationInfo.Attribute<AssociationAttribute>();
			if (association == null)
			{
				throw new ArgumentNullException("name");
			}
		}

		/// <summary>
		/// Инициализирует экземпляр класса <see cref="AssociationRoleObject"/> с объектом, который поставляет ассоциацию, объектом-получателем ассоциации, отражением члена класса, содержащего ассоциацию, и логическими настройками ассоциации.
		/// </summary>
		/// <param name="supplier">Объект, который поставляет ассоциацию.</param>
		/// <param name="consumer">Объект-получатель ассоциации.</param>
		/// <param name="associationInfo">Отражение члена класса, содержащего ассоциацию.</param>
		/// <param name="association">Логические настройки ассоциации.</param>
		public AssociationRoleObject(IDomainObject supplier, IDomainObject consumer, PropertyInfo associationInfo, AssociationAttribute association)
		{
			if (supplier == null)
			{
				throw new ArgumentNullException("supplier");
			}
			if (consumer == null)
			{
				throw new ArgumentNullException("consumer");
			}
			if (associationInfo == null)
			{
				throw new ArgumentNullException("associationInfo");
			}
			if (association == null)
			{
				throw new ArgumentNullException("association");
			}
			this.supplier = supplier;
			this.consumer = consumer;
			this.associationInfo = associationInfo;
			this.association = association;
		}



		
		/// <summary>
		/// Получает наименование объекта в указанной культуре.
		/// </summary>
		/// <param name="culture">Культура для возвращаемого наименования.</param>
		/// <returns>Наименование объекта вьюпочки ассоциации.</returns>
		public string GetDisplayName(CultureInfo culture)
		{
			if (association.Role == AssociationRole.Supplier)
			{
				return Convert.ToString(supplier, culture);
			}
			return Convert.ToString(consumer, culture);
		}

		/// <summary>
		/// Удаляет ассоциацию.
		/// </summary>
		public void Remove()
		{
			// Only the supplier role can be removed. The link is taken out of the consumer's
			// property: removed from a list, or a single slot is set to null.
			if (association.Role == AssociationRole.Supplier)
			{
				IDomainObjectList list = associationInfo.GetValue(consumer, null) as IDomainObjectList;
				if (list != null)
				{
					list.Remove(supplier);
				}
				else
				{
					associationInfo.SetValue(consumer, null, null);
				}
			}
			else
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// ВОзвращает наименование объекта.
		/// </summary>
		/// <returns>Поле <see cref="DisplayName"/>.</returns>
		public override string ToString()
		{
			return DisplayName;
		}

		/// <summary>
		/// Возвращает хэш-код объекта.
		/// </summary>
		/// <returns>Хэш-код объекта.</returns>
		public override int GetHashCode()
		{
			// Built from the same three members Equals compares, so equal wrappers hash alike. The
			// attribute is not part of identity.
			return supplier.GetHashCode() ^ consumer.GetHashCode() ^ associationInfo.GetHashCode();
		}

		/// <summary>
		/// Определяет одинаковость объектов.
		/// </summary>
		/// <param name="obj">Объект, с которым необходимо сравнить.</param>
		/// <returns><b>true</b>, если объекты одинаковы, в противном случае <b>false</b>.</returns>
		public override bool Equals(object obj)
		{
			if (obj == this) return true;
			AssociationRoleObject o = obj as AssociationRoleObject;
			if (o == null)
			{
				return false;
			}
			// Identity is reference equality of both objects and the property.
			return supplier == o.supplier && consumer == o.consumer && associationInfo == o.associationInfo;
		}

		/// <summary>
		/// StreamingContext.Context must be an IDomainObjectManager; otherwise the next line throws
		/// NullReferenceException. Objects are found by the absolute paths written in
		/// GetObjectData.
		/// </summary>
		private AssociationRoleObject(SerializationInfo info, StreamingContext context)
		{
			IDomainObjectManager manager = context.Context as IDomainObjectManager;
			supplier = manager.GetDomainObject(info.GetString("supplier"));
			consumer = manager.GetDomainObject(info.GetString("consumer"));
			associationInfo = info.GetValue("associationInfo", typeof(PropertyInfo)) as PropertyInfo;
			association = info.GetValue("association", typeof(AssociationAttribute)) as AssociationAttribute;
		}
		/// <summary>
		/// Заполняет объект <see cref="SerializationInfo"/> данными, необходимыми для десериализации объекта.
		/// </summary>
		/// <param name="info">Объект <see cref="SerializationInfo"/> для заполнения сериализованными данными.</param>
		/// <param name="context">Контекст источника сериализации.</param>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Domain objects are stored as absolute paths, not serialized themselves, so
			// deserialization binds to objects in the store. The keys must match those read by the
			// private constructor.
			info.AddValue("supplier", supplier.AbsolutePath());
			info.AddValue("consumer", consumer.AbsolutePath());
			info.AddValue("associationInfo", associationInfo);
			info.AddValue("association", association);
		}
	}
}
