using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.DataModel;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Transformation
{
	/// <summary>
	/// Every member tolerates a null declaration list, returning null, default or false.
	/// </summary>
	public class KrlDataAccess : IKrlDataAccess
	{
		/// <summary>Represents the KRL declaration list of a program.</summary>
		private readonly IDeclarationList declarationList;

		/// <summary>Represents a global data model node.</summary>
		private readonly DataStoreList dataStoreList;

		/// <summary>
		/// Initializes a new instance of the <see cref="KrlDataAccess"/> class.
		/// </summary>
		/// <param name="declarationList">Represents the KRL declaration list of a program - this is the main entry point to all KRL declarations.</param>
		public KrlDataAccess(IDeclarationList declarationList)
		{
			this.declarationList = declarationList;
			// The data store list is read once here; later changes to the declaration list's
			// stores are not picked up.
			dataStoreList = GetDataStoreList(declarationList);
		}

		/// <inheritdoc/>
		public IList<IKrlDeclaration> AllDeclarations => declarationList;

		/// <inheritdoc/>
		public T GetDeclaration<T>(string name) where T : IIdentifierDeclaration
		{
			return declarationList != null
				? declarationList.GetDeclaration<T>(name)
				: default;
		}

		/// <inheritdoc/>
		public IKrlE6Pos GetKrlPoint(string name)
		{
			var declaration = GetDeclaration<IVariableDeclaration>(name);
			return declaration?.GetDataValue<IKrlE6Pos>();
		}

		/// <inheritdoc/>
		public IStatementDataStore GetDataStore(string id)
		{
			if (dataStoreList == null)
				return null;

			// Unknown ids give null rather than an exception.
			return dataStoreList.Stores.TryGetValue(id, out var dataStore)
				? dataStore
				: null;
		}

		/// <inheritdoc/>
		public bool IsDataPublic()
		{
			return declarationList?.Public ?? false;
		}

		/// <inheritdoc/>
		public string ToKrl()
		{
			// Assumes the declaration list is an IKrlNode; any other non-null implementation makes
			// this cast throw.
			return ((IKrlNode)declarationList)?.ToKrl();
		}
		
		private static DataStoreList GetDataStoreList(IDeclarationList declarationList)
		{
			return declarationList == null
				? null
				: declarationList.GetDataStoreList();
		}
	}
}
