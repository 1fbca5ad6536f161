using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.UIFramework;
using BelneVel.ProjectAnalysis.Contracts;

namespace BelneVel.ProjectAnalyzers
{
    /// <summary>
    /// Extensions made for this namespace
    /// </summary>
    internal static class Extensions
    {
        /// <summary>
        /// The default XML schema namespace for FDT data types.
        /// </summary>
        private static readonly XNamespace fdtDataTypesSchema =
            "x-schema:FDTDataTypesSchema.xml";

        /// <summary>
        /// The default XML schema namespace for DTM parameters.
        /// </summary>
        private static readonly XNamespace dtmParameterSchema =
            "x-schema:DTMParameterSchema.xml";

        /// <summary>
        /// Methode is used for getting a value of the dtm proxy by its key
        /// </summary>
        /// <param name="proxy">dtm proxy which is used for getting the parameters.</param>
        /// <param name="key">key which is needed to lookup the parameter</param>
        /// <returns>Value as string</returns>
        internal static string GetValue(this IDtmProxy proxy, string key)
        {
            // Each Element step yields null when its element is missing, so a parameter document
            // without DtmDevice, ExportedVariables or DtmVariables is treated as having no
            // variables and gives null. The name match is ordinal and case-sensitive, unlike the other
            // lookups in this class.
            var retVar = (XDocument.Parse(proxy.GetParametersAsString()).Root
                 .Element(dtmParameterSchema + "DtmDevice")
                 ?.Element(dtmParameterSchema + "ExportedVariables")
                 ?.Element(fdtDataTypesSchema + "DtmVariables")
                 ?.Elements(fdtDataTypesSchema + "DtmVariable") ?? Enumerable.Empty<XElement>())
                 .Where(x => x.Attribute("name").Value == key)
                 .Select(x => x.Element(fdtDataTypesSchema + "Value").Element(fdtDataTypesSchema + "Variant")
                    .Element(fdtDataTypesSchema + "StringData").Attribute("string").Value);

            // The query is lazy, so Count and First each run it again over the parsed tree.
            // Duplicate names resolve to the first in document order, and no match gives null.
            if (retVar.Count() != 0)
            {
                return retVar.First();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns DTMs that are communication DTMs for the specified PROID.
        /// </summary>
        /// <param name="fdtContainer">FDT container.</param>
        /// <param name="progId">PROID to lookup for communication DTMs.</param>
        /// <returns>Communication DTMs.</returns>
        internal static List<IDtmProxy> GetCommunicationDtmsByProgIds(this ISyritiaFdtContainer fdtContainer, params string[] progId)
        {
            // A null container or project gives an empty list. Only the project's direct children
            // are checked, never deeper DTMs.
            var retVar = new List<IDtmProxy>();

            if (fdtContainer?.Project != null)
            {
                foreach (IDtmProxy item in fdtContainer.Project.Children)
                {
                    foreach (var prog in progId)
                    {
                        // The break adds a DTM only once, even when several entries in progId
                        // match it.
                        if (item.ProgId.Equals(prog, StringComparison.InvariantCultureIgnoreCase))
                        {
                            retVar.Add(item);
                            break;
                        }
                    }
                }
            }

            return retVar;
        }
        /// <summary>
        /// Returns DTMs that have the same name as the parameter.
        /// </summary>
        /// <param name="dtms">Enumeration of DTM to compare the names.</param>
        /// <param name="name">Names to lookup dtm.</param>
        /// <returns>DTMs that have the same name.</returns>
        internal static List<IDtmProxy> GetDtmsByName(this IEnumerable<IDtmProxy> dtms, params string[] name)
        {
            var retVar = new List<IDtmProxy>();

            // A null sequence gives an empty list. A DTM matches on either its original or its
            // current name, ignoring case.
            if (dtms != null)
            {
                foreach (var item in dtms)
                {
                    foreach (var n in name)
                    {
                        if (item.OriginalName.Equals(n, StringComparison.InvariantCultureIgnoreCase)
                            || item.Name.Equals(n, StringComparison.InvariantCultureIgnoreCase))
                        {
                            retVar.Add(item);
                            break;
                        }
                    }
                }
            }

            return retVar;
        }

        /// <summary>
        /// Create delete dtm solutions.
        /// </summary>
        /// <param name="fdtContainer">FDT container.</param>
        /// <param name="dtms">DTMs to create solutions.</param>
        /// <returns>Solutions.</returns>
        internal static Solution[] CreateDeleteDtmSolutions(this ISyritiaFdtContainer fdtContainer, IEnumerable<IDtmProxy> dtms)
        {
            // Each solution carries its own DTM as state, so the action removes the one it was
            // built for.
            var retVar = new List<Solution>();
            foreach (var dtm in dtms)
            {
                retVar.Add(new Solution(string.Format(CommonResources.DeleteDtm, dtm.Name), o =>
                {
                    // Controls are hidden before the child is removed. This order is the same in
                    // the delete-all action.
                    fdtContainer.ShowDtmControls = false;
                    fdtContainer.RemoveChild(o as IDtmProxy);
                    return false;

                }, dtm));
            }

            return retVar.ToArray();
        }

        /// <summary>
        /// Merges Ienumerables.
        /// </summary>
        /// <typeparam name="T">Type to merge</typeparam>
        /// <param name="lists">The listes to merge</param>
        /// <returns>Merged enumeration.</returns>
        private static IEnumerable<T> Merge<T>(params IEnumerable<T>[] lists)
        {
            // Merging is deferred, so the sequences are read only when the delete-all action
            // enumerates its state, not when the solution is built.
            foreach (var sequence in lists)
            {
                foreach (var item in sequence)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Creates solution for FDT catalog scan.
        /// </summary>
        /// <param name="commandManager">Atom context command manager.</param>
        /// <param name="uiFramework">UI framework.</param>
        /// <returns>Solutions.</returns>
        internal static Solution[] CreateCatalogScanSolutions(ISyritiaCommandManager commandManager, IUIFramework2 uiFramework)
        {
            var retVar = new List<Solution>();

            // The catalog solution is offered only when no device controller is active and the
            // catalog command exists and is enabled. Otherwise the array is empty.
            if (uiFramework.GetContext("BelneVel.ActiveDeviceController").Value == null)
            {
                if (commandManager.Contains("Extras.CatalogManagement"))
                {
                    var catalogManagementCommandInfo = commandManager.GetCommandInfo("Extras.CatalogManagement");
                    if (catalogManagementCommandInfo.GetCommandState(null, null) == Syritia.Components.CommandStates.Enabled)
                    {
                        retVar.Add(new Solution(CommonResources.OpenDtmCatalogManagement, o =>
                        {
                            catalogManagementCommandInfo.Command.Execute(null);
                            return false;
                        }, null));
                    }
                }
            }

            return retVar.ToArray();
        }

        /// <summary>
        /// Creates solution for opening dtm settings.
        /// </summary>
        /// <param name="fdtContainer">FDT container.</param>
        /// <param name="dtm">DTM reference.</param>
        /// <returns>Solution.</returns>
        internal static Solution[] CreateOpenSettingsSolutions(this ISyritiaFdtContainer fdtContainer, IDtmProxy dtm)
        {
            // A single DTM is wrapped so both overloads build their solutions the same way.
            return CreateOpenSettingsSolutions(fdtContainer, new List<IDtmProxy> { dtm });
        }

        /// <summary>
        /// Creates solution for opening dtm settings.
        /// </summary>
        /// <param name="fdtContainer">FDT container.</param>
        /// <param name="dtms">DTM references.</param>
        /// <returns>Solution.</returns>
        internal static Solution[] CreateOpenSettingsSolutions(this ISyritiaFdtContainer fdtContainer, IEnumerable<IDtmProxy> dtms)
        {
            var retVar = new List<Solution>();
            foreach (var dtm in dtms)
            {
                retVar.Add(new Solution(string.Format(CommonResources.OpenDtmSettings, dtm.Name), o =>
                {
                    var dtmProxy = o as IDtmProxy;
                    // The settings application is looked up on the DTM that the solution carries
                    // as its state.
                    IDtmStandardFunction function = dtmProxy.Functions.GetStandardFunction(ApplicationID.SettingsApp);
                    dtmProxy.InvokeFunction(function);
                    return false;
                }, dtm));

            }
            return retVar.ToArray();
        }

        /// <summary>
        /// Creates solution for adding dtm to a parent dtm.
        /// </summary>
        /// <param name="fdtContainer">FDT container.</param>
        /// <param name="parent">Parent DTM as reference.</param>
        /// <param name="child">Child DTM as reference.</param>
        /// <returns>Solution.</returns>
        internal static Solution[] CreateAddDtmSolutions(this ISyritiaFdtContainer fdtContainer, IDtmProxy parent, IDtmProxy child)
        {
            return new List<Solution>
            {
                new Solution(
                    string.Format(CommonResources.AddDtm, child.Name),
                        o =>
                        {
                            // The state is a parent and child pair. A clone of the child goes onto
                            // the parent's first child as a channel, so a parent without children
                            // throws.
                            var kv = (KeyValuePair<IDtmProxy, IDtmProxy>)o;
                            return fdtContainer.AddChild(kv.Key.Children[0] as IFdtChannelProxy, (IDtmProxy)kv.Value.Clone());
                        },
                        new KeyValuePair<IDtmProxy, IDtmProxy>(parent, child))
            }.ToArray();
        }

        /// <summary>
        /// Creates solutions for deleting Dtm
        /// </summary>
        /// <param name="fdtContainer">FDT container.</param>
        /// <param name="message">Respective message</param>
        /// <param name="dtms">Dtms to delete as references.</param>
        /// <returns>Solutions.</returns>
        internal static Solution[] CreateDeleteAllDtmSolutions(this ISyritiaFdtContainer fdtContainer, string message, params IEnumerable<IDtmProxy>[] dtms)
        {
            // One solution deletes every DTM from all the given sequences.
            return new List<Solution>
            {
                new Solution(
                    message,
                    o =>
                    {
                        foreach (var dtm in o as IEnumerable<IDtmProxy>)
                        {
                            fdtContainer.ShowDtmControls = false;
                            fdtContainer.RemoveChild(dtm);
                        }

                        return false;
                    },
                    Merge(dtms))
            }.ToArray();
        }

        /// <summary>
        /// Finds dtms in FDT catalog.
        /// </summary>
        /// <param name="fdtContainer">FDT container.</param>
        /// <param name="name">Name of the dtm to find.</param>
        /// <returns>Dtm or null.</returns>
        internal static IDtmProxy FindDtmInCatalog(this ISyritiaFdtContainer fdtContainer, string name)
        {
            // Only user catalog objects are checked, and the first name match wins. A null
            // container gives null.
            if (fdtContainer != null)
            {
                foreach (var dtm in fdtContainer.DtmCatalog.DtmTypes)
                {
                    if (dtm.IsUserCatalogObject)
                    {
                        if (dtm.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase)
                            || dtm.OriginalName.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                        {
                            return dtm;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Creates solutions for deleting Dtm
        /// </summary>
        /// <param name="fdtContainer">FDT container.</param>
        /// <param name="dtms">Dtms to delete as references.</param>
        internal static Solution[] CreateDeleteAllDtmSolutions(this ISyritiaFdtContainer fdtContainer, params IEnumerable<IDtmProxy>[] dtms)
        {
            // Uses the default delete-all message text.
            return CreateDeleteAllDtmSolutions(fdtContainer, CommonResources.DeleteAllDtms, dtms);
        }

        /// <summary>
        /// Returns all children of specified dtm by progId.
        /// </summary>
        /// <param name="dtm">Parent dtm</param>
        /// <param name="progId">Prog Ids to lookup</param>
        /// <returns>Enumeration of result.</returns>
        internal static List<IDtmProxy> GetChildDtmsByProgIds(this IDtmProxy dtm, params string[] progId)
        {
            var retVar = new List<IDtmProxy>();
            // The walk is depth-first, so a matching DTM comes before its matching descendants.
            foreach (var child in dtm.DtmChildren)
            {
                foreach (var prog in progId)
                {
                    if (child.ProgId.Equals(prog, StringComparison.InvariantCultureIgnoreCase))
                    {
                        retVar.Add(child);
                        break;
                    }
                }

                retVar.AddRange(child.GetChildDtmsByProgIds(progId));
            }

            return retVar;
        }

        /// <summary>
        /// Returns all children of specified dtm not matching progId.
        /// </summary>
        /// <param name="dtm">Parent dtm</param>
        /// <param name="progId">Prog Ids to lookup</param>
        /// <returns>Enumeration of result.</returns>
        internal static List<IDtmProxy> GetChildDtmsByNotProgIds(this IDtmProxy dtm, params string[] progId)
        {
            var retVar = new List<IDtmProxy>();
            foreach (var child in dtm.DtmChildren)
            {
                var excluded = false;
                foreach (var prog in progId)
                {
                    // A child is added only when its ProgId equals none of the entries. An empty
                    // list excludes nothing, and the walk always recurses.
                    if (child.ProgId.Equals(prog, StringComparison.InvariantCultureIgnoreCase))
                    {
                        excluded = true;
                        break;
                    }
                }

                if (!excluded)
                {
                    retVar.Add(child);
                }

                retVar.AddRange(child.GetChildDtmsByNotProgIds(progId));
            }

            return retVar;
        }
    }
}
