/*
 * Runs a named wizard from a project template. Each robot team description becomes its XML string,
 * and the wizard provider and a resource service are fetched from the service provider. ShowWizard
 * then receives the localized description together with those strings, and cancelling the wizard
 * ends the step with OperationCanceledException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Components;
using Syritia.ObjectStore;
using BelneVel.AtomsServices.Interfaces;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace BelneVel.AtomsServices.ProjectTemplatesHandling
{
    [Serializable]
    [XmlInclude(typeof(StartWizard))]
    public class StartWizard : Action
    {
        [XmlAttribute]
        public string Description { get; set; }

        [XmlArrayItem(typeof(RoboTeamDescription))]
        public RoboTeamDescription[] RoboTeamDescriptions { get; set; }

        [XmlAttribute]
        public string WizardName { get; set; }

        public override void Execute(IObjectStore objectStore, IServiceProvider serviceProvider)
        {
            // Stays null when the template lists no teams, so ShowWizard then receives null rather
            // than an empty list.
            List<string> xyz = null;

            if (RoboTeamDescriptions != null)
            {
                xyz = (from roboTeam in RoboTeamDescriptions select roboTeam.ToString()).ToList();
            }

            IWizardProvider wizardProvider = serviceProvider.GetService(typeof(IWizardProvider)) as IWizardProvider;
            ICommonResourceService2 resources = serviceProvider.GetService(typeof(ICommonResourceService2)) as ICommonResourceService2;
            string desc = string.Empty;

            // Without a wizard provider the step does nothing. The resource service is optional,
            // and without it the description stays empty.
            if (wizardProvider == null)
            {
                return;
            }

            if (resources != null)
            {
                desc = resources.GetString(this.Description);
            }

            // Cancel is the only result treated as a failure; any other DialogResult returns
            // normally.
            if (wizardProvider.ShowWizard(Source, WizardName, objectStore, xyz, desc) == DialogResult.Cancel)
            {
                throw new OperationCanceledException();
            }
        }
    }
}
