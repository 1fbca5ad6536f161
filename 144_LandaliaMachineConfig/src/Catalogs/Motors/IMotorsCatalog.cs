/*
 * The read side lists motor summaries and resolves a motor by id, or a variant by motor id plus
 * motor-data and servo-data names. The builder adds or replaces motors and variants and saves
 * them.
 */
using Landalia.MachineConfig.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace Landalia.MachineConfig.Catalogs.Motors
{
    public interface IMotorsCatalog : ICatalog
    {
        IEnumerable<MotorInformation> GetAllMotors();

        Motor GetMotor(string motorId);

        MotorVariant GetMotorVariant(string motorId, string motorDataName, string servoDataName);
    }

    public interface IMotorsCatalogBuilder : IMotorsCatalog, ICatalogBuilder, IDisposable
    {
        void AddOrUpdate(Motor motor);

        void AddOrUpdate(MotorVariant motorVariant);

        void Save(Stream stream);

        void Save(string filePath);

        void Save(ZipArchive zipArchive);
    }
}
