/*
 * Runs a multi-page wizard by walking a linked list of page models: start, team selection, one
 * page per robot team, an optional independent robots page, and finish. Setting Parameters builds
 * the base sequence. The first NextPage call only preconfigures the selection from XML
 * descriptions; later calls resize the team and independent pages to match the selection and then
 * move on. Models map to two shared WPF views shown through one WpfWrapperControl, and
 * PropertyChanged of the page being entered is relayed as StateChanged. Finish writes every team
 * page in the sequence into the solution in one transaction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;
using System.Windows.Controls;
using System.Xml;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.Logging;
using BelneVel.ImportExportWizard.RoboTeamWizard.Model;
using BelneVel.Interfaces.ImportExportWizard;
using BelneVel.MadaConfiguration;
using BelneVel.MadaConfiguration.Interfaces;
using Control = System.Windows.Forms.Control;
using IEnumerable = System.Collections.IEnumerable;

namespace BelneVel.ImportExportWizard.RoboTeamWizard
{
    public class RoboTeamWizard : IImportExportFilter
    {
        private const string caption = "WizardHeader_DisplayName";
        private readonly WpfWrapperControl wpfWrapperControl;
        private DefaultPage defaultPage;
        private RoboTeamConfigPage roboTeamConfigPage;
        /// <summary>
        /// Several models map to the same view instance. The start, selection and finish models all
        /// use one DefaultPage, and every team model uses one RoboTeamConfigPage.
        /// </summary>
        private Dictionary<DefaultPageModel, UserControl> wizardPageDictionary;
        private LinkedList<DefaultPageModel> models;
        private LinkedListNode<DefaultPageModel> actualModelNode;
        private DefaultPageModel startPageModel;
        private RoboTeamSelectionPageModel roboTeamSelectionModel;
        /// <summary>
        /// True until the first NextPage call, which only preconfigures and does not advance.
        /// </summary>
        private bool firstTime = true;
        private bool finished;
        /// <summary>
        /// Number of team pages currently in the sequence. It is compared with the selection's
        /// count to decide whether to add or remove pages.
        /// </summary>
        private int roboTeamsCount;
        /// <summary>
        /// The final team page. It carries IsLast and CanFinish only when no independent robots
        /// page follows it.
        /// </summary>
        private RoboTeamConfigPageModel lastRoboTeam;
        private RoboTeamConfigPageModel independentRobotsModel;
        private LinkedListNode<DefaultPageModel> independentRobotsNode;
        private object[] parameters;
        private IObjectStore objectStore;
        private List<string> roboTeamsConfiguration;
        private string roboTeamDescription;
        /// <summary>
        /// internalDOM and descriptionNode are reused by every XML parse below, so each parse
        /// overwrites the previous one.
        /// </summary>
        private XmlDocument internalDOM;
        private XmlNode descriptionNode;

        public RoboTeamWizard()
        {
            wpfWrapperControl = new WpfWrapperControl();
        }

        /// <summary>
        /// Reads three positional entries: the object store, the list of XML descriptions and the
        /// start page text. An entry of the wrong type becomes null through the as cast.
        /// </summary>
        private void ParseParameters()
        {
            objectStore = parameters[0] as IObjectStore;
            roboTeamsConfiguration = parameters[1] as List<string>;
            roboTeamDescription = parameters[2] as string;
            CreateWizardPages(roboTeamDescription);
        }

        /// <summary>
        /// Counts the XML descriptions. Each one with more than one Robot adds a team, and any with
        /// exactly one turns on independent robots. The controller type comes from the last
        /// description. For descriptions with 2, 1 and 3 robots this gives RoboTeamsCount 2 and
        /// IndependentRobotsPresent true.
        /// </summary>
        private void PreConfigureSelectionModel()
        {
            int igmCount = 0;
            bool igm = false;
            string controllerType = "KRC4";
            try
            {
                if (roboTeamsConfiguration != null && roboTeamsConfiguration.Count > 0)
                {
                    int numberOfRobots = 0;
                    internalDOM = new XmlDocument { XmlResolver = null };
                    XmlNodeList robotNodes = null;
                    foreach (string roboTeamConfiguration in roboTeamsConfiguration)
                    {
                        internalDOM.LoadXml(roboTeamConfiguration);
                        descriptionNode = internalDOM.SelectSingleNode("Description");
                        controllerType = descriptionNode.Attributes["ControllerType"].InnerText;
                        try
                        {
                            robotNodes = descriptionNode.SelectNodes("Robot");
                        }
                        catch
                        {
                        }
                        if (robotNodes != null)
                        {
                            numberOfRobots = robotNodes.Count;
                        }
                        if (numberOfRobots == 1)
                        {
                            igm = true;
                        }
                        if (numberOfRobots > 1)
                        {
                            igmCount = igmCount + 1;
                        }
                    }

                    roboTeamSelectionModel.IsPreConfigured = true;
                    roboTeamSelectionModel.RoboTeamsCount = igmCount;
                    roboTeamSelectionModel.IndependentRobotsPresent = igm;
                    roboTeamSelectionModel.ControllerType = controllerType;
                    // The selection page is dropped because the counts are already fixed. Any
                    // exception before this point, such as a description without a ControllerType
                    // attribute, leaves the page in the sequence.
                    models.Remove(roboTeamSelectionModel);
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Builds the fixed start, selection and finish models, links them in that order and shows
        /// the start page. Team and independent pages are inserted later, between selection and
        /// finish.
        /// </summary>
        private void CreateWizardPages(string teamDescription)
        {
            models = new LinkedList<DefaultPageModel>();
            wizardPageDictionary = new Dictionary<DefaultPageModel, UserControl>();

            startPageModel = new DefaultPageModel
            {
                Header = caption,
                Description = teamDescription,
                ShowRoboTeamGrid = "Hidden",
                ShowDescription = "Visible",
                IsLast = false,
                IsFirst = true,
                CanDoNext = true,
                CanDoPrevious = false,
                CanFinish = false
            };

            DefaultPageModel lastModel = new DefaultPageModel
            {
                Header = "CellConfigFinished_DisplayName",
                Description = "Test Description",
                ShowRoboTeamGrid = "Hidden",
                ShowDescription = "Hidden",
                IsLast = true,
                IsFirst = false,
                CanDoNext = false,
                CanDoPrevious = true,
                CanFinish = true
            };
            roboTeamSelectionModel = new RoboTeamSelectionPageModel
            {
                Header = "RoboTeamDefinition_DisplayName",
                Description = "Test Description",
                ShowDescription = "Collapsed",
                ShowRoboTeamGrid = "Visible",
                IsLast = false,
                IsFirst = false,
                CanDoNext = true,
                CanDoPrevious = true,
                CanFinish = false
            };

            models.AddFirst(startPageModel);
            models.AddLast(roboTeamSelectionModel);
            models.AddLast(lastModel);

            defaultPage = new DefaultPage();
            roboTeamConfigPage = new RoboTeamConfigPage();

            wizardPageDictionary.Add(startPageModel, defaultPage);
            wizardPageDictionary.Add(lastModel, defaultPage);
            wizardPageDictionary.Add(roboTeamSelectionModel, defaultPage);

            actualModelNode = models.First;
            wpfWrapperControl.SetWpfControl(wizardPageDictionary[actualModelNode.Value], actualModelNode.Value);

            startPageModel.Description = roboTeamDescription;
        }

        /// <summary>
        /// Creates models for the indices from the current page count up to the selected count. For
        /// example, going from 1 to 3 adds indices 1 and 2 and makes index 2 the last team. The
        /// previous last team loses its finish flags first, and a new final team gets them only
        /// when no independent robots page follows.
        /// </summary>
        private void AddRoboTeamPages(bool preConfigured)
        {
            if (lastRoboTeam != null)
            {
                lastRoboTeam.CanFinish = false;
                lastRoboTeam.IsLast = false;
            }

            for (int i = roboTeamsCount; i < roboTeamSelectionModel.RoboTeamsCount; i++)
            {
                bool canFinish = !roboTeamSelectionModel.IndependentRobotsPresent &&
                                 i == roboTeamSelectionModel.RoboTeamsCount - 1;

                RoboTeamConfigPageModel model = CreateRoboTeamPageModel(i, canFinish, preConfigured, false);
                AddRoboTeamModelToWizardSequence(i, model);
                wizardPageDictionary.Add(model, roboTeamConfigPage);
            }
        }

        private void AddRoboTeamModelToWizardSequence(int i, RoboTeamConfigPageModel model)
        {
            if (i == roboTeamSelectionModel.RoboTeamsCount - 1)
            {
                lastRoboTeam = model;
            }

            // Team pages go before the independent robots page when it is in the sequence, and
            // otherwise before the finish page. This keeps the teams in index order ahead of both.
            if (models.Contains(independentRobotsModel))
            {
                models.AddBefore(independentRobotsNode, model);
            }
            else
            {
                models.AddBefore(models.Last, model);
            }
        }

        /// <summary>
        /// RoboTeamNumber is one based. Without preconfiguration, a team page starts with two
        /// robots and the independent robots page with one.
        /// </summary>
        private RoboTeamConfigPageModel CreateRoboTeamPageModel(int roboTeamIndex, bool canFinish, bool preConfigured, bool isIndependentRobotPage)
        {
            var model = new RoboTeamConfigPageModel
            {
                Description = "Test Description",
                ShowRoboTeamGrid = "Hidden",
                ShowDescription = "Collapsed",
                IsLast = canFinish,
                IsFirst = false,
                CanDoNext = true,
                CanDoPrevious = true,
                CanFinish = canFinish,
                RoboTeamNumber = roboTeamIndex + 1,
                ControllerType = roboTeamSelectionModel.ControllerType,
                ObjectStore = objectStore,
                IsPreConfigured = preConfigured,
                IsIndependetRobotPage = isIndependentRobotPage
            };
            if (preConfigured)
            {
                PreconfigureModel(roboTeamIndex, model);
            }
            else
            {
                int robotsCount = 2;
                if (model.IsIndependetRobotPage)
                {
                    robotsCount = 1;
                }
                model.AddRobots(robotsCount);
            }

            return model;
        }

        /// <summary>
        /// Fills the model from the description with more than one Robot at the same position among
        /// such descriptions. The independent robots page uses the first description with exactly
        /// one Robot. A robot without a Catalog
        /// attribute is skipped alone. A missing Description root leaves the model without robots.
        /// </summary>
        private void PreconfigureModel(int roboTeamIndex, RoboTeamConfigPageModel model)
        {
            // The argument is evaluated first and reloads internalDOM while it searches, so the
            // chosen description has to be loaded again here.
            internalDOM.LoadXml(GetRoboTeamConfiguration(roboTeamIndex, model.IsIndependetRobotPage));
            descriptionNode = internalDOM.SelectSingleNode("Description");

            if (descriptionNode == null)
            {
                return;
            }

            XmlNodeList robotsNodeList = descriptionNode.SelectNodes("Robot");
            foreach (XmlNode robotNode in robotsNodeList)
            {
                try
                {
                    XmlAttribute machineNameAttribute = robotNode.Attributes["Catalog"];
                    string machineName = machineNameAttribute.InnerText;

                    RobotSelectionPageModel machineModel = model.AddRobot(machineName);

                    XmlNode extkinNode = robotNode.SelectSingleNode("ExtKin");

                    if (extkinNode != null)
                    {
                        // A missing Catalog on ExtKin throws after the robot was added, so that
                        // robot stays without external kinematics.
                        XmlAttribute extKinNameAttribute = extkinNode.Attributes["Catalog"];
                        string extkinMachineName = extKinNameAttribute.InnerText;
                        machineModel.AddExtKin(extkinMachineName);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Picks the description for a page by counting only descriptions of the matching kind. A
        /// team index selects the n-th description with more than one Robot; the independent page
        /// takes the first description with exactly one. For descriptions with 1, 2 and 3 robots,
        /// team index 1 skips the first, counts the second as team 0 and returns the third. Without
        /// a match it falls back to the list entry at the raw index.
        /// </summary>
        private string GetRoboTeamConfiguration(int roboTeamIndex, bool isIndependentRobotPage)
        {
            int teamIndex = 0;
            foreach (string configuration in roboTeamsConfiguration)
            {
                internalDOM.LoadXml(configuration);
                XmlNode node = internalDOM.SelectSingleNode("Description");
                int count = node == null ? 0 : node.SelectNodes("Robot").Count;
                if (isIndependentRobotPage ? count == 1 : count > 1)
                {
                    if (isIndependentRobotPage || teamIndex == roboTeamIndex)
                    {
                        return configuration;
                    }
                    teamIndex++;
                }
            }

            return roboTeamsConfiguration[roboTeamIndex];
        }

        /// <summary>
        /// A negative difference removes pages; for example, going from 3 teams down to 1 gives -2.
        /// Zero or more goes through AddRoboTeamPages. The stored count then follows the selection.
        /// </summary>
        private void UpdateRoboTeamPages(bool preConfigured)
        {
            int dif = roboTeamSelectionModel.RoboTeamsCount - roboTeamsCount;

            if (dif < 0)
            {
                RemoveRoboTeamPages(dif);
            }
            else
            {
                AddRoboTeamPages(preConfigured);
            }

            roboTeamsCount = roboTeamSelectionModel.RoboTeamsCount;
        }


        /// <summary>
        /// The independent robots model is created once and reused, so deselecting and reselecting
        /// keeps its robots. Its index is the current team count, which must already be updated.
        /// Removing the page hands IsLast and CanFinish back to the last team.
        /// </summary>
        private void UpdateIndependentRobotsPage(bool preConfigured)
        {
            if (roboTeamSelectionModel.IndependentRobotsPresent)
            {
                if (independentRobotsModel == null)
                {
                    independentRobotsModel = CreateRoboTeamPageModel(roboTeamsCount, true, preConfigured, true);
                    wizardPageDictionary.Add(independentRobotsModel, roboTeamConfigPage);
                }

                if (!models.Contains(independentRobotsModel))
                {
                    independentRobotsNode = models.AddBefore(models.Last, independentRobotsModel);
                }
            }
            else
            {
                if (lastRoboTeam != null)
                {
                    lastRoboTeam.IsLast = true;
                    lastRoboTeam.CanFinish = true;
                }

                models.Remove(independentRobotsModel);
            }
        }

        /// <summary>
        /// Walks backwards from the last team, collecting as many nodes as the count dropped, then
        /// treats the node before them as the new last team. When that node is the selection or
        /// start page, the cast gives null. For teams 1 to 3 and a difference of -2, teams 3 and 2
        /// are removed and team 1 becomes last.
        /// </summary>
        private void RemoveRoboTeamPages(int dif)
        {
            var pagesToRemove = new List<DefaultPageModel>();
            LinkedListNode<DefaultPageModel> pageNode = models.Find(lastRoboTeam);

            if (pageNode != null)
            {
                for (int i = 0; i < Math.Abs(dif); i++)         // found pages to remove
                {
                    pagesToRemove.Add(pageNode.Value);
                    pageNode = pageNode.Previous;
                }

                lastRoboTeam = pageNode.Value as RoboTeamConfigPageModel;

                if (!roboTeamSelectionModel.IndependentRobotsPresent)
                {
                    if (lastRoboTeam != null)
                    {
                        lastRoboTeam.CanFinish = true;
                        lastRoboTeam.IsLast = true;
                    }
                }

                // Removal comes after the walk because a removed node no longer links to its
                // neighbours. Removed models stay in wizardPageDictionary.
                foreach (DefaultPageModel page in pagesToRemove)       // remove pages
                {
                    models.Remove(page);
                }
            }
        }

        private void FireStateChanged()
        {
            if (StateChanged != null)
            {
                StateChanged.Invoke(this, null);
            }
        }

        /// <summary>
        /// Relays a change on the current page model so the host can read the navigation flags
        /// again.
        /// </summary>
        private void Value_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            FireStateChanged();
        }

        /// <summary>
        /// Only team models still in the sequence are built, so pages removed by lowering the count
        /// are skipped. StartTransactionIf returns a flag that commit and rollback receive. A
        /// failure is logged and rolled back, not rethrown.
        /// </summary>
        private void BuildSolution()
        {
            ObjectDescriptor controllerDescriptor = GetDeviceController(roboTeamSelectionModel.ControllerType);
            ICell cell = objectStore.Solution.WorkingProject.GetFirstChild<ICell>();
            bool transaction = false;

            try
            {
                transaction = objectStore.CurrentTransactionDomain.StartTransactionIf("DefineRoboTeams");
                foreach (DefaultPageModel model in models)
                {
                    var roboTeamModel = model as RoboTeamConfigPageModel;

                    if (roboTeamModel != null)
                    {
                        roboTeamModel.AddRoboTeamToSolution(objectStore, controllerDescriptor, cell);
                    }
                }

                objectStore.CurrentTransactionDomain.CommitTransaction(transaction);
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
                objectStore.CurrentTransactionDomain.RollbackTransaction(transaction);
            }
        }

        private ObjectDescriptor GetDeviceController(string controllerType)
        {
            // Returns the descriptor of the first catalog controller whose type string matches
            // exactly, or null when none does.
            IEnumerable<IDeviceController> controllers = objectStore.Solution.Catalogs["LandaliaControllers"].Select<IDeviceController>();
            foreach (IDeviceController controller in controllers)
            {
                if (controller.ControllerType == controllerType)
                {
                    return objectStore.ClipboardManager.GetDescriptor(controller);
                }
            }

            return null;
        }

        public ImportExportPrecondition Precondition
        {
            get { return ImportExportPrecondition.New; }
        }

        public void NextPage()
        {
            try
            {
                // The first call only preconfigures. Each later call first syncs the team and
                // independent pages with the selection, then moves one node forward.
                if (!firstTime)
                {
                    // Team pages are updated before the independent page. Adding teams clears the
                    // old last team's finish flags even when the count is unchanged, and the
                    // independent update restores them when no independent page exists. It also
                    // needs the new count for its index.
                    UpdateRoboTeamPages(roboTeamSelectionModel.IsPreConfigured);
                    UpdateIndependentRobotsPage(roboTeamSelectionModel.IsPreConfigured);

                    if (actualModelNode != null)
                    {
                        // The handler moves with the current node, so only the visible page raises
                        // StateChanged.
                        actualModelNode.Value.PropertyChanged -= Value_PropertyChanged;
                        actualModelNode = actualModelNode.Next;

                        // The shared team view receives the entered model before it is shown
                        // again.
                        if (actualModelNode.Value is RoboTeamConfigPageModel)
                        {
                            ((RoboTeamConfigPage)wizardPageDictionary[actualModelNode.Value]).Model = actualModelNode.Value as RoboTeamConfigPageModel;
                        }

                        actualModelNode.Value.PropertyChanged += Value_PropertyChanged;
                        wpfWrapperControl.SetWpfControl(wizardPageDictionary[actualModelNode.Value], actualModelNode.Value);
                    }
                }
                else
                {
                    firstTime = false;
                    PreConfigureSelectionModel();
                }
            }
            catch (Exception e)
            {
                DebugLogger.WriteError(e);
            }
        }

        /// <summary>
        /// Moving back does not rebuild the sequence. It only moves the current node and the
        /// handler, and switches the shared team page to the model being entered.
        /// </summary>
        public void PreviousPage()
        {
            try
            {
                actualModelNode.Value.PropertyChanged -= Value_PropertyChanged;
                actualModelNode = actualModelNode.Previous;
                if (actualModelNode.Value is RoboTeamConfigPageModel)
                {
                    ((RoboTeamConfigPage)wizardPageDictionary[actualModelNode.Value]).Model = actualModelNode.Value as RoboTeamConfigPageModel;
                }
                actualModelNode.Value.PropertyChanged += Value_PropertyChanged;
                wpfWrapperControl.SetWpfControl(wizardPageDictionary[actualModelNode.Value], actualModelNode.Value);
            }
            catch (Exception e)
            {
                DebugLogger.WriteError(e);
            }
        }

        public void Close()
        {
        }

        public void Cancel()
        {
        }

        public void Finish()
        {
            // NextPage syncs the sequence with the selection before BuildSolution walks it.
            NextPage();
            BuildSolution();
            finished = true;
        }

        public event EventHandler StateChanged;

        public string Caption
        {
            get { return Properties.Resources.ResourceManager.GetString(caption); }
        }

        /// <summary>
        /// Setting parameters builds the page sequence, which the navigation properties below read
        /// through the current node.
        /// </summary>
        public object[] Parameters
        {
            set
            {
                parameters = value;
                ParseParameters();
            }
            get { return parameters; }
        }

        public string FormatName
        {
            get { return "RoboTeamWizard"; }
        }

        public bool CanDoPrevious
        {
            get { return actualModelNode.Value.CanDoPrevious; }
        }

        public bool CanDoNext
        {
            get { return actualModelNode.Value.CanDoNext; }
        }

        /// <summary>
        /// Close is allowed exactly when the current page allows Finish.
        /// </summary>
        public bool CanDoClose
        {
            get { return actualModelNode.Value.CanFinish; }
        }

        public bool CanDoFinish
        {
            get { return actualModelNode.Value.CanFinish; }
        }

        public bool IsLastPage
        {
            get { return actualModelNode.Value.IsLast; }
        }

        public Control CurrentPage
        {
            get { return wpfWrapperControl; }
        }

        public bool IsFinished
        {
            get { return finished; }
        }

        /// <summary>
        /// Returns the machines of the first catalog whose name matches case-insensitively, or an
        /// empty array when none does.
        /// </summary>
        public static IEnumerable<IKinematicMachineReference> GetCatalogElements(IObjectStore store, string catalogName)
        {
            foreach (KeyValuePair<string, ICatalog> catalog in store.Solution.Catalogs)
            {
                if (catalog.Key.Equals(catalogName, StringComparison.InvariantCultureIgnoreCase))
                {
                    IMachineCatalog machineCatalog = store.GetService<IMachineCatalogService>().GetMachinesCatalogHandler(catalog.Value);
                    return machineCatalog.GetMachines();
                }
            }

            return new IKinematicMachineReference[0];
        }
    }
}
