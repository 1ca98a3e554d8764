namespace PelriRia.XlDuplicatesFinder
{
    /// <summary>
    /// List of pre processing options
    /// </summary>
    public enum PreProcessing
    {
        /// <summary>
        /// Expand
        /// </summary>
        Expand,

        /// <summary>
        /// Continue
        /// </summary>
        Continue
    }
}
