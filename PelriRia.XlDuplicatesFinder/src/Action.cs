namespace PelriRia.XlDuplicatesFinder
{
    /// <summary>
    /// List of post processing actions
    /// </summary>
    public enum Action
    {
        /// <summary>
        /// Delete
        /// </summary>
        Delete,

        /// <summary>
        /// Clear
        /// </summary>
        Clear,

        /// <summary>
        /// Hide
        /// </summary>
        Hide,

        /// <summary>
        /// Change style
        /// </summary>
        ChangeStyle
    }
}
