/*
 * Wraps an authorization service: HasRights forwards the check, and RightsChanged re-raises the
 * service's event with its original sender and arguments. Dispose unhooks and drops the service,
 * after which HasRights returns false, and then warns if anyone is still subscribed here.
 */
namespace BelneVel.Common.Technology.TechHandler2
{
    using System;
    using Syritia.Components;

    /// <summary>
    /// Implementation of the user access provider.
    /// </summary>
    /// <seealso cref="IUserAccessProviderTechHandler2" />
    public class UserAccessProviderImpl : IUserAccessProviderTechHandler2
    {
        private IAuthorizationService authorizationService;

        /// <summary>
        /// Initializes a new instance of the <see cref="UserAccessProviderImpl"/> class.
        /// </summary>
        /// <param name="authorizationService">The authorization service.</param>
        public UserAccessProviderImpl(IAuthorizationService authorizationService)
        {
            this.authorizationService = authorizationService;
            // Needs a non-null service, since it is subscribed to before any check.
            authorizationService.RightsChanged += OnRightsChanged;
        }

        /// <inheritdoc />
        public event EventHandler RightsChanged;

        /// <inheritdoc />
        public bool HasRights(string accessRight)
            => this.authorizationService != null
            && this.authorizationService.HasRight(accessRight, null);

        /// <inheritdoc />
        public void Dispose()
        {
            if (this.authorizationService != null)
            {
                this.authorizationService.RightsChanged -= this.OnRightsChanged;
                this.authorizationService = null;
            }

            // RightsChanged's backing field is the only delegate field here, so this reports
            // handlers still attached to it.
            EventHelper.CheckNoSubscriptions(this);
        }

        private void OnRightsChanged(object sender, EventArgs e)
            => this.RightsChanged?.Invoke(sender, e);
    }
}
