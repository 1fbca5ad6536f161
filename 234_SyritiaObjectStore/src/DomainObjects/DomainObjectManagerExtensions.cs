using System;
using System.Linq;

namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// Copies of a module type's member for an <see cref="IDomainObjectManager"/>.
	/// </summary>
	public static class DomainObjectManagerExtensions
	{
		/// <summary>
		/// A copy of the module head of the store whose module type's member is <paramref name="moduleMember"/>;
		/// a new object of that type when the store holds none.
		/// </summary>
		public static IDomainObject Copy(this IDomainObjectManager manager, Type moduleMember)
		{
			IDomainModule head = manager.GetDomainObjects<IDomainModule>()
				.FirstOrDefault(m => m.IsModuleHead && m.ModuleType != null && m.ModuleType.Member == moduleMember);
			return head != null ? manager.Copy(head) : manager.CreateDomainObject(moduleMember);
		}
	}
}
