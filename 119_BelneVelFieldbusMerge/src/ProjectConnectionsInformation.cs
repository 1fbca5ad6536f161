/*
 * Holds the connection, group and split lists of a VC project directory in memory and writes them
 * back. The constructor reads vc.cnl, vc.grp and vc.spl into separate lists, and a missing file
 * yields an empty list. Callers then add connections, replace colliding groups, remove or query
 * connections, and finally call WriteAll, which overwrites all three files from the lists. Every
 * stored connection is wrapped in a ConnectionCache, both when loaded and when added. Splits are
 * only read and written back unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;
using Contracts = BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;
using Connection = BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts.Connection;
using BelneVel.FieldbusMerge.Utils;

namespace BelneVel.FieldbusMerge
{
    public class ProjectConnectionsInformation : IProjectConnectionsInformation< ISignal>
    {
        private const string CnlPrjFileName = "vc.cnl";
        private const string ConnectionXElementName = "ArrayOfConnection";
        private const string GroupsXElementName = "ArrayOfGroupSignal";
        private const string GrpPrjFileName = "vc.grp";
        private const string SplitXElementName = "ArrayOfSplitSignal";
        private const string SplPrjFileName = "vc.spl";
        /// <summary>
        /// Directory the three files are read from in the constructor and rewritten to by WriteAll.
        /// </summary>
        private readonly string conectionRootDirectory;
        /// <summary>
        /// Replaced by a new list in RemoveNodeConnections, so references taken earlier keep the
        /// old contents.
        /// </summary>
        private IList<IConnection<ISignal>> connectionsList;
        private IList<IGroup> groupsList;
        private IList<Split> splitsList;

        public ProjectConnectionsInformation(string directory)
        {
            conectionRootDirectory = directory;
            InitializeConnections(
                InitializeCollection(ConnectionXElementName, Path.Combine(directory, CnlPrjFileName)));
            InitializeGroups(InitializeCollection(GroupsXElementName, Path.Combine(directory, GrpPrjFileName)));
            InitializeSplits(InitializeCollection(SplitXElementName, Path.Combine(directory, SplPrjFileName)));
        }

        #region IProjectConnectionsInformation<ISignal> Members

        /// <summary>
        /// A group end is matched to an existing group by provider system name and display name,
        /// and ReplaceGroupSignalId is called on the caller's signal with that group's SystemName,
        /// so the stored connection refers to the group as it exists in this project. A group end
        /// with no match keeps its id.
        /// </summary>
        public void AddConnection(IConnection<ISignal> conn)
        {
            if (conn.Signal1.IsGroup)
            {
                IGroup g1 =
                    groupsList.FirstOrDefault(
                        x =>
                            x.SignalProviderSystemName == conn.Signal1.SignalProviderSystemName &&
                            x.DisplayName == conn.Signal1.DisplayName);
                if (g1 != null)
                {
                    conn.Signal1.ReplaceGroupSignalId(g1.SystemName);
                }
            }
            if (conn.Signal2.IsGroup)
            {
                IGroup g2 =
                    groupsList.FirstOrDefault(
                        x =>
                            x.SignalProviderSystemName == conn.Signal2.SignalProviderSystemName &&
                            x.DisplayName == conn.Signal2.DisplayName);
                if (g2 != null)
                {
                    conn.Signal2.ReplaceGroupSignalId(g2.SystemName);
                }
            }

            connectionsList.Add(ConnectionFactory(conn));
        }

        /// <summary>
        /// Matches on the group's SystemName, not on provider and display name as AddConnection
        /// does; with no match the info carries the signal alone.
        /// </summary>
        public SignalGroupInfo<ISignal> GetGroupInfo(ISignal signal)
        {
            foreach (IGroup groupSignal in groupsList)
            {
                if (groupSignal.SystemName == signal.SystemName)
                {
                    return new SignalGroupInfo<ISignal>(signal, groupSignal);
                }
            }
            return new SignalGroupInfo<ISignal>(signal);
        }

        /// <summary>
        /// A connection is dropped when either end matches. Indices are collected in ascending
        /// order and then reversed, so each RemoveAt works from the end and leaves lower indices
        /// valid; matches at 1 and 3 remove 3 first, then 1.
        /// </summary>
        public void RemoveNodeConnections(Predicate<ISignal> filter)
        {
            List<IConnection<ISignal>> copy = new List<IConnection<ISignal>>(connectionsList);
            List<int> indexToRemove = new List<int>();
            for (int i = 0; i < copy.Count; i++)
            {
                if (filter(copy[i].Signal1) || filter(copy[i].Signal2))
                {
                    indexToRemove.Add(i);
                }
            }

            indexToRemove.Reverse();

            foreach (int i in indexToRemove)
            {
                copy.RemoveAt(i);
            }

            connectionsList = copy;
        }

        /// <summary>
        /// Existing groups that share a signal with a new group, or that contain one of
        /// notGroupedSignals, are removed before the new groups are appended.
        /// </summary>
        public void AddGroupsWithCollision(IList<IGroup> groups, IList<ISignal> notGroupedSignals)
        {
            RemoveCollsionGroups(notGroupedSignals, groups);
            foreach (IGroup group in groups)
            {
                groupsList.Add(group);
            }
        }

        /// <summary>
        /// The filter runs lazily on enumeration, over the list instance current at the time of the
        /// call.
        /// </summary>
        public IEnumerable<IConnection<ISignal>> FilterConnections(
            Predicate<IConnection<ISignal>> filter)
        {
            return connectionsList.Where(x => filter(x));
        }

        private IEnumerable<IGroup> GroupsList
        {
            get { return groupsList; }
        }

        /// <summary>
        /// Returns the first signal of the group matched by provider system name and display name,
        /// null if that group has no signals, or the signal itself when no group matches.
        /// </summary>
        public ISignal GetGroupFirstSignal(ISignal signal)
        {
            IGroup gr =
                groupsList.FirstOrDefault(
                    x => x.SignalProviderSystemName == signal.SignalProviderSystemName && x.DisplayName == signal.DisplayName);
            if (gr != null)
            {
                return gr.Signals.FirstOrDefault();
            }
            return signal;
        }

        /// <summary>
        /// Root elements are rebuilt from the lists rather than from the loaded XML, so entries
        /// removed from the lists disappear from the files; null connection entries are skipped.
        /// </summary>
        public void WriteAll()
        {
            XElement parentGroups = GetParentXElement(GroupsXElementName);

            foreach (IGroup group in GroupsList)
            {
                parentGroups.Add(group.ToXElement());
            }

            XElement parentConnection = GetParentXElement(ConnectionXElementName);
            foreach (IXElement element in connectionsList)
            {
                if (element != null)
                {
                    parentConnection.Add(element.ToXElement());    
                }
            }

            XElement parentSplit = GetParentXElement(SplitXElementName);
            foreach (Split split in splitsList)
            {
                parentSplit.Add(split.ToXElement());
            }

            // Each file is opened with FileMode.Create, so its earlier contents are truncated.
            WriteWorkingCollection(parentConnection, Path.Combine(conectionRootDirectory, CnlPrjFileName));
            WriteWorkingCollection(parentGroups, Path.Combine(conectionRootDirectory, GrpPrjFileName));
            WriteWorkingCollection(parentSplit, Path.Combine(conectionRootDirectory, SplPrjFileName));
        }

        #endregion

        private static XElement GetParentXElement(string elementName)
        {
            return new XElement(elementName);
        }

        /// <summary>
        /// True when any signal of g1 IsSame some signal of g2.
        /// </summary>
        private bool GroupCollsion(IGroup g1, IGroup g2)
        {
            return g1.Signals.Any(signal => g2.Signals.Any(x => x.IsSame(signal)));
        }

        /// <summary>
        /// Reads past the XML declaration and other leading nodes so that XElement.Load starts on
        /// an element. When the file does not exist, the empty element named elementName is
        /// returned, which yields an empty list downstream.
        /// </summary>
        private XElement InitializeCollection(string elementName, string projectFileName)
        {
            XElement el = GetParentXElement(elementName);
            if (File.Exists(projectFileName))
            {
                using (XmlReader xr = XmlReader.Create(projectFileName))
                {
                    while (xr.NodeType != XmlNodeType.Element && xr.Name != elementName)
                    {
                        xr.Read();
                    }
                    el = XElement.Load(xr);
                }
            }

            return el;
        }

        private void InitializeConnections(XContainer connections)
        {
            connectionsList = new List<IConnection<ISignal>>();
            foreach (XElement xel in connections.Elements())
            {
                connectionsList.Add(ConnectionFactory(xel));
            }
        }

        /// <summary>
        /// Both overloads end here, so every entry stored in connectionsList is a ConnectionCache.
        /// </summary>
        private IConnection<ISignal> ConnectionFactory(IConnection<ISignal> conenction)
        {
            return new ConnectionCache<ISignal>(conenction);
        }

        private IConnection<ISignal> ConnectionFactory(XElement element)
        {
            IConnection<ISignal> connection = new Connection(element);
            return ConnectionFactory(connection);
        }

        private void InitializeGroups(XContainer groups)
        {
            groupsList = new List<IGroup>();
            foreach (XElement group in groups.Elements())
            {
                groupsList.Add(new Group(group));
            }
        }

        private void InitializeSplits(XContainer splits)
        {
            splitsList = new List<Split>();
            foreach (XElement split in splits.Elements())
            {
                splitsList.Add(new Split(split));
            }
        }

        /// <summary>
        /// A signal with Index -1 never counts as part of a group; otherwise membership needs the
        /// same Index and the same ResourceListName.
        /// </summary>
        private bool IsSignalInGroup(IGroup g1, ISignal signal)
        {
            return signal.Index != -1 && g1.Signals.Any(x => x.Index == signal.Index && string.Equals(x.ResourceListName, signal.ResourceListName));
        }

        /// <summary>
        /// Indices from both passes are merged without duplicates, since one group can match
        /// several signals or several new groups.
        /// </summary>
        private void RemoveCollsionGroups(IList<ISignal> notGroupedSignals, IList<IGroup> newGroups)
        {
            List<int> indexToRemove = new List<int>();

            foreach (ISignal signal in notGroupedSignals)
            {
                for (int i = 0; i < groupsList.Count; i++)
                {
                    if (IsSignalInGroup(groupsList[i], signal))
                    {
                        if (!indexToRemove.Contains(i))
                        {
                            indexToRemove.Add(i);
                        }
                    }
                }
            }

            foreach (IGroup newGroup in newGroups)
            {
                for (int i = 0; i < groupsList.Count; i++)
                {
                    if (GroupCollsion(groupsList[i], newGroup))
                    {
                        if (!indexToRemove.Contains(i))
                        {
                            indexToRemove.Add(i);
                        }
                    }
                }
            }

            // Sorted descending so removing a higher index never shifts a lower one still pending;
            // {1, 4, 2} becomes {4, 2, 1}.
            indexToRemove.Sort((x, y) => y - x);

            foreach (int index in indexToRemove)
            {
                groupsList.RemoveAt(index);
            }
        }
        
        /// <summary>
        /// Writes the working collection to a file
        /// </summary>
        private void WriteWorkingCollection(XNode collection, string fileName)
        {
            using (var outStream = File.Open(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                using (XmlWriter xw = XmlWriter.Create(outStream))
                {
                    collection.WriteTo(xw);
                }
            }
        }
    }
}
