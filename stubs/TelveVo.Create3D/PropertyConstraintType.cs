// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>How a property's values are constrained.</summary>
    public enum PropertyConstraintType
    {
        Default,
        NotConstrained,
        Unrestricted,
        None,
        List,
        AllowedValues,
        MinMax,
        Limits,
        Internal,
        WritableMemberOfContainer,
        Const,
        ReadOnly,
        PropertyIsNonTransient,
        AllowedValueList = AllowedValues,
        Choice = List,
        Selection = List,
        Option = List,
        Free = NotConstrained,
        NoConstraints = NotConstrained,
        // Name of the kLib modules (209).
        Unconstrained = NotConstrained,
        Normal = Default,
        Range = MinMax,
        Restricted = Limits,
        Boolean = 20,
        Connectable = 21,
        StepValues = 22,
        OneOfList = List,
        ValueIsFree = NotConstrained,
        // Names used by the ObjectStoreMagic code (105).
        Fixed = Const,
        Readwrite = Default,
        // Name used by the RoboTeam code (147).
        ReadWrite = Default,
        Modifiable = 30,
        NotNull = 31,
        Generic = 32,
        // Name used by 021: a property created at run time with free values.
        Dynamic = NotConstrained,
    }
}
