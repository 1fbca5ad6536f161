using System.Collections.Generic;
using BelneVel.AtomsServices.AccessRights;

namespace BelneVel.MadaConfiguration.AccessRightImporter
{
    /// <summary>
    /// Constains all awailable method with possible access right sets for a specific configuration object property.
    /// </summary>
    internal static class AccessRight
    {
        /// <summary>
        /// This <see cref="List{T}"/> contains <see cref="KnownTools.WorkVisual"/> with <see cref="AccessRights"/> 
        /// with resettable <see cref="AccessRights.Read"/> and <see cref="AccessRights.Write"/>.
        /// </summary>
        public static List<AccessRightEntry> WoVResetAllGrantAccessExceptRestorable => 
            new List<AccessRightEntry> { new AccessRightEntry(KnownTools.WorkVisual, AccessRights.Read | AccessRights.Write, AccessRights.None) };

        /// <summary>
        /// This <see cref="List{T}"/> contains <see cref="KnownTools.WorkVisual"/> as well as 
        /// <see cref="KnownTools.CatalogEditor"/> with <see cref="AccessRights"/> 
        /// granting <see cref="AccessRights.Read"/> and <see cref="AccessRights.Write"/> for <see cref="KnownTools.WorkVisual"/>
        /// and resetting both for <see cref="KnownTools.CatalogEditor"/>.
        /// </summary>
        public static List<AccessRightEntry> WovWriteAccessCatalogEditorResetAllGrantAccessExceptRestorable =>
            new List<AccessRightEntry>
                {
                    new AccessRightEntry(KnownTools.WorkVisual, AccessRights.None, AccessRights.Read | AccessRights.Write),
                    new AccessRightEntry(KnownTools.CatalogEditor, AccessRights.Read | AccessRights.Write, AccessRights.None)
                };

        /// <summary>
        /// This <see cref="List{T}"/> contains <see cref="KnownTools.WorkVisual"/> as well as 
        /// <see cref="KnownTools.CatalogEditor"/> with <see cref="AccessRights"/> 
        /// resetting <see cref="AccessRights.Write"/> and granting <see cref="AccessRights.Read"/> for
        /// this two tools.
        /// </summary>
        public static List<AccessRightEntry> WovAndCatalogEditorReadAccess =>
            new List<AccessRightEntry>
                {
                    new AccessRightEntry(KnownTools.WorkVisual, AccessRights.Write, AccessRights.Read), 
                    new AccessRightEntry(KnownTools.CatalogEditor, AccessRights.Write, AccessRights.Read)
                };

        /// <summary>
        /// This <see cref="List{T}"/> contains <see cref="KnownTools.SmartHMI"/>, <see cref="KnownTools.WorkVisual"/> as well as 
        /// <see cref="KnownTools.CatalogEditor"/> with <see cref="AccessRights"/> 
        /// with resettable <see cref="AccessRights.Read"/> and <see cref="AccessRights.Write"/>.
        /// </summary>
        public static List<AccessRightEntry> AllToolsDeleteAllGrantAccessExceptRestorable =>
            new List<AccessRightEntry>
                {
                    new AccessRightEntry(KnownTools.SmartHMI, AccessRights.Read | AccessRights.Write, AccessRights.None),
                    new AccessRightEntry(KnownTools.WorkVisual, AccessRights.Read | AccessRights.Write, AccessRights.None),
                    new AccessRightEntry(KnownTools.CatalogEditor, AccessRights.Read | AccessRights.Write, AccessRights.None)
                };

        /// <summary>
        /// This <see cref="List{T}"/> contains <see cref="KnownTools.SmartHMI"/>, <see cref="KnownTools.WorkVisual"/> as well as 
        /// <see cref="KnownTools.CatalogEditor"/> with <see cref="AccessRights"/> 
        /// resetting all access <see cref="AccessRights.Any"/> and granting <see cref="AccessRights.All"/> for these tools.
        /// </summary>
        public static List<AccessRightEntry> AllToolsDenyAllAccess =>
            new List<AccessRightEntry>
                {
                    new AccessRightEntry(KnownTools.SmartHMI, AccessRights.Any, AccessRights.All),
                    new AccessRightEntry(KnownTools.WorkVisual, AccessRights.Any, AccessRights.All),
                    new AccessRightEntry(KnownTools.CatalogEditor, AccessRights.Any, AccessRights.All)
                };

        /// <summary>
        /// This <see cref="List{T}"/> contains <see cref="KnownTools.SmartHMI"/>, <see cref="KnownTools.WorkVisual"/> as well as 
        /// <see cref="KnownTools.CatalogEditor"/> with <see cref="AccessRights"/> 
        /// resetting <see cref="AccessRights.Read"/> and <see cref="AccessRights.Write"/> for these tools while granting 
        /// <see cref="AccessRights.DeleteRestricted"/> and <see cref="AccessRights.Catalog"/>.
        /// </summary>
        public static List<AccessRightEntry> AllToolsDenyAllAccessExceptRestorable =>
            new List<AccessRightEntry>
                {
                    new AccessRightEntry(KnownTools.SmartHMI, AccessRights.Read | AccessRights.Write, AccessRights.DeleteRestricted | AccessRights.Catalog),
                    new AccessRightEntry(KnownTools.WorkVisual, AccessRights.Read | AccessRights.Write, AccessRights.DeleteRestricted | AccessRights.Catalog),
                    new AccessRightEntry(KnownTools.CatalogEditor, AccessRights.Read | AccessRights.Write, AccessRights.DeleteRestricted | AccessRights.Catalog),
                };

