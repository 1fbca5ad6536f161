using System.Runtime.CompilerServices;

// The safety configuration view model maps the controller's PROFIsafe device through the domain
// types of this service.
[assembly: InternalsVisibleTo("BelneVel.SafetyConfig.ViewModel")]
