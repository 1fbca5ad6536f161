/*
 * Treats two origin/dependent pairs as equal when their dependent options have the same Identifier
 * and MinVersion, ignoring the origin, so a set built with this comparer keeps one pair per
 * dependency.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.AtomsServices.OptionHandling
{
	public class PairOriginDependentOptionEqualityComparer : IEqualityComparer<PairOriginOptionDependentOption>
	{
		public bool Equals(PairOriginOptionDependentOption x, PairOriginOptionDependentOption y)
		{
			return x.DependentOptionDescription.Identifier == y.DependentOptionDescription.Identifier && x.DependentOptionDescription.MinVersion == y.DependentOptionDescription.MinVersion;
		}

		public int GetHashCode(PairOriginOptionDependentOption obj)
		{
			// The hash is built from the same two fields as Equals, so pairs that compare equal
			// always hash alike.
			return String.Format("{0}#{1}", obj.DependentOptionDescription.Identifier, obj.DependentOptionDescription.MinVersion).GetHashCode();
		}
	}
}
