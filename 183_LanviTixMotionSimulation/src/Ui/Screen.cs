using System.Threading;
using System.Threading.Tasks;

namespace LanviTix.MotionSimulation.Ui
{
    /// <summary>
    /// Caliburn.Micro 3's screen as the test view model was written against it: Caliburn.Micro 5
    /// activates through <c>OnActivateAsync</c>, which here hands on to the synchronous <see cref="OnActivate"/>.
    /// </summary>
    public abstract class Screen : Caliburn.Micro.Screen
    {
        /// <summary>Called each time the screen is activated.</summary>
        protected virtual void OnActivate()
        {
        }

        /// <inheritdoc />
        protected override async Task OnActivateAsync(CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);
            this.OnActivate();
        }
    }
}
