using System.Windows;
using BelneVel.MadaConfiguration.WorkVisual.ViewModel;
using Northwoods.GoXam;
using Northwoods.GoXam.Model;

namespace BelneVel.MadaConfiguration.WorkVisual.View.CabinetConfiguration
{
    /// <summary>
    /// Chooses the templates of the drive diagram from the "NodeTemplates" and "LinkTemplates"
    /// dictionaries found from the view: a component node by its template key, a link by its
    /// category. Anything else, or a missing dictionary or key, gets the base template.
    /// </summary>
    public class ControllerComponentsPartManager : PartManager
    {
        private readonly FrameworkElement element;

        public ControllerComponentsPartManager(FrameworkElement element)
        {
            this.element = element;
        }

        protected override DataTemplate FindTemplateForNode(object nodeData, IDiagramModel model, bool isGroup, bool isLinkLabel, string category)
        {
            var templates = Diagram.FindResource<DataTemplateDictionary>(this.element, "NodeTemplates");
            var key = (nodeData as ControllerComponentNodeViewModel)?.TemplateKey ?? category;
            if (templates == null || key == null || !templates.ContainsKey(key))
            {
                return base.FindTemplateForNode(nodeData, model, isGroup, isLinkLabel, category);
            }

            return templates[key];
        }

        protected override DataTemplate FindTemplateForLink(object linkData, IDiagramModel model, string category)
        {
            var templates = Diagram.FindResource<DataTemplateDictionary>(this.element, "LinkTemplates");
            var key = (linkData as Wire)?.Category ?? category;
            if (templates == null || key == null || !templates.ContainsKey(key))
            {
                return base.FindTemplateForLink(linkData, model, category);
            }

            return templates[key];
        }
    }
}
