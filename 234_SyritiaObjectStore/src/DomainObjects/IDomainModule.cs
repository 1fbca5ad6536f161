namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// A domain object that heads a module (a unit of the model with its own type and image).
	/// </summary>
	public interface IDomainModule : IDomainObject
	{
		IDomainModuleType ModuleType { get; }
		ImageItem Image { get; set; }
		bool IsModuleHead { get; }
		bool IsExemplarHead { get; }
	}
}