        /// <summary>
        /// This <see cref="List{T}"/> contains <see cref="KnownTools.SmartHMI"/>, <see cref="KnownTools.WorkVisual"/> as well as 
        /// <see cref="KnownTools.CatalogEditor"/> with <see cref="AccessRights"/> 
        /// granting <see cref="AccessRights.Read"/> and <see cref="AccessRights.Write"/> for
        /// all three tools.       
        /// </summary>
        public static List<AccessRightEntry> AllToolsWriteAccess =>
            new List<AccessRightEntry>
                {
                    new AccessRightEntry(KnownTools.SmartHMI, AccessRights.None, AccessRights.Read | AccessRights.Write),
                    new AccessRightEntry(KnownTools.WorkVisual, AccessRights.None, AccessRights.Read | AccessRights.Write),
                    new AccessRightEntry(KnownTools.CatalogEditor, AccessRights.None, AccessRights.Read | AccessRights.Write)
                };

        /// <summary>
        /// This <see cref="List{T}"/> contains <see cref="KnownTools.SmartHMI"/>, <see cref="KnownTools.WorkVisual"/> as well as 
        /// <see cref="KnownTools.CatalogEditor"/> with <see cref="AccessRights"/> 
        /// granting <see cref="AccessRights.Read"/> and <see cref="AccessRights.Write"/> for
        /// all three tools and additionally <see cref="AccessRights.Delete"/> for 
        /// the <see cref="KnownTools.SmartHMI"/> and <see cref="KnownTools.WorkVisual"/>.    
        /// </summary>
        public static List<AccessRightEntry> AllToolsWriteAccessSmartHmiAndWoVRestorable =>
            new List<AccessRightEntry>
                {
                    new AccessRightEntry(KnownTools.SmartHMI, AccessRights.None, AccessRights.Read | AccessRights.Write | AccessRights.Delete),
                    new AccessRightEntry(KnownTools.WorkVisual, AccessRights.None, AccessRights.Read | AccessRights.Write | AccessRights.Delete),
                    new AccessRightEntry(KnownTools.CatalogEditor, AccessRights.None, AccessRights.Read | AccessRights.Write),
                };

        /// <summary>
        /// This <see cref="List{T}"/> contains <see cref="KnownTools.CatalogEditor"/> with <see cref="AccessRights"/>  
        /// granting <see cref="AccessRights.Read"/> and <see cref="AccessRights.Write"/> for this tool.
        /// </summary>
        public static List<AccessRightEntry> CatalogEditorWriteAccess =>
            new List<AccessRightEntry>
                {
                    new AccessRightEntry(KnownTools.CatalogEditor, AccessRights.None, AccessRights.Read | AccessRights.Write)
                };

        /// <summary>
        /// This <see cref="List{T}"/> contains <see cref="KnownTools.SmartHMI"/> and <see cref="KnownTools.WorkVisual"/> with <see cref="AccessRights"/> 
        /// resetting <see cref="AccessRights.Write"/> and granting <see cref="AccessRights.Read"/>.
        /// </summary>
        public static List<AccessRightEntry> SmartHmiAndWovReadAccess =>
            new List<AccessRightEntry>
                {
                    new AccessRightEntry(KnownTools.SmartHMI, AccessRights.Write, AccessRights.Read),
                    new AccessRightEntry(KnownTools.WorkVisual, AccessRights.Write, AccessRights.Read)
                };

        /// <summary>
        /// This <see cref="List{T}"/> contains <see cref="KnownTools.SmartHMI"/>, <see cref="KnownTools.WorkVisual"/> and <see cref="KnownTools.CatalogEditor"/> with <see cref="AccessRights"/> 
        /// resetting read and write and granting delete for the two first and resetting read and write for the last tool.
        /// </summary>
        public static List<AccessRightEntry> SmartHmiAndWovRestorableCatalogEditorNoneAccess =>
            new List<AccessRightEntry>
                {
                    new AccessRightEntry(KnownTools.SmartHMI, AccessRights.Read | AccessRights.Write, AccessRights.Delete),
                    new AccessRightEntry(KnownTools.WorkVisual, AccessRights.Read | AccessRights.Write, AccessRights.Delete),
                    new AccessRightEntry(KnownTools.CatalogEditor, AccessRights.Read | AccessRights.Write, AccessRights.None)
                };

