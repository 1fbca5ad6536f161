/*
 * Enforces the combination rules between main axis model, wrist axis model, the A4 parallel
 * setting and the A value of DH5 across four parameter view models. Members register through Add
 * by Id. When any registered member calls Validate, every rule is rechecked and one message per
 * member is stored in errorCache; the other members are then asked to validate, so each can read
 * its message through GetError. All rules derive from IsContextValid, and while it holds every
 * member's error is null. Messages are resource format strings filled with the current values.
 */
namespace BelneVel.MadaConfiguration.ViewModel
{
    using System;
    using System.Collections.Generic;
    using CoreUtil.Misc;
    using KrcTypes;

    /// <summary>
    /// This implements the UI rules surrounding the robot transformations.
    /// </summary>
    partial class RobotTransformationValidationContext : IValidationContext
    {
        /// <summary>
        /// Slots for the four members, filled by Add and cleared by Remove; each slot holds at most
        /// one member.
        /// </summary>
        private IValidationContextMember afourParallel;
        private IValidationContextMember dH5;
        private IValidationContextMember mainAxisModel;
        private IValidationContextMember wristAxisModel;
        /// <summary>
        /// Result of the latest rule check, reported by GetContextValid.
        /// </summary>
        private bool contextIsValid;
        private readonly Dictionary<IValidationContextMember, string> errorCache = new Dictionary<IValidationContextMember, string>();

        public RobotTransformationValidationContext(Func<string, string> resolveResource)
        {
            ResolveResource = resolveResource;
        }

        public string A4Parallel
        {
            get
            {
                return this.GetValue<string>(afourParallel);
            }
        }

        public DHart DH5
        {
            get
            {
                return this.GetValue<DHart>(dH5);
            }
        }

        public string MainAxisModel
        {
            get
            {
                return this.GetValue<string>(mainAxisModel);
            }
        }

        public Func<string, string> ResolveResource { get; set; }

        /// <summary>
        /// Answering "NOH" for a missing wrist member makes IsContextValid accept any combination.
        /// </summary>
        public string WristAxisModel
        {
            get
            {
                // If wristAxisModel is null we must be configuring an S6-robot.
                return wristAxisModel == null ? "NOH" : this.GetValue<string>(wristAxisModel);
            }
        }

        private bool Dh5AIsZero
        {
            get
            {
                // The A value counts as zero when DoubleUtil.AreClose(A, 0) holds, not by exact
                // equality.
                return DoubleUtil.AreClose(DH5.A, 0);
            }
        }

        public void Add(IValidationContextMember memberToAdd)
        {
            if (memberToAdd == null)
            {
                return;
            }

            // Matching is by Id and unknown Ids are ignored; a later member with the same Id
            // replaces the stored one, while the earlier member keeps this context.
            if (memberToAdd.Id == "MainAxisModel")
            {
                memberToAdd.ValidationContext = this;
                mainAxisModel = memberToAdd;
            }

            if (memberToAdd.Id == "WristAxisModel")
            {
                memberToAdd.ValidationContext = this;
                wristAxisModel = memberToAdd;
            }

            if (memberToAdd.Id == "A4Parallel")
            {
                memberToAdd.ValidationContext = this;
                afourParallel = memberToAdd;
            }

            if (memberToAdd.Id == "DH5")
            {
                memberToAdd.ValidationContext = this;
                dH5 = memberToAdd;
            }
        }

        public void Remove(IValidationContextMember memberToRemove)
        {
            if (memberToRemove == null)
            {
                return;
            }

            // Matched by reference; the member's cached error and its ValidationContext are left
            // as they are.
            if (memberToRemove == mainAxisModel)
            {
                mainAxisModel = null;
            }

            if (memberToRemove == wristAxisModel)
            {
                wristAxisModel = null;
            }

            if (memberToRemove == afourParallel)
            {
                afourParallel = null;
            }

            if (memberToRemove == dH5)
            {
                dH5 = null;
            }
        }

        public string GetError(IValidationContextMember propertyViewModel)
        {
            // Members without a cached entry, for example before any validation ran, get null.
            if (errorCache.ContainsKey(propertyViewModel))
            {
                return errorCache[propertyViewModel];
            }

            return null;
        }

        public T GetValue<T>(IValidationContextMember member)
        {
            // A direct cast, so a member whose value has another type throws InvalidCastException.
            return (T)member.GetValue();
        }

        public bool GetContextValid()
        {
            return contextIsValid;
        }

        public void Validate(IValidationContextMember propertyViewModel)
        { 
            // Whichever registered member triggers it, all four errors are recomputed first, and
            // only then are the others asked to validate with false, so they see the new cache;
            // the wrist member is optional. A sender in no slot does nothing.
            if (ReferenceEquals(propertyViewModel, mainAxisModel))
            {
                ValidateInternal();
                wristAxisModel?.Validate(false);
                afourParallel.Validate(false);
                dH5.Validate(false);
                return;
            }

            if (ReferenceEquals(propertyViewModel, wristAxisModel))
            {
                ValidateInternal();
                mainAxisModel.Validate(false);
                afourParallel.Validate(false);
                dH5.Validate(false);
                return;
            }
            
            if (ReferenceEquals(propertyViewModel, afourParallel))
            {
                ValidateInternal();
                wristAxisModel?.Validate(false);
                mainAxisModel.Validate(false);
                dH5.Validate(false);
                return;
            }

            if (ReferenceEquals(propertyViewModel, dH5))
            {
                ValidateInternal();
                wristAxisModel?.Validate(false);
                mainAxisModel.Validate(false);
                afourParallel.Validate(false);
            }            
        }

