using System;

namespace Component.Wellbeing.Annotations
{
#pragma warning disable

    /// <summary>
    /// Specifies how a method accesses a collection.
    /// </summary>
    [Flags]
    public enum CollectionAccessType
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0x0,

        /// <summary>
        /// Indicates that the method only reads the collection contents.
        /// </summary>
        Read = 0x1,

        /// <summary>
        /// Indicates that the method can change the existing collection contents.
        /// </summary>
        ModifyExistingContent = 0x2,

        /// <summary>
        /// The updated content.
        /// </summary>
        UpdatedContent = 0x6,
    }
#pragma warning restore
}
