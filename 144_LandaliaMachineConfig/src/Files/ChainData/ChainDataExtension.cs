/*
 * Converts link delta data in both directions between the XML wrappers in ChainData and the Model
 * types, mapping missing pieces to null rather than to defaults.
 */
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Files.ChainData
{
	internal static class ChainDataExtension
	{
		public static Model.DeltaData ToDeltaData(this ChainData.DeltaData candidate)
		{
			if (candidate == null)
			{
				return null;
			}

			// A missing Shank child gives a null ShankLength, and a missing LinkToShank or
			// ShankInPlatform child gives a null frame through ToFrame.
			return new Model.DeltaData
			{
				ShankLength = candidate.Shank?.L,
				LinkToShank = candidate.LinkToShank.ToFrame(),
				ShankInPlatform = candidate.ShankInPlatform.ToFrame()
			};
		}

		public static Frame ToFrame(this LinkToShank candidate)
		{
			if (candidate == null)
			{
				return null;
			}

			return new Frame
				   {
					   X = candidate.X,
					   Y = candidate.Y,
					   Z = candidate.Z,
				   };
		}

		public static Frame ToFrame(this ShankInPlatform candidate)
		{
			if (candidate == null)
			{
				return null;
			}

			return new Frame
				   {
					   X = candidate.X,
					   Y = candidate.Y,
					   Z = candidate.Z,
				   };
		}

		public static ChainData.DeltaData ToDeltaData(this Model.DeltaData candidate)
		{
			// Casting to object makes this a reference check, so no == operator on Model.DeltaData
			// takes part.
			if ((object) candidate == null)
			{
				return null;
			}

			var v = new ChainData.DeltaData();

			var lnk = candidate.LinkToShank;
			var ship = candidate.ShankInPlatform;
			var l = candidate.ShankLength;

			// Only non-null parts become children: ShankLength null writes no Shank element, while
			// ShankLength 12.5 writes a Shank whose l is 12.5.
			if (lnk != null)
			{
				v.LinkToShank = new LinkToShank()
								{
									X = lnk.X,
									Y = lnk.Y,
									Z = lnk.Z
								};
			}

			if (ship != null)
			{
				v.ShankInPlatform = new ShankInPlatform
									{
										X = ship.X,
										Y = ship.Y,
										Z = ship.Z
									};
			}

			if (l != null)
			{
				v.Shank = new Shank
						  {
							  L = (double) l
						  };
			}

			return v;
		}
	}
}
