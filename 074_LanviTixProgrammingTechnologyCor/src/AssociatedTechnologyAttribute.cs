/*
 * Class-only attribute that stores a required technology name; a null name throws
 * ArgumentNullException instead of being stored.
 */
using System;

namespace LanviTix.Programming.TechnologyCore
{
    [ AttributeUsage( AttributeTargets.Class ) ]
    public class AssociatedTechnologyAttribute : Attribute
    {
        public AssociatedTechnologyAttribute( string technologyName )
        {
            TechnologyName = technologyName ?? throw new ArgumentNullException( nameof( technologyName ) );
        }

        public string TechnologyName { get; }
    }
}
