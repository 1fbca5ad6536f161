/*
 * Base for robot-team inline forms: it holds the shared configuration and forwards that
 * configuration's PropertyChanged notifications, by property name, to the overridable
 * ConfigurationChanged hook, while subclasses implement Configure to fill their choice lists.
 */
using BelneVel.Krl2.Annotations;
using System.Collections.Generic;
using System.ComponentModel;

namespace Landalia.TechnologyCore.InlineForms
{
    public abstract class RoboTeamInlineForm : InlineFormBase, IConfigurableInlineForm
    {
        protected RoboTeamInlineForm(
            [NotNull] ITechnology technology,
            IEnumerable<ICommandParameter> parameters,
            [NotNull] ITpBasisConfiguration configuration)
            : base(technology, parameters)
        {
            Configuration = configuration;
            // The configuration's event keeps this form reachable until Dispose(true) detaches the
            // handler.
            Configuration.PropertyChanged += OnConfigurationChanged;
        }

        [NotNull]
        protected ITpBasisConfiguration Configuration { get; }

        protected virtual void ConfigurationChanged(string propertyName)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // The handler is detached only on explicit disposal; a call with disposing false
            // leaves the subscription in place.
            if (disposing)
                Configuration.PropertyChanged -= OnConfigurationChanged;

            base.Dispose(disposing);
        }

        private void OnConfigurationChanged(object sender, PropertyChangedEventArgs e)
        {
            ConfigurationChanged(e.PropertyName);
        }

        public abstract void Configure();
    }
}
