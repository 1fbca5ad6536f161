/*
 * Turns changed domain objects into online update values, keyed by the symbol targets generated
 * for them. Calculate asks the symbol table for each object's symbols and appends one OnlineUpdate
 * per symbol to a list under that symbol's Target, so a target can collect several updates.
 * CalculateOnlineUpdate picks the value text by the kind of object: a motion node yields a
 * Cartesian or axis position in KRL form, a profile node yields its expression or distance, and
 * anything else throws NotSupportedException.
 */
namespace BelneVel.CodeGeneration
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using Atoms;
    using BelneVel.Atoms.Actions;
    using BelneVel.Atoms.Kinematic;
    using BelneVel.Atoms.Path;
    using TransformationService;

    internal static class LegacyRedundantAlgorithmFromKrcOnline
    {
        /// <summary>
        /// Calculates the specified source with symbols.
        /// </summary>
        /// <param name="sourceWithSymbols">The source with symbols.</param>
        /// <param name="symbols">The symbols.</param>
        internal static OnlineUpdates Calculate(IEnumerable<IDomainObject> sourceWithSymbols, SymbolTable symbols)
        {
            var updates = new OnlineUpdates();
            foreach (IDomainObject domainObject in sourceWithSymbols)
            {
                foreach (Symbol symbol in symbols.GetSymbolsFor(domainObject))
                {
                    if (!updates.Table.ContainsKey(symbol.Target))
                    {
                        // Difference to LegacyAlg. Multiple changes at one variable are not allowed in SPS. 
                        updates.Table.Add(symbol.Target, new List<OnlineUpdate>());
                    }

                    // An exception from CalculateOnlineUpdate leaves Calculate, so no partial
                    // table is returned.
                    updates.Table[symbol.Target].Add(CalculateOnlineUpdate(symbol, domainObject));
                }
            }

            return updates;
        }

        private static string AxisToKrl(IDomainObjectList<IKinematicNodePosition> positions)
        {
            // Needed because an empty list would leave "{", and the Substring below would get a
            // negative length and throw.
            if (positions.Count == 0)
            {
                return string.Empty;
            }

            string krlString = "{";

            for (int i = 0; i < positions.Count; i++)
            {
                // Only the first six positions get an A1 to A6 label; a seventh or later value is
                // appended without a label.
                switch (i + 1)
                {
                    case 1:
                        krlString += "A1";
                        break;

                    case 2:
                        krlString += "A2";
                        break;

                    case 3:
                        krlString += "A3";
                        break;

                    case 4:
                        krlString += "A4";
                        break;

                    case 5:
                        krlString += "A5";
                        break;

                    case 6:
                        krlString += "A6";
                        break;
                }

                // Invariant culture keeps a dot as the decimal separator: positions 10.5 and -20
                // give {A1 10.5, A2 -20}.
                krlString += " " + positions[i].Value.ToString(CultureInfo.InvariantCulture) + ", ";
            }

            // Removes the trailing ", " left after the last position.
            krlString = krlString.Substring(0, krlString.Length - 2) + "}";
            return krlString;
        }

        private static OnlineUpdate CalculateOnlineUpdate(Symbol generatedSymbol, IDomainObject source)
        {
            var onlineUpdate = new OnlineUpdate { Name = generatedSymbol.VariableName };

            // Source is a motion node
            var motionNode = source as IMotionNode;
            // Motion nodes are tested first, so an object that is both kinds of node is treated as
            // a motion node.
            if (motionNode != null)
            {
                // The IsCartesian flag must agree with the path type; a Cartesian node on an axes
                // path, or an axis node whose symbol has no target, throws.
                if (motionNode.IsCartesian && motionNode.Path.PathType == PathType.Cartesian)
                {
                    onlineUpdate.Data = motionNode.CartesianPosition.ToKRL();
                }
                else if (!motionNode.IsCartesian && motionNode.Path.PathType == PathType.Axes && generatedSymbol.Target != null)
                {
                    onlineUpdate.Data = AxisToKrl(motionNode.AxesPositions);
                }
                else
                {
                    throw new NotSupportedException("Illegal Change to MotionNode for OnlineMode");
                }

                return onlineUpdate;
            }

            // Source is a profile node
            var profileNode = source as IProfileNode;
            if (profileNode != null)
            {
                // Velocity, Acceleration and Expression symbols all take the Expression text;
                // Distance uses invariant number format, so 12.5 becomes "12.5"; any other source
                // name throws.
                if (generatedSymbol.Source == "Velocity" || generatedSymbol.Source == "Acceleration" || generatedSymbol.Source == "Expression")
                {
                    onlineUpdate.Data = profileNode.Expression;
                }
                else if (generatedSymbol.Source == "Distance")
                {
                    onlineUpdate.Data = profileNode.Distance.ToString(CultureInfo.InvariantCulture.NumberFormat);
                }
                else
                {
                    throw new NotSupportedException("Illegal Change to ProfileNode for OnlineMode");
                }

                return onlineUpdate;
            }

            throw new NotSupportedException("Illegal Change for OnlineMode");
        }
    }
}
