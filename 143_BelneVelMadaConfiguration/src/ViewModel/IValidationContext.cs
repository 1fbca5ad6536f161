/*
 * Groups members that validate together. Members are added and removed, validation is triggered on
 * behalf of a sender, and GetError returns the error text for one member.
 */
namespace BelneVel.MadaConfiguration.ViewModel
{
  public interface IValidationContext
  {
    void Validate(IValidationContextMember sender);
    void Add(IValidationContextMember memberToAdd);
    void Remove(IValidationContextMember memberToRemove);
    string GetError(IValidationContextMember sender);
  }
}
