/*
 * Declares the template kinds, the template-group kinds, and an internal interface for a manager
 * that holds group and template lists with a change event for each. Templates are added under a
 * group type but removed by template type alone.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Deployment.Application;
using System.Collections;
using System.Collections.Generic;
using Syritia.ObjectStore.DomainObjects;
using Syritia.Components;

namespace BelneVel.CatalogEditor.ViewModel
{
    // ********************************************************** public enums ***

    /// <summary>
    /// Enumeration of template types
    /// </summary>
    public enum VMTemplateTypes
    {
        /// <summary>
        /// Members take implicit values from zero in declaration order, so inserting one in the
        /// middle renumbers every later member.
        /// </summary>
        Folder,
        PhysicalObject,
        ActiveDevice,
        KinematicMachine,
        Base,
        Tcp,
        KinematicNode,
        DeviceInterface,
        ParameterDescription,
        CommandSubroutineDescription,
        KinematikMotor,
        KinematikServo,
        KinematikDrive,
        KinematikControl,
        KinematikBrake,
        KinematikEncoder,
        ExternalKinematikKRC4V82,
        SignalGroup,
        Signal,
        Option,
        BlobFile,
        KMC
    }

    /// <summary>
    /// Enumeration of template group types
    /// </summary>
    public enum VMTemplateGroupTypes
    {
        /// <summary>
        /// These are also numbered from zero; KMC appears here and in VMTemplateTypes, but the two
        /// enums are distinct types.
        /// </summary>
        Misc,
        Components,
        Parts,
        IO,
        ExternalKinematic,
        KMC
    }

    /// <summary>
    /// Without an access modifier, the interface is internal and visible only inside this assembly.
    /// </summary>
    interface IVMTemplateManager
    {
        /// <summary>
        /// All available groups
        /// </summary>
        IList<VMTemplateGroup> Groups { get; }
        /// <summary>
        /// All available templates
        /// </summary>
        IList<VMTemplate> Templates { get; }

        event EventHandler GroupsChanged;
        event EventHandler TemplateListChanged;

        void AddGroup(VMTemplateGroupTypes type, string displayName);
        void RemoveGroup(VMTemplateGroupTypes type);
        void AddTemplate(VMTemplateGroupTypes groupType, VMTemplateTypes type, string displayName, Image displayImage, string templatePath);
        void RemoveTemplate(VMTemplateTypes type);
    }
}
