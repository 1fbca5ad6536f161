namespace LanviTix.WoVIntegration.VersionInfo
{
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Caliburn.Micro 3's screen as the version info page was written against it: Caliburn.Micro 5
    /// initializes through <c>OnInitializeAsync</c>, which here hands on to the synchronous
    /// <see cref="OnInitialize"/>.
    /// </summary>
    public abstract class Screen : Caliburn.Micro.Screen
    {
        /// <summary>Called when the screen is initialized (before its first activation).</summary>
        protected virtual void OnInitialize()
        {
        }

        /// <inheritdoc />
        protected override async Task OnInitializeAsync(CancellationToken cancellationToken)
        {
            await base.OnInitializeAsync(cancellationToken);
            this.OnInitialize();
        }
    }
}
