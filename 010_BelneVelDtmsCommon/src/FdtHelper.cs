using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using Jigfdt.Fdt100;
using BelneVel.Dtms.Common.Interfaces.Common;
using BelneVel.Dtms.Common.Xml.DTMParameterSchema;
using BelneVel.Dtms.Common.Xml.DTMSystemTagListSchema;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;

namespace BelneVel.Dtms.Common
{
    /// <summary>
    /// Contains new FDT helper methods.
    /// </summary>
    /// <remarks>
    /// As the helpers uses interfaces of the FDT assembly, no performance will be gained by converting the
    /// methods into extension methods.
    /// </remarks>
    [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "Only temporary in namespace BelneVel.Dtms.Common")]
    public static class FdtHelper
    {
        /// <summary>
        /// Gets the child DTMs of the DTM for a channel.
        /// </summary>
        /// <param name="topology">The topology.</param>
        /// <param name="commChannel">The channel.</param>
        /// <returns>The attached sensors or actors.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "Issue with Roslyn compiler.")]
        public static Dictionary<string, IDtm> GetChildDtms(this IFdtTopology topology, IFdtChannel commChannel)
        {
            // The system tag is the part of the channel path before the first '/'. A path without
            // '/' makes IndexOf return -1, and Substring then throws ArgumentOutOfRangeException.
            var channelPath = commChannel.GetChannelPath();
            var systemTag = channelPath.Substring(0, channelPath.IndexOf('/'));
            var childNodes = DTMSystemTagListRoot.Parse(topology.GetChildNodes(systemTag, channelPath));
            var childDtms = new Dictionary<string, IDtm>();

            // Each level of the parsed child list may be missing. Any missing level yields an
            // empty dictionary rather than an exception.
            var childList = childNodes.DtmChildList;
            if (childList == null)
            {
                return childDtms;
            }

            var childTagList = childList.DtmSystemTagList;
            if (childTagList == null)
            {
                return childDtms;
            }

            var childTags = childTagList.DtmSystemTag;
            if (childTags == null)
            {
                return childDtms;
            }

            foreach (var childTag in childTags)
            {
                IDtm childDtm = null;
                // Each child gets up to 19 attempts (retry 1 to 19), with 100 ms between failures.
                // One unresolvable child can therefore add about 1.9 s to the call.
                for (var retry = 1; retry < 20; retry++)
                {
                    try
                    {
                        // Workaround for FDT issue where a call must be retried a few times
                        childDtm = topology.GetDtmForSystemTag(childTag.systemTag);
                    }
                    catch
                    {
                        // ignore exception on improper DTM detection
                    }

                    // A null result and a swallowed exception are treated alike, so both lead to
                    // another attempt.
                    if (childDtm != null)
                    {
                        break;
                    }

                    Thread.Sleep(100);
                }

                // Children that never resolve are left out, so the result can hold fewer entries
                // than the tag list. Add throws if the same system tag is listed twice.
                if (childDtm != null)
                {
                    childDtms.Add(childTag.systemTag, childDtm);
                }
            }

            return childDtms;
        }

        /// <summary>
        /// Gets the value of a variable the DTM exports in its parameters, converted to the given type.
        /// </summary>
        /// <param name="dtm">The DTM.</param>
        /// <param name="variableName">The name of the exported variable.</param>
        /// <param name="type">The type the displayed value is converted to.</param>
        /// <returns>The value, or null when the DTM does not export the variable.</returns>
        public static object GetVariable(this IDtm dtm, string variableName, Type type)
        {
            var displayValue = FindVariable(dtm.GetParameters()?.DtmDevice?.ExportedVariables?.fdt_DtmVariables, variableName)?.Value?.Display?.@string;
            return displayValue == null ? null : Convert.ChangeType(displayValue, type, CultureInfo.InvariantCulture);
        }

        private static DtmVariable FindVariable(DtmVariables variables, string variableName)
        {
            if (variables == null)
            {
                return null;
            }

            foreach (var variable in variables.DtmVariable ?? new DtmVariable[0])
            {
                if (variable.name == variableName)
                {
                    return variable;
                }
            }

            foreach (var group in variables.DtmVariables_1 ?? new DtmVariables[0])
            {
                var variable = FindVariable(group, variableName);
                if (variable != null)
                {
                    return variable;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first parent DTM for an existing DTM.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="systemTagOfDtm">The system tag of the DTM.</param>
        /// <returns>The first parent DTM. Probably it is a communication channel.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "The method is diabled in the release build")]
        public static string GetCommunicationDtm(this IFdtContainer container, string systemTagOfDtm)
        {
            // The container must also implement IFdtTopology; otherwise the cast throws
            // InvalidCastException.
            var parentTags = DTMSystemTagListRoot.Parse(((IFdtTopology)container).GetParentNodes(systemTagOfDtm));

            var tagList = parentTags.DtmParentList.DtmSystemTagList;
            var tags = tagList == null ? null : tagList.DtmSystemTag;
            // This takes the first entry of the parent list. GetSystemTagOfParentForDtm takes the
            // last entry instead.
            if (tags != null && tags.Length > 0)
            {
                return tags[0].systemTag;
            }

            // If there is no parent list, the primary parent tag is used. If that is absent too,
            // the DTM's own tag is returned, so the result is never null from this step.
            return parentTags.DtmParentList.DtmPrimaryParentSystemTag != null 
                ? parentTags.DtmParentList.DtmPrimaryParentSystemTag.systemTag 
                : systemTagOfDtm;
        }

        /// <summary>
        /// Gets the channel DTMs for a channel.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="channel">The channel.</param>
        /// <returns>A list of IDtm objects.</returns>
        /// <summary>
        /// All channels of a DTM as its FDT channel collection gives them.
        /// </summary>
        public static IEnumerable<IFdtChannel> GetAllChannels(this IDtm dtm)
        {
            var collection = (dtm as IDtmChannel)?.GetChannels();
            if (collection == null)
            {
                yield break;
            }

            var enumerator = collection.GetEnumerator();
            while (enumerator.MoveNext())
            {
                if (enumerator.Current is IFdtChannel channel)
                {
                    yield return channel;
                }
            }
        }

        /// <summary>
        /// The channels of a DTM that are shown (a channel with a Visible flag that is off is left out).
        /// </summary>
        public static IEnumerable<IFdtChannel> GetVisibleChannels(this IDtm dtm)
        {
            return dtm.GetAllChannels().Where(channel => !(channel.GetType().GetProperty("Visible")?.GetValue(channel, null) is bool visible) || visible);
        }

        /// <summary>
        /// Gets the channel DTMs for a channel as the channel collection of a DTM enumerates it.
        /// </summary>
        public static IDictionary<string, IDtm> GetDtmsForChannel(this IFdtContainer container, object channel)
        {
            return GetDtmsForChannel(container, (IFdtChannel)channel);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "The method is diabled in the release build")]
        public static IDictionary<string, IDtm> GetDtmsForChannel(this IFdtContainer container, IFdtChannel channel)
        {
            if (channel == null)
            {
                throw new System.ArgumentNullException("channel");
            }

            var topology = (IFdtTopology)container;
            var channelPath = channel.GetChannelPath();
            // Same path rule as GetChildDtms: the text before the first '/' is the system tag, and
            // a path without '/' throws.
            var systemTag = channelPath.Substring(0, channelPath.IndexOf('/'));
            var childNodes = DTMSystemTagListRoot.Parse(topology.GetChildNodes(systemTag, channelPath));
            var dtms = new Dictionary<string, IDtm>();
            var childTagList = childNodes.DtmChildList.DtmSystemTagList;
            if (childTagList == null)
            {
                return dtms;
            }

            var childTags = childTagList.DtmSystemTag;
            if (childTags == null)
            {
                return dtms;
            }

            foreach (var childTag in childTags)
            {
                IDtm childDtm = null;
                // Here there are only 2 attempts (retry 1 and 2), about 200 ms at most per child.
                // Exceptions from the topology are not caught and reach the caller.
                for (var retry = 1; retry < 3; retry++)
                {
                    // Workaround for FDT issue where a call must be retried a few times
                    childDtm = topology.GetDtmForSystemTag(childTag.systemTag);
                    if (childDtm != null)
                    {
                        break;
                    }

                    Thread.Sleep(100);
                }

                // Unresolved children are omitted. A duplicate system tag makes Add throw.
                if (childDtm != null)
                {
                    dtms.Add(childTag.systemTag, childDtm);
                }
            }

            return dtms;
        }

        /// <summary>
        /// Gets the parameters of a DTM.
        /// </summary>
        /// <param name="dtm">The DTM.</param>
        /// <returns>A DTMParameterRoot element.</returns>
        public static DTMParameterRoot GetParameters(this IDtm dtm)
        {
            // The "FDT" parameter set is read. SetParameters writes the same name, so reads and
            // writes stay paired. The cast throws if the DTM does not implement IDtmParameter.
            var parameters = ((IDtmParameter)dtm).GetParameters("FDT");
            if (parameters == null)
            {
                // Null is passed through rather than parsed, so callers must handle a DTM that
                // reports no parameters.
                return null;
            }

            return DTMParameterRoot.Parse(parameters);
        }

        /// <summary>
        /// Returns the first parent DTM for an existing DTM.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="systemTag">The system tag.</param>
        /// <returns>The first parent DTM. Probably it is a communication channel.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "The method is diabled in the release build")]
        public static IDtm GetParentForDtm(this IFdtContainer container, string systemTag)
        {
            // The parent is resolved by tag lookup, so the result is whatever the topology returns
            // for that tag, including null.
            return ((IFdtTopology)container).GetDtmForSystemTag(GetSystemTagOfParentForDtm(container, systemTag));
        }

        /// <summary>
        /// Returns the system tag of the first parent DTM for an existing DTM.
        /// </summary>
        /// <param name="topology">The topology.</param>
        /// <param name="systemTag">The system tag of the DTM.</param>
        /// <returns>The system tag of the first parent DTM. Probably it is a communication channel.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "The method is diabled in the release build")]
        public static string GetSystemTagOfParentForDtm(this IFdtTopology topology, string systemTag)
        {
            var parents = DTMSystemTagListRoot.Parse(topology.GetParentNodes(systemTag));

            var tagList = parents.DtmParentList.DtmSystemTagList;
            var tags = tagList == null ? null : tagList.DtmSystemTag;
            if (tags == null || tags.Length == 0)
            {
                // With no parent list this returns the primary parent tag, or null when that is
                // absent as well.
                return parents.DtmParentList.DtmPrimaryParentSystemTag?.systemTag;
            }

            // Returns the last listed parent. For tags [A, B, C] the result is C, while
            // GetCommunicationDtm would pick A.
            return tags[tags.Length - 1].systemTag;
        }

        /// <summary>
        /// Returns the system tag of the first parent DTM for an existing DTM.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="systemTag">The system tag.</param>
        /// <returns>The system tag of the first parent DTM. Probably it is a communication channel.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "The method is diabled in the release build")]
        public static string GetSystemTagOfParentForDtm(this IFdtContainer container, string systemTag)
        {
            // The container must implement IFdtTopology, or the cast throws.
            return GetSystemTagOfParentForDtm((IFdtTopology)container, systemTag);
        }

        /// <summary>
        /// Checks if a channel indicates a safe signal.
        /// </summary>
        /// <param name="channel">The channel.</param>
        /// <returns>True if the signal is marked as safe, false if not.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "The method is diabled in the release build")]
        public static bool IsSafeSignal(IFdtChannel channel)
        {
            // Channels that are not IIoChannel always count as not safe.
            return channel is IIoChannel && ((IIoChannel)channel).IsSafe;
        }

        /// <summary>
        /// Sets the fdt parameters of a DTM.
        /// </summary>
        /// <param name="dtm">The DTM.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>True if successful, otherwise false.</returns>
        public static bool SetParameters(this IDtm dtm, DTMParameterRoot parameters)
        {
            var dtmParameter = (IDtmParameter)dtm;
            // The whole document is serialized and sent, so the DTM receives the full parameter
            // set, not a delta.
            var fdtParameters = parameters.ToString();
            return dtmParameter.SetParameters("FDT", fdtParameters);
        }
    }
}
