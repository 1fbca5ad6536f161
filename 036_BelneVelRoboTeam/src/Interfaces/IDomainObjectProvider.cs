using System;
using BelneVel.Atoms;

namespace BelneVel.RoboTeam.Interfaces
{
	/// <summary>
	/// Interface for domain object accessing.
	/// </summary>
	public interface IDomainObjectProvider
	{
		/// <summary>
		/// Determines whether an object with particular id exists in the database.
		/// </summary>
		/// <param name="id">Id of the object.</param>
		/// <returns>True, if a domain object exists.</returns>
		bool DomainObjectExists(string id);

		/// <summary>
		/// Gets a domain object by its id.
		/// </summary>
		/// <typeparam name="T">Type of returning object;</typeparam>
		/// <param name="id">Object id.</param>
		/// <returns>Domain object of type T.</returns>
		T GetDomainObjectById<T>(string id) where T : INamedDomainObject;

		/// <summary>
		/// Gets the id of a domain object.
		/// </summary>
		/// <param name="domainObject">Object to get the id.</param>
		/// <returns>Id of the given domain object.</returns>
		string GetId(INamedDomainObject domainObject);
	}
}
