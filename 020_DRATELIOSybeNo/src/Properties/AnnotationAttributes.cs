/*
 * Flag and condition enums for annotations; composite flag members are bitwise ORs of other
 * members.
 */
using System;

namespace DRATELIO.SybeNo.Properties
{
    [Flags]
    public enum CollectionAccessType
    {
        None = 0,
        Read = 1,
        ModifyExistingContent = 2,
        /// <summary>
        /// Equals 2 | 4 = 6, so it also contains the ModifyExistingContent bit.
        /// </summary>
        UpdatedContent = ModifyExistingContent | 4,
    }

    public enum AssertionConditionType
    {
        IS_TRUE = 0,
        IS_FALSE,
        IS_NULL,
        IS_NOT_NULL,
    }

    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Evaluates to 1 | 2 | 4 = 7; enum members may refer to members declared later.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
        Access = 1,
        Assign = 2,
        InstantiatedWithFixedConstructorSignature = 4,
        InstantiatedNoFixedConstructorSignature = 8,
    }

    [Flags]
    public enum ImplicitUseTargetFlags
    {
        Default = 1 << 0,
        Itself = Default,
        Members = 1 << 1,
        /// <summary>
        /// Equals 1 | 2 = 3.
        /// </summary>
        WithMembers = Itself | Members,
    }
}
