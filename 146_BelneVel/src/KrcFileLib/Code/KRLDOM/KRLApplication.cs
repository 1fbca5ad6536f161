namespace BelneVel.KrcFileLib.Code.KRLDOM
{
	using BelneVel.KrcFileLib;
	using BelneVel.KrcFileLib.Code.KRLDOM;

	/// <summary>
	/// <para>Defines the top-level application object for the code document object
	/// model.</para>
	/// </summary>
	public class KRLApplication : KRLObject
	{
		private KRLModuleCollection modules;

		/// <summary>
		/// <para>Initializes a new instance of <see cref='BelneVel.KrcFileLib.Code.KRLDOM.KRLApplication'/>.</para>
		/// </summary>
		public KRLApplication()
		{
			this.modules = new KRLModuleCollection();
		}

		/// <summary>
		/// <para>Gets a collection of <see cref='BelneVel.KrcFileLib.Code.KRLDOM.KRLModule'/> objects that are contained in this application.</para>
		/// </summary>
		public KRLModuleCollection Modules
		{
			get
			{
				return this.modules;
			}
		}
	}
}
