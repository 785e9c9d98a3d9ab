namespace RENBEVIA.Foundation
{
    public static class Global
    {
        /// <summary>
        /// Justification of a suppressed analyzer message that was reviewed.
        /// </summary>
        public const string Reviewed = "Reviewed.";
    }
}
