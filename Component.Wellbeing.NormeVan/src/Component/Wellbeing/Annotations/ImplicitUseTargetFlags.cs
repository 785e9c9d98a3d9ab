using System;

namespace Component.Wellbeing.Annotations
{
#pragma warning disable

    /// <summary>
    /// Specifies what is considered to be used implicitly when marked with ImplicitUseKindFlags.
    /// </summary>
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        /// <summary>
        /// The default.
        /// </summary>
        Default = Itself,

        /// <summary>
        /// Itself.
        /// </summary>
        Itself = 1,

        /// <summary>
        /// Members.
        /// </summary>
        Members = 2,

        /// <summary>
        /// With members.
        /// </summary>
        WithMembers = Itself | Members,
    }
#pragma warning restore
}
