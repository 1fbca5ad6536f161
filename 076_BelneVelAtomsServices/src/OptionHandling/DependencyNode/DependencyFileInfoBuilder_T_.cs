/*
 * Converts between dependency paths and dependency node data. BuildDependencyFileInfoFromFilePath
 * parses a path. It takes off a leading "~ControllerType [Vversion]\" and "~OPT option\" prefix,
 * turns those into platform and option nodes through AddDependencyNodeData, and keeps the rest as
 * the target file path. Rooted paths go to HandleVersionNodeInAbsolutePath instead.
 * GenerateDependencyPath works the other way, writing nodes back into the same prefix form, which
 * CleanForFileName can flatten. The batch methods call the single-path parser and pair its results
 * with caller objects.
 */
using System ;
using System.Collections.Generic ;
using System.Linq ;
using System.IO ;
using System.Text.RegularExpressions ;
using JetBrains.Annotations ;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Data ;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Interfaces ;
using BelneVel.Contracts.DeviceInfo ;
using BelneVel.CoreUtil.ExtensionMethods ;

namespace BelneVel.AtomsServices.OptionHandling.DependencyNode
    {
    public class DependencyFileInfoBuilder : IDependencyFileInfoBuilder
        {
        #region Fields

        private const string ControllerGroupIdentifier = "Controller" ;
        private const string ControllerTypeGroupIdentifier = "ControllerType" ;
        private const string ControllerVersionGroupIdentifier = "ControllerVersion" ;

        /// <summary>
        /// Both prefix segments are optional but must appear in this order and each must end with a
        /// backslash. For "~KSS V8.2\~OPT Foo\sub\f.txt" the groups are ControllerType "KSS",
        /// ControllerVersion "8.2", OptionIdentifier "Foo" and TargetFilePath "sub\f.txt". The lazy
        /// groups stop at the first following backslash, and a path with no prefix puts everything
        /// into TargetFilePath.
        /// </summary>
        private const string DependencyFileInfoPattern =
            @"^(((~(?<ControllerType>(KSS|VSS))( V(?<ControllerVersion>.*?))?)\\)?(~OPT (?<OptionIdentifier>.*?)\\)?)(?<TargetFilePath>.*)" ;

        private const string OptionIdentifierGroupIdentifier = "OptionIdentifier" ;
        private const string TargetFilePathGroupIdentifier = "TargetFilePath" ;

        private const string Tilde = "~" ;
        #endregion

        /// <summary>
        /// Strips the markers in sequence, so "~KSS V8.2\~OPT Foo" becomes "KSS V8.2\OPT Foo", then
        /// "KSS8.2\OPT Foo", then "KSS8_2\OPT Foo", and finally "KSS8_2\OPTFoo". Directory
        /// separators are left in place.
        /// </summary>
        public static string CleanForFileName ( [ NotNull ] string value )
            {
            return
                value.Replace ( "~" , string.Empty )
                     .Replace ( " V" , string.Empty )
                     .Replace ( "." , "_" )
                     .Replace ( " " , string.Empty ) ;
            }

        /// <summary>
        /// An empty option or ControllerType.None adds no node, so both empty gives a container
        /// with no nodes. The option node is added before the platform node.
        /// </summary>
        public DependencyFileInfoContainer<T> BuildDependencyFileInfoContainerFromDependingControllerAndDependingOption<T> ( T referenceObject , ControllerType controllerType , string controllerVersion , string dependingOption )
            {
            var dependencyFileInfo = new DependencyFileInfo() ;

            if ( ! string.IsNullOrEmpty ( dependingOption ) )
                {
                dependencyFileInfo.DependencyNodeDatas.Add ( new OptionDependencyNodeData ( dependingOption ) ) ;
                }

            if ( controllerType != ControllerType.None )
                {
                dependencyFileInfo.DependencyNodeDatas.Add ( new PlatformDependencyNodeData ( controllerType , controllerVersion ) ) ;
                }

            return new DependencyFileInfoContainer<T> ( dependencyFileInfo , referenceObject ) ;
            }

        /// <summary>
        /// Builds the inverse of the parser's prefix, for example Platform(KSS, "8.2") plus
        /// Option("Foo") gives "~KSS V8.2" joined with "~OPT Foo".
        /// </summary>
        public string GenerateDependencyPath ( ICollection<DependencyNodeData> dependencyNodeDatas , bool generateForFileName = false )
            {
            if ( dependencyNodeDatas == null )
                {
                throw new ArgumentNullException ( "dependencyNodeDatas" ) ;
                }

            string directory = string.Empty ;
            string controller = string.Empty ;
            if ( ! dependencyNodeDatas.Any ( ) )
                {
                // An empty collection maps to the fixed "Common" path rather than an empty string.
                return "Common" ;
                }

            // Each node kind overwrites its own variable, so if a kind repeats, the last node of
            // that kind decides the result. Nodes of any other type are ignored.
            foreach ( var node in dependencyNodeDatas )
                {
                var controllerNode = node as PlatformDependencyNodeData ;
                if ( controllerNode != null )
                    {
                    string controllerType = string.Format ( "{0}{1}" , Tilde , controllerNode.ControllerType ) ;
                    controller = string.IsNullOrEmpty ( controllerNode.Version ) ? string.Format ( "{0}" , controllerType ) : string.Format ( "{0} V{1}" , controllerType , controllerNode.Version ) ;
                    }

                var optionNode = node as OptionDependencyNodeData ;
                if ( optionNode != null )
                    {
                    directory = string.Format ( "{0}OPT {1}" , Tilde , optionNode.Option ) ;
                    }
                }

            // Path.Combine skips an empty part, so a collection holding only an option yields just
            // "~OPT Foo".
            string path = Path.Combine ( controller , directory ) ;
            return generateForFileName ? CleanForFileName ( path ) : path ;
            }

        /// <summary>
        /// Builds a dependency file info from a multiple of file paths
        /// </summary>
        /// <param name="filePaths">A enumerable of full paths to files</param>
        public IEnumerable<DependencyFileInfo> BuildDependencyFileInfoFromFilePaths ( IEnumerable<string> filePaths )
            {
            // Because this is an iterator, the null check and all parsing run only when the result
            // is enumerated, not when the method is called.
            if ( filePaths == null )
                {
                throw new ArgumentNullException ( "filePaths" ) ;
                }

            foreach ( string filePath in filePaths )
                {
                yield return BuildDependencyFileInfoFromFilePath ( filePath ) ;
                }
            }

        /// <summary>
        /// Builds a dependency file info from a file paths including dependencies
        /// </summary>
        /// <param name="filePath">Full path to a file in local machine file system</param>
        public DependencyFileInfo BuildDependencyFileInfoFromFilePath ( string filePath )
            {
            if ( filePath == null )
                {
                throw new ArgumentNullException ( "filePath" ) ;
                }

            // Normalises separators first, because the regex and the later splits expect
            // backslashes.
            filePath = filePath.Replace ( '/' , Path.DirectorySeparatorChar ) ;
            if ( Path.IsPathRooted ( filePath ) )
                {
                return HandleVersionNodeInAbsolutePath ( filePath ) ;
                }

            // A colon in a relative path is removed so it cannot break the regex match. It is put
            // back later as a drive letter. For example, "~OPT X\C:\d\f" is parsed as "~OPT
            // X\C\d\f".
            bool fixedNonTildeFilePath = filePath.Contains ( ":" ) ;
            if ( fixedNonTildeFilePath )
                {
                filePath = filePath.Remove ( filePath.IndexOf ( ":" , StringComparison.Ordinal ) , 1 ) ;
                }

            string filePathBeforeTilde = string.Empty ;
            // Anything before the first "~" is kept aside as a plain prefix, so "sub\~KSS\f.txt"
            // is parsed as "~KSS\f.txt" with prefix "sub\".
            if ( Path.GetDirectoryName ( filePath ).Contains ( "~" ) )
                {
                filePathBeforeTilde = filePath.Substring ( 0 , filePath.IndexOf ( "~" , StringComparison.InvariantCultureIgnoreCase ) ) ;
                filePath = filePath.Remove ( 0 , filePath.IndexOf ( "~" , StringComparison.InvariantCultureIgnoreCase ) ) ;
                }

            var dependencyFileInfo = new DependencyFileInfo ( ) ;
            // The nodes are added before the target check below, so when that check returns null
            // they are thrown away.
            AddDependencyNodeData ( dependencyFileInfo , filePath ) ;

            var groups = Regex.Match ( filePath , DependencyFileInfoPattern , RegexOptions.IgnoreCase ).Groups ;
            // A "~" still present in the target's directory means a tilde segment that is not a
            // leading prefix, for example "~OPT A\x\~OPT B\f". Such paths give null instead of a
            // DependencyFileInfo.
            if ( groups [ TargetFilePathGroupIdentifier ].Value.Length > 0 && ( Path.GetDirectoryName ( groups [ TargetFilePathGroupIdentifier ].Value ) ?? string.Empty ).Contains ( "~" ) )
                {
                return null ;
                }

            string targetFilePath = Path.Combine ( filePathBeforeTilde , groups [ TargetFilePathGroupIdentifier ].Value ) ;
            if ( fixedNonTildeFilePath )
                {
                    // Splits the target at its first backslash and treats the first part as a
                    // drive. "C\d\f" becomes "C:\d\f". This replaces the combined value above, so
                    // the prefix saved before the tilde is not used on this branch.
                    groups = Regex.Match ( groups [ TargetFilePathGroupIdentifier ].Value , @"(?<Controller>^(.*?))(?<Separator>[\\])(?<TargetFilePath>.*)" ).Groups ;
                    targetFilePath = string.Format ( "{0}:\\{1}" , groups [ ControllerGroupIdentifier ].Value , groups [ TargetFilePathGroupIdentifier ].Value ) ;
                }

            dependencyFileInfo.TargetFilePath = targetFilePath ;
            return dependencyFileInfo ;
            }

        /// <summary>
        /// Builds a List of DependencyFileInfoContainer from a List of Reference Objects and a Dictionary of FilePaths to Reference objects
        /// </summary>
        /// <param name="filePaths">FILE paths, not just ZIP entry paths</param>
        public IEnumerable<DependencyFileInfoContainer<T>> BuildDependencyFileInfoContainersFromReferenceObjectsAndFilePaths<T> ( IEnumerable<T> referenceObjects , IEnumerable<string> filePaths )
            {
            // Like the other iterator, these checks are deferred until the first enumeration.
            if ( referenceObjects == null )
                {
                throw new ArgumentNullException ( "referenceObjects" ) ;
                }

            if ( filePaths == null )
                {
                throw new ArgumentNullException ( "filePaths" ) ;
                }

            var objects = referenceObjects.ToList ( ) ;
            var paths = filePaths.ToList ( ) ;

            // Objects and paths are paired by index, so their counts must match.
            if ( objects.Count != paths.Count )
                {
                throw new InvalidOperationException ( "referenceObjects and filePaths should have same size but found {0} referenceObjects and {1} filePaths.".FormatInvariant ( objects.Count , paths.Count ) ) ;
                }

            for ( int i = 0 ; i < objects.Count ; i++ )
                {
                    string filePath = paths [ i ] ;
                    // An empty or null path gives a container with no nodes. A non-empty path may
                    // also give a null DependencyFileInfo when the parser rejects it.
                    var dependencyFileInfoContainer = new DependencyFileInfoContainer<T>(string.IsNullOrEmpty(filePath)?new DependencyFileInfo(): BuildDependencyFileInfoFromFilePath ( filePath ) ,objects[i]);

                    yield return dependencyFileInfoContainer;
                }
            }

        private static void AddDependencyNodeData ( DependencyFileInfo dependencyFileInfo , string filePath )
            {
            // The pattern needs each prefix segment to end in a backslash. Without this step, a
            // bare "~OPT Foo" would not be recognised as an option.
            if ( ! filePath.EndsWith ( "\\" ) )
                {
                filePath += "\\" ;
                }

            var groups = Regex.Match ( filePath , DependencyFileInfoPattern , RegexOptions.IgnoreCase ).Groups ;
            string controller = groups [ ControllerTypeGroupIdentifier ].Value ;

            if ( ! string.IsNullOrEmpty ( controller ) )
                {
                string version = groups [ ControllerVersionGroupIdentifier ].Value ;
                // The regex only admits KSS or VSS, matched case-insensitively, and the parse is
                // also case-insensitive, so "kss" maps to the same enum value. The platform node
                // is added before the option node.
                var controllerType = ( ControllerType ) Enum.Parse(typeof(ControllerType), controller , true);
                dependencyFileInfo.DependencyNodeDatas.Add ( new PlatformDependencyNodeData ( controllerType , version ) ) ;
                }

            string option = groups [ OptionIdentifierGroupIdentifier ].Value ;
            if ( ! string.IsNullOrEmpty ( option ) )
                {
                dependencyFileInfo.DependencyNodeDatas.Add ( new OptionDependencyNodeData ( option ) ) ;
                }
            }

        private static DependencyFileInfo HandleVersionNodeInAbsolutePath(string filePath)
            {
            // A rooted path with no "~" in its directory carries no dependency, so only its target
            // is set.
            if ( ! Path.GetDirectoryName ( filePath ).Contains ( "~" ) )
                {
                return new DependencyFileInfo { TargetFilePath = filePath , } ;
                }

            // The target drops every path segment that starts with "~" and rejoins the rest with
            // backslashes. "C:\a\~KSS V8\~OPT X\f.txt" gives "C:\a\f.txt".
            var pathParts = filePath.Split ( Path.DirectorySeparatorChar ).ToList ( ) ;
            var dependencyFileInfo = new DependencyFileInfo ( )
                {
                TargetFilePath = string.Join ( "\\" , ( from part in pathParts where ! part.StartsWith ( Tilde ) select part ).ToArray ( ) ) ,
                } ;

            // Only the text from the first "~" onward is parsed for nodes. In the example above
            // that is "~KSS V8\~OPT X\f.txt", which yields KSS version "8" and option "X".
            filePath = filePath.Remove ( 0 , filePath.IndexOf ( Tilde , StringComparison.InvariantCultureIgnoreCase ) ) ;
            AddDependencyNodeData ( dependencyFileInfo , filePath ) ;
            return dependencyFileInfo ;
            }
        }
    }