        /// <summary>
        /// This <see cref="List{T}"/> contains <see cref="KnownTools.SmartHMI"/>, <see cref="KnownTools.WorkVisual"/> and <see cref="KnownTools.CatalogEditor"/> with <see cref="AccessRights"/> 
        /// resetting read and write and granting delete for the two first and granting read and write for the last tool.
        /// </summary>
        public static List<AccessRightEntry> SmartHmiAndWovRestorableCatalogEditorWriteAccess =>
            new List<AccessRightEntry>
                {
                    new AccessRightEntry(KnownTools.SmartHMI, AccessRights.Read | AccessRights.Write, AccessRights.Delete),
                    new AccessRightEntry(KnownTools.WorkVisual, AccessRights.Read | AccessRights.Write, AccessRights.Delete),
                    new AccessRightEntry(KnownTools.CatalogEditor, AccessRights.None, AccessRights.Read | AccessRights.Write)            
                };
     
        /// <summary>
        /// This <see cref="List{T}"/> contains <see cref="KnownTools.SmartHMI"/> and <see cref="KnownTools.WorkVisual"/> with 
        /// <see cref="AccessRights"/> granting <see cref="AccessRights.Read"/> and <see cref="AccessRights.Write"/>.
        /// </summary>
        public static List<AccessRightEntry> SmartHmiAndWovWriteAccess =>
            new List<AccessRightEntry>
                {
                    new AccessRightEntry(KnownTools.SmartHMI, AccessRights.None, AccessRights.Read | AccessRights.Write),
                    new AccessRightEntry(KnownTools.WorkVisual, AccessRights.None, AccessRights.Read | AccessRights.Write)
                };

        /// <summary>
        /// This <see cref="List{T}"/> contains <see cref="KnownTools.SmartHMI"/>, <see cref="KnownTools.WorkVisual"/> and 
        /// <see cref="KnownTools.CatalogEditor"/> with <see cref="AccessRights"/> 
        /// resetting <see cref="AccessRights.Write"/> and granting <see cref="AccessRights.Read"/> 
        /// for <see cref="KnownTools.SmartHMI"/>, while granting <see cref="AccessRights.Read"/> and 
        /// <see cref="AccessRights.Write"/> for <see cref="KnownTools.WorkVisual"/> and <see cref="KnownTools.CatalogEditor"/>.
        /// </summary>
        public static List<AccessRightEntry> SmartHmiReadAccessWovAndCatalogEditorWriteAccess =>
            new List<AccessRightEntry>
                {
                    new AccessRightEntry(KnownTools.SmartHMI, AccessRights.Write, AccessRights.Read),
                    new AccessRightEntry(KnownTools.WorkVisual, AccessRights.None, AccessRights.Read | AccessRights.Write),
                    new AccessRightEntry(KnownTools.CatalogEditor, AccessRights.None, AccessRights.Read | AccessRights.Write)
                };

        /// <summary>
        /// This <see cref="List{T}"/> contains <see cref="KnownTools.SmartHMI"/> with <see cref="AccessRights"/>  
        /// granting <see cref="AccessRights.Read"/> and <see cref="AccessRights.Write"/> for this tool.
        /// </summary>
        public static List<AccessRightEntry> SmartHmiWriteAccess =>
            new List<AccessRightEntry>
                {
                    new AccessRightEntry(KnownTools.SmartHMI, AccessRights.None, AccessRights.Read | AccessRights.Write)
                };

        /// <summary>
        /// This <see cref="List{T}"/> contains <see cref="KnownTools.WorkVisual"/> and <see cref="KnownTools.CatalogEditor"/> 
        /// with <see cref="AccessRights"/> with resettable <see cref="AccessRights.Read"/> and <see cref="AccessRights.Write"/>.
        /// </summary>
        public static List<AccessRightEntry> WovAndCatalogEditorResetAllGrantAccessExceptRestorable =>
            new List<AccessRightEntry>
                {
                    new AccessRightEntry(KnownTools.WorkVisual, AccessRights.Read | AccessRights.Write, AccessRights.None),
                    new AccessRightEntry(KnownTools.CatalogEditor, AccessRights.Read | AccessRights.Write, AccessRights.None)
                };

        /// <summary>
        /// This <see cref="List{T}"/> contains <see cref="KnownTools.WorkVisual"/> and <see cref="KnownTools.CatalogEditor"/> 
        /// with <see cref="AccessRights"/> granting <see cref="AccessRights.Read"/> and <see cref="AccessRights.Write"/>.
        /// </summary>
        public static List<AccessRightEntry> WovAndCatalogEditorWriteAccess =>
            new List<AccessRightEntry>
                {
                    new AccessRightEntry(KnownTools.WorkVisual, AccessRights.None, AccessRights.Read | AccessRights.Write),
                    new AccessRightEntry(KnownTools.CatalogEditor, AccessRights.None, AccessRights.Read | AccessRights.Write)
                };

        /// <summary>
        /// This <see cref="List{T}"/> contains <see cref="KnownTools.WorkVisual"/>  
        /// with <see cref="AccessRights"/> granting <see cref="AccessRights.Read"/> and <see cref="AccessRights.Write"/>.
        /// </summary>
        public static List<AccessRightEntry> WovWriteAccess =>
            new List<AccessRightEntry>
                {
                    new AccessRightEntry(KnownTools.WorkVisual, AccessRights.None, AccessRights.Read | AccessRights.Write),
                };
    }
}
