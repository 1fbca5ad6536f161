/*
 * Fills a command parameter dictionary with any parameters a motion type needs that are missing,
 * and leaves present entries untouched. Each Ensure method mutates and returns the same
 * dictionary, so the calls can be chained. The Lin, Circ and Ptp bundles differ only in the chain
 * they run. EnsureParameter is the one place where a parameter is created: it builds the parameter
 * through a fresh ParameterBuilder and stores it under the requested key.
 */
using System;
using System.Collections.Generic;

namespace Landalia.TechnologyCore.CodeGenerators
{
    internal static class ParameterDictionaryExtensions
    {
        internal static IDictionary<string, ICommandParameter> EnsureLinParameters(
            this IDictionary<string, ICommandParameter> parameters)
        {
            // The linear chain ensures the point name, then the point, then the movement data
            // pair.
            return parameters.EnsurePointName().EnsurePoint().EnsureMovementData();
        }

        internal static IDictionary<string, ICommandParameter> EnsureCircParameters(
            this IDictionary<string, ICommandParameter> parameters)
        {
            // Same as the linear chain, with the help point name and help point inserted before
            // the movement data.
            return parameters.EnsurePointName().EnsurePoint().EnsureHelpPointName().EnsureHelpPoint().EnsureMovementData();
        }

        internal static IDictionary<string, ICommandParameter> EnsurePtpParameters(
            this IDictionary<string, ICommandParameter> parameters)
        {
            // PTP uses its own movement data pair in place of EnsureMovementData.
            return parameters.EnsurePointName().EnsurePoint().EnsurePtpMovementData();
        }

        internal static IDictionary<string, ICommandParameter> EnsureParameter(
            this IDictionary<string, ICommandParameter> parameters, string identifier,
            Action<ParameterBuilder> factory)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException(nameof(parameters));
            }

            if (identifier == null)
            {
                throw new ArgumentNullException(nameof(identifier));
            }

            if (factory == null)
            {
                throw new ArgumentNullException(nameof(factory));
            }

            // An existing entry is kept as it is, so repeated calls are harmless and
            // caller-supplied parameters are never replaced.
            if (!parameters.ContainsKey(identifier))
            {
                var builder = ParameterBuilder.CreateNew();
                factory(builder);
                // The factory must add a parameter under this same identifier, because it is read
                // back from the builder by that key.
                parameters[identifier] = builder.GetParameter(identifier);
            }

            return parameters;
        }

        internal static IDictionary<string, ICommandParameter> EnsurePointName(
            this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.EnsureParameter("PointName", p => { p.AddPointName(); });
        }

        internal static IDictionary<string, ICommandParameter> EnsureHelpPointName(
            this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.EnsureParameter("HelpPointName", p => { p.AddHelpPointName(); });
        }

        internal static IDictionary<string, ICommandParameter> EnsureHelpPoint(
            this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.EnsureParameter("HelpPoint", p => { p.AddHelpPoint(); });
        }

        internal static IDictionary<string, ICommandParameter> EnsurePoint(
            this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.EnsureParameter("Point", p => { p.AddPoint(); });
        }

        internal static IDictionary<string, ICommandParameter> EnsureMovementData(
            this IDictionary<string, ICommandParameter> parameters)
        {
            // The first factory stores the created movement data parameter in this local, and the
            // second factory passes it to AddMovementDataName, so the two calls must stay in this
            // order. If MovementData already exists but MovementDataName does not, the first
            // factory never runs and null is passed on.
            VariableCommandParameter movementDataParameter = null;
            return parameters.EnsureParameter("MovementData", p =>
                {
                    p.AddMovementData("LCPDAT1", out movementDataParameter, false);
                })
                .EnsureParameter("MovementDataName", p =>
                {
                    p.AddMovementDataName(movementDataParameter);
                });
        }

        internal static IDictionary<string, ICommandParameter> EnsurePtpMovementData(
            this IDictionary<string, ICommandParameter> parameters)
        {
            // This is the same pairing as EnsureMovementData, but it uses the PTP builder methods
            // and passes "PPDAT1" where the linear version passes "LCPDAT1".
            IVariableCommandParameter movementDataParameter = null;
            return parameters.EnsureParameter("MovementData", p =>
                {
                    p.AddMovementDataPtp("PPDAT1", out movementDataParameter);
                })
                .EnsureParameter("MovementDataName", p =>
                {
                    p.AddMovementDataPtpName(movementDataParameter);
                });
        }
    }
}
