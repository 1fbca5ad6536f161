using System.Collections.Generic;
using System.IO;
using BelneVel.CatalogGeneratorConsole.Implementation;

namespace BelneVel.CatalogGeneratorConsole.Interfaces
{
    /// <summary>
    ///     The product information provider interface.
    /// </summary>
    public interface IProductInformationProvider
    {
        /// <summary>
        ///     The default directories.
        /// </summary>
        IList<string> DefaultDirectories { get; }
        
        /// <summary>
        ///     Gets the external kinematic data source file.
        /// </summary>
        FileInfo ExternalKinematicDataSource { get;  }
        
        /// <summary>
        ///     Gets the robot data source file.
        /// </summary>
        FileInfo RobotDataSource { get; }

        /// <summary>
        ///     Gets or sets the image source file.
        /// </summary>
        FileInfo ImageSource { get; set; }

        /// <summary>
        ///     The get kinematic information.
        /// </summary>
        /// <param name="identifier">
        ///     The identifier.
        /// </param>
        /// <returns>
        ///     The <see cref="KinematicInformation" /> object.
        /// </returns>
        KinematicInformation GetKinematicInformation(string identifier);
    }
}
