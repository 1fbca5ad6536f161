namespace BelneVel.MadaConfiguration.DataAccess.Implementation
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Text.RegularExpressions;
    using Syritia.ObjectStore.DomainObjects;
    using BelneVel.Atoms;
    using BelneVel.Atoms.KinematicMachine;
    using BelneVel.AtomsServicesInterfaces;
    using BelneVel.MadaConfiguration.Interfaces;

    /// <summary>
    /// Base class for handling requests and accessing or configuring values.
    /// </summary>
    public abstract class ReadWriteAccessHandlerBase : IReadWriteAccessHandler
    {
        #region Static Fields

        /// <summary>
        /// The regular expression for token.
        /// </summary>
        private static readonly Regex TokenRegex = new Regex(@"\{\@(?<Token>.+?)\}", RegexOptions.Compiled | RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ReadWriteAccessHandlerBase"/> class.
        /// </summary>
        /// <param name="madaServices">The interface of the Mada services.</param>
        /// <param name="atomsServices">The interface of the Atoms services.</param>
        protected ReadWriteAccessHandlerBase(IMadaServices madaServices, IAtomsServices atomsServices)
        {
            // MadaServices is static, so every new handler replaces the instance used by all
            // handlers, including the static token lookup.
            MadaServices = madaServices;
            this.AtomsServices = atomsServices;
        }

        #endregion

        /// <summary>
        /// Gets the write actions.
        /// </summary>
        /// <param name="rootObject">The root object handling the write action.</param>
        /// <param name="targetUri">The target URI path for a target.</param>
        /// <param name="accessItem">The access item for write action.</param>
        /// <param name="value">The value for the write action.</param>
        /// <returns>A list of write actions.</returns>
        [JetBrains.Annotations.NotNull]
        protected abstract IList<DataAccessAction> GetWriteActionsInternal([JetBrains.Annotations.NotNull] INamedDomainObject rootObject, [JetBrains.Annotations.NotNull] Uri targetUri, [JetBrains.Annotations.NotNull] ReadWriteAccessItem accessItem, [JetBrains.Annotations.NotNull] object value);

        #region Static Properties

        /// <summary>
        /// Gets the mada services.
        /// </summary>
        /// <value>
        /// The mada services.
        /// </value>
        [JetBrains.Annotations.NotNull]
        protected static IMadaServices MadaServices { get; set; }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the atoms services.
        /// </summary>
        /// <value>The service framework for the Atoms data model component</value>
        [JetBrains.Annotations.NotNull]
        protected IAtomsServices AtomsServices { get; private set; }

        #endregion

        /// <summary>
        /// Prepares the actions in this section.
        /// </summary>
        /// <param name="writeActions">The write actions.</param>
        public virtual void PrepareActions(
            [JetBrains.Annotations.NotNull] IEnumerable<DataAccessAction> writeActions)
        {
        }

        #region Methods

        /// <summary>
        /// Gets all actions related to this instance for the specified write.
        /// </summary>
        /// <param name="rootObject">The root object handling the write action.</param>
        /// <param name="readWriteAccessItem">The read and write access item for the write action.</param>
        /// <param name="value">The value for the write action.</param>
        /// <returns>
        /// A list of write actions for the given item and value.
        /// </returns>
        [JetBrains.Annotations.NotNull]
        [JetBrains.Annotations.ItemNotNull]
        public IEnumerable<DataAccessAction> GetWriteActions(
            [JetBrains.Annotations.NotNull] INamedDomainObject rootObject,
            [JetBrains.Annotations.NotNull] ReadWriteAccessItem readWriteAccessItem,
            [JetBrains.Annotations.NotNull] object value)
        {
            if (readWriteAccessItem == null)
            {
                throw new DataAccessException("Unknown property for write access!");
            }

            var targetUri = new Uri(readWriteAccessItem.TargetPath);
            targetUri = ReplaceTokens(targetUri, rootObject);

            return this.GetWriteActionsInternal(rootObject, targetUri, readWriteAccessItem, value);
        }

        #endregion

        /// <summary>
        /// Replaces the tokens of a path with the token values.
        /// </summary>
        /// <param name="uri">The m from which the token are to be replaced.</param>
        /// <param name="domainObject">The kinematic node for which the path is valid.</param>
        /// <returns>
        /// The URI with tokens resolved using the <paramref name="domainObject"/>
        /// </returns>
        [JetBrains.Annotations.NotNull]
        protected internal static Uri ReplaceTokens([JetBrains.Annotations.NotNull] Uri uri, [JetBrains.Annotations.NotNull] INamedDomainObject domainObject)
        {
            // Tokens such as "{@AxisName}" become positional placeholders "{0}", "{1}" in the
            // order they appear, then are filled from the domain object.
            List<string> tokens;
            string formattedUriString = GetFormatString(uri.OriginalString, out tokens);

            object[] tokenValues = new object[tokens.Count];
            for (int j = 0; j < tokens.Count; j++)
            {
                tokenValues[j] = GetTokenValue(tokens[j], domainObject);
            }

            // The text outside tokens goes through string.Format unchanged, so any other literal
            // brace in the path makes the format call throw.
            return new Uri(string.Format(formattedUriString, tokenValues));
        }

        /// <summary>
        /// Gets the format string used for replacing the tokens.
        /// </summary>
        /// <param name="uriString">The URI as string containing the tokens.</param>
        /// <param name="tokenList">The token list.</param>
        /// <returns>
        /// A string with formats.
        /// </returns>
        [JetBrains.Annotations.NotNull]
        protected static String GetFormatString([JetBrains.Annotations.NotNull] string uriString, [JetBrains.Annotations.NotNull] out List<string> tokenList)
        {
            // Builds a composite format string by keeping each token's opening brace, replacing
            // "@Name" with the token's index, and adding a closing brace.
            StringBuilder uriBuilder = new StringBuilder();
            tokenList = new List<string>();

            // The match is lazy and does not look at case, so "{@AxisName}" captures only
            // "AxisName", and several tokens in one path are matched one by one.
            MatchCollection tokensMatches = TokenRegex.Matches(uriString);

            int lastIndex = 0;
            for (int i = 0; i < tokensMatches.Count; i++)
            {
                Match match = tokensMatches[i];
                tokenList.Add(match.Groups["Token"].Value);
                // The cut is made one character past the match, so the text copied before the
                // index ends with the match's own '{'.
                int searchIndex = match.Index + 1;
                uriBuilder.Append(uriString.Substring(lastIndex, searchIndex - lastIndex))
                    .Append(i)
                    .Append("}");
                // Skips the rest of the match, including its closing brace. For example, "a{@X}b"
                // has its match at 1 with length 5, so the next copy starts at 6 and the result is
                // "a{0}b".
                lastIndex = searchIndex + match.Length - 1;
            }

            uriBuilder.Append(uriString.Substring(lastIndex));
            return uriBuilder.ToString();
        }

        /// <summary>
        /// Gets the source object that has to be written.
        /// </summary>
        /// <param name="rootObject">The root object the access item has as its root.</param>
        /// <param name="accessItem">The read/write access item for which a source is to be found.</param>
        /// <returns>The source object that is to be written based on the given item.</returns>
        [JetBrains.Annotations.NotNull]
        protected IDomainObject GetSourceObject(
            [JetBrains.Annotations.NotNull] INamedDomainObject rootObject,
            [JetBrains.Annotations.NotNull] ReadWriteAccessItem accessItem)
        {
            // Only the local path of the model URI is used; its scheme, host and fragment are
            // ignored.
            var source = accessItem.ModelPath;

            // Split URI to obtain path and local path
            var modelUri = new Uri(source);
            string uriLocalPath = modelUri.LocalPath;

            var property = rootObject.PropertiesRoot.GetProperty(uriLocalPath);
            if (property != null)
            {
                return property;
            }

            // May return null when neither a property nor a node exists at the path.
            return rootObject.PropertiesRoot.GetNode(uriLocalPath);
        }

        /// <summary>
        /// Gets the token value.
        /// </summary>
        /// <param name="tokenString">Enumeration of tokens describing the value a property URI path may contain.</param>
        /// <param name="domainObject">The kinematic node in which the token value is to be found.</param>
        /// <returns>
        /// Gets the value of a token.
        /// </returns>
        [JetBrains.Annotations.NotNull]
        private static object GetTokenValue([JetBrains.Annotations.NotNull] string tokenString, [JetBrains.Annotations.NotNull] INamedDomainObject domainObject)
        {
            if (domainObject == null)
            {
                throw new ArgumentNullException("domainObject");
            }

            // Enum.IsDefined is case-sensitive, so a token that the regex matches but that differs
            // in case from a MadaToken name is still rejected here.
            if (!Enum.IsDefined(typeof(MadaToken), tokenString))
            {
                throw new ArgumentException("Invalid token string", "tokenString");
            }

            var token = (MadaToken)Enum.Parse(typeof(MadaToken), tokenString);
            // A drive is resolved through its kinematic node. Objects that are neither a node nor
            // a drive reach the final throw.
            IKinematicNode kinematicNode = domainObject as IKinematicNode ?? (domainObject as IDrive)?.KinematicNode;
            if (kinematicNode != null)
            {
                // The node must be known to the current MadaServices before any token value is
                // produced.
                if (MadaServices.GetKinematicNodeService(kinematicNode) == null)
                {
                    throw new ArgumentException("Unknown IKinematicNode", "domainObject");
                }

                switch (token)
                {
                    case MadaToken.AxisName:
                        // The axis name comes from the domain object itself, so for a drive it is
                        // the drive's name rather than the node's.
                        return domainObject.Name;
                    case MadaToken.AxisIdentifier:
                        return kinematicNode.GetIdentifier();
                    case MadaToken.GlobalAxisIndex:
                        // The second argument 1 is passed to every index lookup; only the
                        // extern-axis case adds the extra true flag.
                        return kinematicNode.GetIndex(IndexScope.System, 1);
                    case MadaToken.ExternAxisIndex:
                        return kinematicNode.GetIndex(IndexScope.System, 1, true);
                    case MadaToken.RobotAxisIndex:
                        return kinematicNode.GetIndex(IndexScope.Interpolator, 1);
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            throw new ArgumentOutOfRangeException();
        }

    }
}
