/*
 * A member with an Id, a settable ValidationContext back-reference, its current value, its
 * validity and its error text; Validate's flag says whether the other context members are informed
 * too.
 */
namespace BelneVel.MadaConfiguration.ViewModel
{
  public interface IValidationContextMember
  {
    string Id { get; }
    IValidationContext ValidationContext {get;set;}
    object GetValue();
    bool IsValid { get; }

    string Error { get; }

    void Validate(bool informAllContextMembers);
  }
}
