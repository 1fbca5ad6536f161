/*
 * Keeps a registry of validation members keyed by their Id and a map from member to error text,
 * which the abstract Validate of a subclass works against. Add links each new member back to this
 * context, and Remove drops it by Id. Translate and GetError give fallbacks instead of failing.
 */
using System;
using System.Collections.Generic;
namespace BelneVel.MadaConfiguration.ViewModel
{
    public abstract class ValidationContext : IValidationContext
    {
        public abstract void Validate(IValidationContextMember sender);

        private readonly Dictionary<IValidationContextMember, string> errors = new Dictionary<IValidationContextMember, string>();
        private readonly Dictionary<string, IValidationContextMember> members = new Dictionary<string, IValidationContextMember>();

        protected ValidationContext(Func<string, string> resolveResource)
        {
            ResolveResource = resolveResource;
        }

        public Dictionary<IValidationContextMember, string> Errors
        {
            get { return errors; }
        }

        public Func<string, string> ResolveResource
        {
            get;
            set;
        }

        protected Dictionary<string, IValidationContextMember> Members
        {
            get { return members; }
        }

        public void Add(IValidationContextMember memberToAdd)
        {
            // The first member registered under an Id wins; a later member with the same Id is
            // ignored and does not get this context assigned.
            if (!Members.ContainsKey(memberToAdd.Id))
            {
                Members[memberToAdd.Id] = memberToAdd;
                memberToAdd.ValidationContext = this;
            }
        }

        public string Translate(string key)
        {
            if (ResolveResource == null)
            {
                // With no resolver set, keys pass through untranslated, so "FrameInfo" is returned
                // as "FrameInfo".
                return key;
            }

            return ResolveResource(key);
        }

        public virtual string GetError(IValidationContextMember sender)
        {
            // A member without a recorded error yields null instead of a missing-key exception.
            if (!Errors.ContainsKey(sender))
            {
                return null;
            }

            return Errors[sender];
        }

        public T GetValue<T>(IValidationContextMember member)
        {
            // The cast throws if the member's value is not of type T.
            return (T)member.GetValue();
        }

        public void Remove(IValidationContextMember memberToRemove)
        {
            if (Members.ContainsKey(memberToRemove.Id))
            {
                Members.Remove(memberToRemove.Id);
            }
        }
    }
}
