/*
 * Exposes the six double components X, Y, Z, A, B and C of a frame value, which is stored under a
 * given property name on a domain object, as bindable view-model properties. Each getter and
 * setter uses reflection on the boxed frame returned by GetPropertyOfObject, and each setter
 * stores the changed box with SetPropertyOfObject. Any ObjectChanged from the domain object raises
 * property-changed for all six components, because the handler does not check which one changed.
 */
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using System;

namespace BelneVel.MadaConfig.ViewModel
{
	public class VMFrame : VMBase
	{
		/// <summary>
		/// Name of the domain-object property that holds the frame; every component read and write
		/// goes through it.
		/// </summary>
		private readonly string framePropertyName;

		public VMFrame(string framePropertyName, IDomainObject domainObject, Syritia.ObjectStore.IObjectStore objectStore)
			: base(domainObject, objectStore)
		{
			this.framePropertyName = framePropertyName;
			domainObject.ObjectChanged += new EventHandler<ObjectChangedEventArgs>(domainObject_ObjectChanged);
		}

		private void domainObject_ObjectChanged(Object sender, ObjectChangedEventArgs e)
		{
			FirePropertyChanged("X");
			FirePropertyChanged("Y");
			FirePropertyChanged("Z");
			FirePropertyChanged("A");
			FirePropertyChanged("B");
			FirePropertyChanged("C");
		}

		public double X
		{
			get => GetProperty("X");

			set
			{
				SetProperty("X", value);
			}
		}

		public double Y
		{
			get => GetProperty("Y");

			set
			{
				SetProperty("Y", value);
			}
		}

		public double Z
		{
			get => GetProperty("Z");

			set
			{
				SetProperty("Z", value);
			}
		}

		public double A
		{
			get => GetProperty("A");
			
			set
			{
				SetProperty("A", value);
			}
		}

		public double B
		{
			get => GetProperty("B");

			set
			{
				SetProperty("B", value);
			}
		}

		public double C
		{
			get => GetProperty("C");

			set
			{
				SetProperty("C", value);
			}
		}

		// The frame value is a boxed value type; its members are read by reflection.
		private double GetProperty(string propertyName)
		{
			var frame = (ValueType)GetPropertyOfObject(framePropertyName);
			// The frame type must have a public property with this name, and the boxed value it
			// returns must be exactly a double for the unboxing cast to succeed.
			return (double)frame.GetType().GetProperty(propertyName).GetValue(frame, null);
		}

		// The frame value is a boxed value type; the member is set on the box, which is then written back.
		private void SetProperty(string propertyName, double value)
		{
			var frame = (ValueType)GetPropertyOfObject(framePropertyName);
			frame.GetType().GetProperty(propertyName).SetValue(frame, value, null);
			SetPropertyOfObject(framePropertyName, frame);
		}
	}
}
