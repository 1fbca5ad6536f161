namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// Kind of file a solution was opened from.
	/// </summary>
	public enum SolutionType
	{
		Unknown,
		Solution,
		Project = Solution,
		Catalog,
		CatalogLocal,
		CatalogRemote,
		CatalogConverter,
		MachinesCatalog,
		Lexicon,
		Clipboard,
		Designer,
		Editable,
		SingleRobot,
		OnlineContollerTarget,
		MES,
		SOLUTIONTYPECATALOG = Catalog,
	}
}
