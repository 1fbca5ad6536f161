using Syritia.ObjectStore;
using Syritia.ObjectStoreUI.StructureProvider;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;


namespace BelneVel.TreeViews.Nodes.HardwareView
{
	internal class ControllerComponentNode : LandaliaTreeBaseNode
	{
		#region Construction, Destruction


		public ControllerComponentNode([NotNull]IControllerComponent domainObject, NodeObject parentNode)
			: base(domainObject, parentNode)
		{
			if (domainObject == null)
				throw new System.ArgumentNullException(nameof(domainObject));
		}


		#endregion
		#region LandaliaTreeBaseNode Overrides


		/// <summary>
		/// Liefert das Icon dieses Structure-Tree-Knotens.
		/// </summary>
		public override object Image
		{
			get
			{
				// Suppressed image names yield no icon rather than the base icon.
				if (string.IsNullOrEmpty(ImageName))
					return null;

				return base.Image;
			}
		}


		/// <summary>
		/// Liefert den Namen des Icons dieses Structure-Tree-Knotens.
		/// </summary>
		public override string ImageName
		{
			get
			{
				string imageName = base.ImageName;
				if (imageName != null)
				{
					// Generic controller component and "KR C4" image names are suppressed.
					if (imageName.EndsWith("ControllerComponent") || imageName.StartsWith("KR C4"))
					{
						return null;
					}
				}

				return imageName;
			}
		}


		/// <summary>
		/// Liefert, ob man den Knoten kopieren kann.
		/// </summary>
		/// <returns>Immer false.</returns>
		public override bool CanCopy()
		{
			return false;
		}


		#endregion
	}
}
