using System.Collections.Generic;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CodeGeneration;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Model;
using BelneVel.MadaConfiguration.Parsing;

namespace BelneVel.MadaConfiguration.FileGenerators
{
    /// <summary>
    ///     Defines members to produce MaDa Files from a given model.
    /// </summary>
    public interface IMadaFileModel
    {
        /// <summary>
        ///     Gets all MaDa Files.
        /// </summary>
        IEnumerable<MadaFile> MadaFiles { get; }

        /// <summary>
        ///     Generates MaDa Files.
        /// </summary>
        void GenerateFiles(ContextInfo contextInfo);

        /// <summary>
        ///     Adds a MaDa file.
        /// </summary>
        /// <param name="madaFile">The file to add.</param>
        void AddFile(MadaFile madaFile);
    }

    /// <summary>
    ///     Creates MaDa file models.
    /// </summary>
    public interface IMadaFileModelFactory
    {
        /// <summary>
        ///     Gets an appropriate <see cref="IMadaFileModel" /> for a given controller environment
        /// </summary>
        /// <param name="deviceController">The controller</param>
        /// <param name="environmentContext">The context</param>
        /// <param name="model">The platform model</param>
        /// <returns>A <see cref="IMadaFileModel" /> if possible, otherwise <c>null</c>.</returns>
        IMadaFileModel GetModel(
            IDeviceController deviceController, IEnvironmentContext environmentContext, IPlatformModel model);
    }
}
