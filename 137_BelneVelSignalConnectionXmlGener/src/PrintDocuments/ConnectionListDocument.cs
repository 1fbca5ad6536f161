/*
 * Builds the printable "connection list" as a WPF FlowDocument. The document is built lazily on
 * the first read of Document. InitializeDocument reads every connection from the signal connection
 * service and skips those flagged with an error. It resolves both ends into Signal rows, and for
 * bidirectional link kinds it also adds the reversed row. It then sorts the rows and lays them out
 * as tables. A new table starts whenever the pair of source and target adapter paths changes
 * between consecutive rows. GetTreeNode and FindTreeChild share the nodes collection to build each
 * adapter's tree path.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Syritia.SignalConnection;
using BelneVel.Common.ResourceAccess;
using BelneVel.Interfaces.PrintManager;
using BelneVel.SignalConnection.Common.KrcSpecific;
using ConnectionHelper = BelneVel.SignalConnection.Common.ConnectionHelper;
using ISignalConnection = BelneVel.SignalConnection.Common.ISignalConnection;

namespace BelneVel.SignalConnection.XmlGeneration.PrintDocuments
{
    internal class ConnectionListDocument : IPrintableDocument
    {
        /// <summary>
        /// This stays null until the first Document access. After that the same built document is
        /// returned, so later connection changes are not reflected.
        /// </summary>
        private FlowDocument document;
        private BitmapSource icon;
        private IIndexedResourceAccessor resources;
        private readonly ISignalConnection signalConnectionService;

        internal ConnectionListDocument(XmlGenerationComponent xmlGenerationComponent)
        {
            signalConnectionService = xmlGenerationComponent.SignalConnectionService;
        }

        /// <summary>
        /// Returned as the child document list; nothing in this class adds to it.
        /// </summary>
        private readonly List<IPrintableDocument> documents = new List<IPrintableDocument>();
        /// <summary>
        /// Scratch buffer shared by FindTreeChild and GetTreeNode. GetTreeNode clears it,
        /// FindTreeChild fills it leaf-first, and GetTreeNode reads it in reverse. Calls must not
        /// interleave.
        /// </summary>
        private readonly StringCollection nodes = new StringCollection();

        #region Implementation of IPrintableDocument

        public string DisplayName
        {
            get { return Resources.Strings["ConnectionList"]; }
        }

        /// <summary>
        /// Lazy getter: the first read runs InitializeDocument, which queries the service and
        /// builds every table.
        /// </summary>
        public FlowDocument Document
        {
            get
            {
                if (document == null)
                {
                    InitializeDocument();
                }

                return document;
            }
        }

        public IEnumerable<IPrintableDocument> Documents
        {
            get { return documents; }
        }

        public bool IsAppendix
        {
            get { return false; }
        }

        public BitmapSource Icon
        {
            get
            {
                // Loads the icon from a pack URI inside this assembly on first use and caches it
                // in the field.
                return icon ?? (icon = new BitmapImage(new Uri(@"pack://application:,,,/BelneVel.SignalConnection.XmlGeneration;component/PrintDocuments/Images/EngineeringMapping.ico")));
            }
        }

        public bool PrintHeaderAndFooter
        {
            get { return true; }
        }

        public string Title
        {
            get { return Resources.Strings["ConnectionList"]; }
        }

        internal IIndexedResourceAccessor Resources
        {
            // Created once on first access. It resolves strings under the ConnectionListDocument
            // key, which DisplayName, Title and the table headers use.
            get { return resources ?? (resources = new FrameworkResourceAccessor(nameof(ConnectionListDocument))); }
        }

        #endregion Implementation of IPrintableDocument

        /// <summary>
        /// Depth-first search that compares items by DisplayName only, not by reference. On a match
        /// it adds the matched name, and each caller on the way back adds its own name. So nodes
        /// ends up leaf-first, for example [C, B, A] for A &gt; B &gt; C. It returns false when
        /// SubItems is null or no descendant matches.
        /// </summary>
        private bool FindTreeChild(ITreeItem item, ITreeItem treeItem)
        {
            if (treeItem.DisplayName == item.DisplayName)
            {
                nodes.Add(item.DisplayName);
                return true;
            }

            if (item.SubItems == null)
            {
                return false;
            }

            foreach (var childItem in item.SubItems)
            {
                if (FindTreeChild(childItem, treeItem))
                {
                    nodes.Add(item.DisplayName);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the slash-separated tree path of a signal inside its provider, for example "A /
        /// B / C". It is used as part of a Signal's AdapterName.
        /// </summary>
        private string GetTreeNode(string signalSystemName, string providerSystemName)
        {
            var provider = signalConnectionService.GetSignalProvider(providerSystemName);

            var signal = provider.GetIOSignal(signalSystemName);
            // When the provider does not know the signal as an IO signal, the service's
            // connectable signal is used instead; otherwise the IO signal is wrapped.
            var connectableSignal = signal == null ? signalConnectionService.GetConnectableSignal(signalSystemName, providerSystemName) : new ConnectableSignal(signal);

            ITreeItem treeItem;

            // A bus signal has no single OriginalSignal, so its position in the tree is taken from
            // the first of its original signals.
            if (connectableSignal.SignalKind == SignalKind.BusSignal)
            {
                treeItem = provider.GetTreeItem(connectableSignal.OriginalSignals[0]);
            }
            else
            {
                treeItem = provider.GetTreeItem(connectableSignal.OriginalSignal);
            }
            var treeNode = string.Empty;

            // Must be cleared before searching, because FindTreeChild only appends to the shared
            // collection.
            nodes.Clear();
            // Every root item is searched, not only the first one that matches. Any further match
            // therefore appends more names to nodes.
            foreach (var rootItem in provider.TreeItems)
            {
                FindTreeChild(rootItem, treeItem);
            }
            // Walks nodes backwards to turn the leaf-first list into root-first order, putting " /
            // " between names but not after the last one. With nodes [C, B, A] the result is "A /
            // B / C".
            for (var i = nodes.Count - 1; i >= 0; i--)
            {
                treeNode += nodes[i];
                if (i > 0)
                {
                    treeNode += " / ";
                }
            }

            return treeNode;
        }

        /// <summary>
        /// Gathers, orders and renders all connection rows into a new FlowDocument assigned to the
        /// document field. Connections are read from the service at this moment.
        /// </summary>
        private void InitializeDocument()
        {
            var connections = new List<Connection>();

            foreach (var curTwoWayConnection in signalConnectionService.Connections.AllConnections)
            {
                if (curTwoWayConnection.Error)
                {
                    // skip connections that return with an error
                    continue;
                }
                var connectableSignalFromProvider = signalConnectionService.GetConnectableSignal(curTwoWayConnection.From.SignalSystemName, curTwoWayConnection.From.SignalProviderSystemName);
                var connectableSignalToProvider = signalConnectionService.GetConnectableSignal(curTwoWayConnection.To.SignalSystemName, curTwoWayConnection.To.SignalProviderSystemName);
                // The row's type column comes from the source end only.
                var dataType = connectableSignalFromProvider.DataType;
                // AdapterName combines the provider's display name with the signal's tree path,
                // for example "Provider / A / B". Description falls back to the first original
                // signal when OriginalSignal is null, as for bus signals.
                var from = new Signal
                {
                    AdapterName = signalConnectionService.GetSignalProvider(curTwoWayConnection.From.SignalProviderSystemName).DisplayName + " / " +
                                  GetTreeNode(curTwoWayConnection.From.SignalSystemName, connectableSignalFromProvider.SignalProviderSystemName),
                    ConnectionCount = signalConnectionService.GetConnectedSignals(connectableSignalFromProvider).Count,
                    Description = (connectableSignalFromProvider.OriginalSignal == null) ? connectableSignalFromProvider.OriginalSignals[0].Description : connectableSignalFromProvider.OriginalSignal.Description,
                    SignalName = connectableSignalFromProvider.DisplayName
                };
                var to = new Signal
                {
                    AdapterName = signalConnectionService.GetSignalProvider(curTwoWayConnection.To.SignalProviderSystemName).DisplayName + " / " +
                                  GetTreeNode(curTwoWayConnection.To.SignalSystemName, connectableSignalToProvider.SignalProviderSystemName),
                    ConnectionCount = signalConnectionService.GetConnectedSignals(connectableSignalToProvider).Count,
                    Description = (connectableSignalToProvider.OriginalSignal == null) ? connectableSignalToProvider.OriginalSignals[0].Description : connectableSignalToProvider.OriginalSignal.Description,
                    SignalName = connectableSignalToProvider.DisplayName
                };
                // Each non-error connection always adds at least this forward row.
                connections.Add(new Connection
                {
                    DataType = dataType,
                    From = from,
                    To = to
                });
                
                // add the reverse connection to the connection list for these bidirectional signal types:
                // - digital signal connections between KrcIo and KRCMP -> are bidirectional connections
                // - signal connections within fdt environment -> bidirectional as well inside fdt
                if (IsIoLink(connectableSignalFromProvider, connectableSignalToProvider) 
                    || IsKRCMPLink(connectableSignalFromProvider, connectableSignalToProvider)
                    || IsFdtFdtLink(connectableSignalFromProvider, connectableSignalToProvider))
                {
                    // Bidirectional links get a second row with the ends swapped, so the
                    // connection also appears under the other adapter pair's table and sorts by
                    // the other signal's name.
                    connections.Add(new Connection
                    {
                        DataType = dataType,
                        From = to,
                        To = from
                    });
                }
            }

            // Must run before layout: the table grouping below only compares each row with the one
            // before it.
            connections.Sort();

            document = new FlowDocument();

            // lastConnection and rowGroup carry state across iterations. rowGroup is the body
            // group of the current table, where detail rows are appended.
            Connection lastConnection = null;
            TableRowGroup rowGroup = null;

            foreach (var connection in connections)
            {
                // A new table starts on the first row, or when either the source or the target
                // AdapterName differs from the previous row.
                if (lastConnection == null
                    || !(lastConnection.From.AdapterName == connection.From.AdapterName && lastConnection.To.AdapterName == connection.To.AdapterName))
                {
                    // BreakPageBefore puts each adapter-pair table on a new page.
                    var table = new Table
                    {
                        BreakPageBefore = true,
                        BorderBrush = Brushes.Black,
                        BorderThickness = new Thickness(0.5),
                        CellSpacing = 0,
                        FontSize = 10.666666666666666,
                        FontFamily = new FontFamily("Arial")
                    };
                    // The star widths 15, 10, 30, 15 and 30 add up to 100, so the columns get 15%,
                    // 10%, 30%, 15% and 30% of the width. The columns are source name, type,
                    // source description, target name and target description.
                    table.Columns.Add(new TableColumn { Width = new GridLength(15, GridUnitType.Star) });
                    table.Columns.Add(new TableColumn { Width = new GridLength(10, GridUnitType.Star) });
                    table.Columns.Add(new TableColumn { Width = new GridLength(30, GridUnitType.Star) });
                    table.Columns.Add(new TableColumn { Width = new GridLength(15, GridUnitType.Star) });
                    table.Columns.Add(new TableColumn { Width = new GridLength(30, GridUnitType.Star) });

                    // The first row group holds only the caption row. Its single cell spans all
                    // five columns and shows the source adapter path above the target adapter
                    // path.
                    rowGroup = new TableRowGroup();

                    var row = new TableRow();
                    var paragraph = new Paragraph();
                    paragraph.Inlines.Add(new Run(connection.From.AdapterName));
                    paragraph.Inlines.Add(new LineBreak());
                    paragraph.Inlines.Add(new Run(connection.To.AdapterName));

                    row.Cells.Add(new TableCell(paragraph)
                    {
                        ColumnSpan = 5,
                        BorderBrush = Brushes.Black,
                        BorderThickness = new Thickness(0.5)
                    });
                    rowGroup.Rows.Add(row);

                    table.RowGroups.Add(rowGroup);

                    // A second row group is created and kept in rowGroup so that the header and
                    // all following detail rows go into it, apart from the caption group.
                    rowGroup = new TableRowGroup();
                    table.RowGroups.Add(rowGroup);

                    // The header labels line up with the five columns; "Name" and "Description"
                    // each appear twice, once for the source end and once for the target end.
                    var headerRow = new TableRow { Background = Brushes.LightGray };
                    rowGroup.Rows.Add(headerRow);

                    headerRow.Cells.Add(new TableCell(new Paragraph(new Run(Resources.Strings["Name"])))
                    {
                        BorderBrush = Brushes.Black,
                        BorderThickness = new Thickness(0.5)
                    });
                    headerRow.Cells.Add(new TableCell(new Paragraph(new Run(Resources.Strings["Type"])))
                    {
                        BorderBrush = Brushes.Black,
                        BorderThickness = new Thickness(0.5)
                    });
                    headerRow.Cells.Add(new TableCell(new Paragraph(new Run(Resources.Strings["Description"])))
                    {
                        BorderBrush = Brushes.Black,
                        BorderThickness = new Thickness(0.5)
                    });
                    headerRow.Cells.Add(new TableCell(new Paragraph(new Run(Resources.Strings["Name"])))
                    {
                        BorderBrush = Brushes.Black,
                        BorderThickness = new Thickness(0.5)
                    });
                    headerRow.Cells.Add(new TableCell(new Paragraph(new Run(Resources.Strings["Description"])))
                    {
                        BorderBrush = Brushes.Black,
                        BorderThickness = new Thickness(0.5)
                    });

                    document.Blocks.Add(table);
                }

                // Every connection adds one detail row to the current table, whether or not a new
                // table was just started.
                var detailRow = new TableRow();
                rowGroup.Rows.Add(detailRow);

                detailRow.Cells.Add(new TableCell(new Paragraph(new Run(connection.From.SignalName)))
                {
                    BorderBrush = Brushes.Black,
                    BorderThickness = new Thickness(0.5)
                });
                detailRow.Cells.Add(new TableCell(new Paragraph(new Run(connection.DataType.ToString())))
                {
                    BorderBrush = Brushes.Black,
                    BorderThickness = new Thickness(0.5)
                });
                detailRow.Cells.Add(new TableCell(new Paragraph(new Run(connection.From.Description)))
                {
                    BorderBrush = Brushes.Black,
                    BorderThickness = new Thickness(0.5)
                });
                detailRow.Cells.Add(new TableCell(new Paragraph(new Run(connection.To.SignalName)))
                {
                    BorderBrush = Brushes.Black,
                    BorderThickness = new Thickness(0.5)
                });
                detailRow.Cells.Add(new TableCell(new Paragraph(new Run(connection.To.Description)))
                {
                    BorderBrush = Brushes.Black,
                    BorderThickness = new Thickness(0.5)
                });

                // Remembered so the next iteration can decide whether the adapter pair changed.
                lastConnection = connection;
            }

            // add empty paragraph to avoid last page to be empty especially table, because if last page is only table and empty
            // the last page will be removed in print path otherwise
            var emptyParagraph = new Paragraph();
            document.Blocks.Add(emptyParagraph);
        }

        /// <summary>
        /// Returns true only if every original signal implements IDigitalKrcSignal. A signal with
        /// no original signals therefore counts as digital.
        /// </summary>
        private bool IsDigitalSignal(ConnectableSignal signal)
        {
            foreach (var originalSignal in ConnectionHelper.GetOriginalSignals(signal))
            {
                if (!(originalSignal is IDigitalKrcSignal))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// True only when both ends belong to "KrcIoAdapter", one end is Output and the other Input
        /// (in either order), and both ends are digital.
        /// </summary>
        private bool IsIoLink(ConnectableSignal source, ConnectableSignal destination)
        {
            if (source.SignalProviderSystemName != "KrcIoAdapter")
            {
                return false;
            }
            if (destination.SignalProviderSystemName != "KrcIoAdapter")
            {
                return false;
            }
            if (!((source.IOType == IOType.Output && destination.IOType == IOType.Input)
                || (source.IOType == IOType.Input && destination.IOType == IOType.Output)))
            {
                return false;
            }

            return IsDigitalSignal(source) && IsDigitalSignal(destination);
        }
        
        /// <summary>
        /// True only when both ends belong to the FDT adapter and their IO types are opposite,
        /// Output to Input or Input to Output. Data kind is not checked.
        /// </summary>
        private bool IsFdtFdtLink(ConnectableSignal source, ConnectableSignal destination)
        {
            if (source.SignalProviderSystemName != "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter")
            {
                return false;
            }
            if (destination.SignalProviderSystemName != "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter")
            {
                return false;
            }
            if (!((source.IOType == IOType.Output && destination.IOType == IOType.Input)
                || (source.IOType == IOType.Input && destination.IOType == IOType.Output)))
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// True for a link between "KrcIoAdapter" and the MP adapter in either direction,
        /// regardless of IO type or data kind.
        /// </summary>
        private bool IsKRCMPLink(ConnectableSignal source, ConnectableSignal destination)
        {
            if (source.SignalProviderSystemName == "KrcIoAdapter" && destination.SignalProviderSystemName == "Syritia.SignalConnection.Adapter.MP.MPSignalAdapter")
            {
                return true;
            }

            if (source.SignalProviderSystemName == "Syritia.SignalConnection.Adapter.MP.MPSignalAdapter" && destination.SignalProviderSystemName == "KrcIoAdapter")
            {
                return true;
            }

            return false;
        }
    }
}
