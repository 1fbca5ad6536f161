using System.Threading;
using System.Threading.Tasks;

namespace UX.LanviTix.ProcessLayer.Common.Path.ViewModels
{
    /// <summary>
    /// Caliburn.Micro 3's screen as the teach view models were written against it: Caliburn.Micro 5
    /// activates through <c>OnActivateAsync</c>/<c>OnDeactivateAsync</c>, which here hand on to the
    /// synchronous <see cref="OnActivate"/> and <see cref="OnDeactivate"/>.
    /// </summary>
    public abstract class Screen : Caliburn.Micro.Screen
    {
        /// <summary>Called each time the screen is activated.</summary>
        protected virtual void OnActivate()
        {
        }

        /// <summary>Called each time the screen is deactivated (closed when <paramref name="close"/>).</summary>
        protected virtual void OnDeactivate(bool close)
        {
        }

        /// <inheritdoc />
        protected override async Task OnActivateAsync(CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);
            this.OnActivate();
        }

        /// <inheritdoc />
        protected override async Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            await base.OnDeactivateAsync(close, cancellationToken);
            this.OnDeactivate(close);
        }
    }
}
