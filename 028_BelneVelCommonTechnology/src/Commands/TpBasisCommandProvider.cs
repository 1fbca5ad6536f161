/*
 * Publishes the basis technology's movement commands under the name "BasisTech".
 */
using System.Collections.Generic;
using BelneVel.Common.Technology.Commands.Contracts;
using BelneVel.Common.Technology.Commands.Implementations;

namespace BelneVel.Common.Technology.Commands
{
    public class TpBasisCommandProvider: ITechnologyCommandProvider
    {
        /// <summary>
        /// Yields nine commands lazily in a fixed order, creating new instances on every
        /// enumeration.
        /// </summary>
        public IEnumerable<ITechnologyCommand> GetCommands()
        {
            yield return new PtpCommand();

            yield return new LinCommand();

            yield return new CircCommand();

            yield return new SplineBlockCommand();

            yield return new SplCommand();

            yield return new SLinCommand();

            yield return new SCircCommand();

            yield return new PtpSplineBlockCommand();
            yield return new SPtpCommand();
        }

        public string Name { get; } = "BasisTech";
    }
}
