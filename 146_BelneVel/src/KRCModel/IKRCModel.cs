/*
 * Declares the root model interface. It hands out the command, language, logbook, message,
 * persistence and user-text services, and exposes office mode and user mode together with their
 * change events. It also lets callers register extra services by type and expand meta paths.
 */
using System;

using BelneVel.KRCModel.Commands;
using BelneVel.KRCModel.Language;
using BelneVel.KRCModel.LogBook;
using BelneVel.KRCModel.Messages;
using BelneVel.KRCModel.Persistence;

namespace BelneVel.KRCModel
{
    public interface IKRCModel
    {
        event EventHandler DeviceChanged;
        event EventHandler OfficeModeChanged;
        event EventHandler UserModeChanged;

        ICommands Commands { get; }
        ILanguage Language { get; }
        ILogBook LogBook { get; }
        IMessage Messages { get; }
        bool OfficeMode { get; }
        IPersistence Persistence { get; }
        string SystemInstallationPath { get; }
        short UserMode { get; set; }        
        IUserText UserText { get; }
        

        void AddService(Type serviceType, object sevice);
        string ExpandMetaPath(string path);
    }
}
