namespace Component.Wellbeing.Annotations
{
#pragma warning disable

    /// <summary>
    /// Specifies the condition type for an assertion.
    /// </summary>
    public enum AssertionConditionType
    {
        /// <summary>
        /// Specifies that the method is assumed to be true if the CLR boolean value denoted by the target expression evaluates to true.
        /// </summary>
        IS_TRUE = 0,

        /// <summary>
        /// Specifies that the method is assumed to be true if the CLR boolean value denoted by the target expression evaluates to false.
        /// </summary>
        IS_FALSE = 1,

        /// <summary>
        /// Specifies that the method is assumed to be true if the tracked expression is null.
        /// </summary>
        IS_NULL = 2,

        /// <summary>
        /// Specifies that the method is assumed to be true if the tracked expression is not null.
        /// </summary>
        IS_NOT_NULL = 3,
    }
#pragma warning restore
}