        private bool IsContextValid()
        {
            // Null values leave the combination unchecked. Main models other than the listed ones
            // (e.g. "RN", "NN") are invalid unless the wrist model is in the free list. Examples:
            // CC with WIH and "Parallel" is valid; NR with WSH also needs DH5.A at zero.
            if (MainAxisModel == null || WristAxisModel == null)
            {
                return true;
            }

            if (WristAxisModel == "ZEH" || WristAxisModel == "SRH" || WristAxisModel == "DSH" ||
                 WristAxisModel == "NOH" || MainAxisModel == "SS")
            {
                // The parallelity setting and the Dh5 variable can take any value
                return true;
            }

            if (MainAxisModel == "CC" || MainAxisModel == "SC" || MainAxisModel == "CS")
            {
                if (WristAxisModel == "WIH" || WristAxisModel == "WSH")
                {
                    // The parallelity setting  muste be Parallel
                    if (A4Parallel == "Parallel")
                    {
                        return true;
                    }
                }

                return false;
            }

            if (MainAxisModel == "NR" || MainAxisModel == "RR" || MainAxisModel == "NS")
            {
                if (WristAxisModel == "WIH" || WristAxisModel == "WSH")
                {
                    if (A4Parallel == "Parallel" && Dh5AIsZero)
                    {
                        return true;
                    }
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Validate logic concerning the parallel.
        /// </summary>
        private string ValidateA4Parallel()
        {
            // Example: NR, WIH, not parallel and DH5.A 0 gives "A4MustBeParallel2"; with DH5.A 0.5
            // no branch applies, and only the axis models get messages.
            contextIsValid = IsContextValid();
            if (contextIsValid)
            {
                return null;
            }

            if (MainAxisModel == "NR" || MainAxisModel == "RR" || MainAxisModel == "NS")
            {
                if (WristAxisModel == "WIH" || WristAxisModel == "WSH")
                {
                    // Dh5 need to be zero
                    if (Dh5AIsZero)
                    {
                        return string.Format(ResolveResource("A4MustBeParallel2"), 
                                                MainAxisModel, WristAxisModel);
                    }
                }
            }

            if (MainAxisModel == "CC" || MainAxisModel == "SC" || MainAxisModel == "CS")
            {
                if (WristAxisModel == "WIH" || WristAxisModel == "WSH")
                {
                    return string.Format(ResolveResource("A4MustBeParallel"),
                                         MainAxisModel, WristAxisModel);

                }
            }

            return null;
        }

        private string ValidateDH5()
        {
            // DH5 gets a message only for NR, RR or NS with WIH or WSH when A4Parallel already is
            // "Parallel", that is when a non-zero A is the remaining cause.
            contextIsValid = IsContextValid();
            if (contextIsValid)
            {
                return null;
            }

            if (MainAxisModel == "NR" || MainAxisModel == "RR" || MainAxisModel == "NS")
            {
                if (WristAxisModel == "WIH" || WristAxisModel == "WSH")
                {
                    // Parallel must be set
                    if (A4Parallel == "Parallel")
                    {
                        return string.Format(ResolveResource("Dh5MustBeZero"),
                                             MainAxisModel, WristAxisModel);
                    }
                }
            }

            return null;
        }

        private void ValidateInternal()
        {
            // Every Validate helper writes contextIsValid with the same result, so their order
            // does not change it; the members are the cache keys, and a missing wrist member gets
            // no entry.
            string vmm = ValidateMainAxisModel();
            errorCache[mainAxisModel] = vmm;

            string vwam = ValidateWristAxisModel();
            if (wristAxisModel != null)
            {
                errorCache[wristAxisModel] = vwam;
            }

            string vap = ValidateA4Parallel();
            errorCache[afourParallel] = vap;

            string vdh = ValidateDH5();
            errorCache[dH5] = vdh;
        }

        private string ValidateWristAxisModel()
        {
            contextIsValid = IsContextValid();
            if (contextIsValid)
            {
                return null;
            }

            // Any invalid combination gives the wrist member this one message, formatted with main
            // model, parallel setting and DH5.A.
            return string.Format(ResolveResource("OnlyZEH_SRH_DSH_or_NOH_ArePossible"),
                                 MainAxisModel, A4Parallel, DH5.A);
        }

        private string ValidateMainAxisModel()
        {
            contextIsValid = IsContextValid();
            if (contextIsValid)
            {
                return null;
            }

            // For WIH or WSH: CC, SC, CS, RN and NN get "OnlySSIsPossible"; NR, RR and NS get
            // "OnlySS_CC_SC_or_CS_ArePossible" when parallel and "OnlySSIsPossible" otherwise.
            // Other wrist models leave the main model without a message.
            if (WristAxisModel == "WIH" || WristAxisModel == "WSH")
            {
                if ( MainAxisModel == "CC" || MainAxisModel =="SC" || MainAxisModel == "CS")
                {
                    return string.Format(ResolveResource("OnlySSIsPossible"),
                                         WristAxisModel, A4Parallel);
                }

                if (MainAxisModel == "NR" || MainAxisModel == "RR" || MainAxisModel == "NS")
                {
                    if (A4Parallel == "Parallel")
                    {
                        return string.Format(ResolveResource("OnlySS_CC_SC_or_CS_ArePossible"),
                                             WristAxisModel, A4Parallel);
                    }
                    return string.Format(ResolveResource("OnlySSIsPossible"),
                                         WristAxisModel, A4Parallel);
                }

                if (MainAxisModel == "RN" || MainAxisModel == "NN")
                {
                    return string.Format(ResolveResource("OnlySSIsPossible"),
                                         WristAxisModel, A4Parallel);
                }

                return null;
            }

            return null;
        }
    }
}
