using System;

using Syritia.Tool;

using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.ProjectGenerator.Mappings;

namespace BelneVel.ProjectGenerator
{
    /// <summary>
    ///     Help class to find external files;
    ///     E. g. Wagon Driver; MaDa
    /// </summary>
    internal interface IExternalFileHelper
    {
        /// <summary>
        ///     Find further external files respectively the directories.
        /// </summary>
        /// <param name="cabinetMapping">Cabinet Mapping</param>
        /// <param name="furtherMadaPath">Path for the specific mada path</param>
        /// <returns></returns>
        System.Collections.Generic.IDictionary<string, string> FindFurtherFiles(ElementMapping cabinetMapping, out string furtherMadaPath);

        /// <summary>
        ///     Find all MaDa's which are need for the kinematic machine. The search is depend on the robot and cabinet type.
        /// </summary>
        /// <param name="robotMapping">Robot Mapping</param>
        /// <param name="cabinetMapping">Cabinet Mapping</param>
        /// <param name="trafoMapping">Trafo Mapping</param>
        /// <param name="specificMadaPath">Path for the specific mada path</param>
        /// <returns></returns>
        System.Collections.Generic.IDictionary<string, string> FindMadaFiles(ElementMapping robotMapping, ElementMapping cabinetMapping, ElementMapping trafoMapping,
            out string specificMadaPath);

        /// <summary>
        ///     Find all wagon driver which are need for the project.
        /// </summary>
        /// <param name="mappings">Mappings list</param>
        /// <param name="wagonDriverPath">Path for the wagon driver</param>
        /// <returns></returns>
        System.Collections.Generic.IDictionary<string, string> FindWagonDriver(System.Collections.Generic.IList<Mapping> mappings, out string wagonDriverPath);

        /// <summary>
        ///     Get the version of the KSS
        /// </summary>
        /// <param name="kssMapping">Mapping of the KSS component</param>
        /// <returns></returns>
        Contracts.Version GetKSSVersion(ElementMapping kssMapping);
    }
}
