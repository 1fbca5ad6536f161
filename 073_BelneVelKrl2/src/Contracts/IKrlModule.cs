/*
 * Module contract that joins a source file and a dat file under one name and path. It also exposes
 * a declaration list, the owning model, the module type, system module info, a revision and a
 * Changed event; files can be fetched by path.
 */
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Interfaces;
using System;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlModule
    {
        event EventHandler<KrlModuleChangedEventArgs> Changed;

        IDatFile DatFile { get; }

        string DatPath { get; }
        
        IDeclarationList DeclarationList { get; }

        bool HasModel { get; }

        IKrlModel Model { get; }

        ModuleType ModuleType { get; }

        string Name { get; }
        
        string Path { get; }

        ISourceFile SourceFile { get; }

        string SourcePath { get; }
        
        SystemModule SystemModule { get; }
        
        int Revision { get; }
        
        /// <summary>
        /// Presence checks for the two file kinds the module exposes.
        /// </summary>
        bool HasDatFile();

        bool HasSourceFile();

        bool IsSystemModule();

        IKrlFile GetFile(string filePath);
    }
}
