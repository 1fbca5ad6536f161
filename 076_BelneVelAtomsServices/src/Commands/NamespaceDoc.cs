namespace BelneVel.AtomsServices.Commands
{
	/// <summary>
	/// This class is used for documenting the <see cref="Commands"/> namespace. 
	/// </summary>
	class NamespaceDoc
	{
		
	}
}
