using System;

namespace Component.Wellbeing.Annotations
{
#pragma warning disable

    /// <summary>
    /// Specifies the Declaration to be treated as used implicitly.
    /// </summary>
    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// The default.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

        /// <summary>
        /// Entity marked with this attribute was accessed explicitly.
        /// </summary>
        Access = 1,

        /// <summary>
        /// Indicates that the entity was assigned a value.
        /// </summary>
        Assign = 2,

        /// <summary>
        /// Entity has been instantiated using a constructor with a signature agreed by Resharper.
        /// </summary>
        InstantiatedWithFixedConstructorSignature = 4,

        /// <summary>
        /// Entity has been instantiated using a constructor without any agreement on signature.
        /// </summary>
        InstantiatedNoFixedConstructorSignature = 8,
    }
#pragma warning restore
}
