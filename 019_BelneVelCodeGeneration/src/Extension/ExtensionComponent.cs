using System.Collections.Generic;
using Syritia.Components;
using BelneVel.CodeGeneration.PlugIn;

namespace BelneVel.CodeGeneration.Extension
{
	/// <summary>
	/// Base plug-in source that provides no model, post-processors or transformers; subclasses
	/// override what they supply.
	/// </summary>
	public class ExtensionComponent : SyritiaComponent, IPlugInSource
	{
		#region IPlugInSource Members

		/// <summary>
		/// Implements the PlugInSource.Model interface.
		/// </summary>
		public virtual IPlatformModel Model
		{
			get
			{
				return null;
			}
		}

		public virtual IList<IPostProcessor<IPlatformModel>> PostProcessors
		{
			get 
			{ 
				// A new list on every call, so adding to the result does not register anything.
				return new List<IPostProcessor<IPlatformModel>>();
			}
		}

		public virtual ITransformationProfile Profile
		{
			get;set;
		}

		/// <summary>
		/// Delivers a list with all transformer of type ITransformer of T.
		/// </summary>
		public virtual IList<ITransformer<T, IPlatformModel>> GetTransformer<T>()
		{
			return new List<ITransformer<T, IPlatformModel>>();
		}

		#endregion
	}
}
