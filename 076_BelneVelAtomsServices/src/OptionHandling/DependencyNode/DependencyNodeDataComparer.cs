/*
 * Treats two dependency node collections as equal when they have the same count and equal nodes at
 * each index, using DependencyNodeData.Equals.
 */
using System.Collections.Generic ;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Data ;

namespace BelneVel.AtomsServices.OptionHandling.DependencyNode
    {
    public class DependencyNodeDataComparer : IEqualityComparer<UniqueDependencyNodeDataCollection>
        {
        public bool Equals ( UniqueDependencyNodeDataCollection x , UniqueDependencyNodeDataCollection y )
            {
            if ( x.Count != y.Count )
                {
                return false ;
                }

            if ( x.Count == 0 && y.Count == 0 )
                {
                return true ;
                }

            // The comparison is positional, so the same nodes in a different order count as
            // unequal.
            for ( int i = 0 ; i < x.Count ; i++ )
                {
                DependencyNodeData xData = x [ i ] ;
                DependencyNodeData yData = y [ i ] ;

                if ( ! xData.Equals ( yData ) )
                    {
                    return false ;
                    }
                }

            return true ;
            }

        public int GetHashCode ( UniqueDependencyNodeDataCollection obj )
            {
            // Every collection gets the same hash, so hashed lookups fall back to Equals for each
            // entry.
            return 0 ;
            }
        }
    }
