/*
 * Reads a named property of a domain object once, in the constructor, through the IAtomsServices
 * from the service provider. When the property exists its value is kept and Exists is true;
 * otherwise the default is kept and Exists stays false.
 */
namespace BelneVel.CodeGeneration
{
 using System;
 using Syritia.ObjectStore.DomainObjects;
 using BelneVel.AtomsServicesInterfaces;

 public class DynamicProperty<T> : IDynamicProperty<T>
 {
  private readonly bool exists;
  private readonly T domainValue;

  public DynamicProperty(IServiceProvider serviceProvider, IDomainObject source, string propertyName, T defaultValue)
  {
   var service = serviceProvider.GetService(typeof(IAtomsServices)) as IAtomsServices;
   if (service.ContainsProperty(source, propertyName))
   {
    this.domainValue = service.GetPropertyValue<T>(source, propertyName);
    this.exists = true;
   }
   else
   {
    this.domainValue = defaultValue;
   }
  }

  public bool Exists
  {
   get
   {
    return exists;
   }
  }

  public T DomainValue
  {
   get
   {
    return domainValue;
   }
  }
 }
}
