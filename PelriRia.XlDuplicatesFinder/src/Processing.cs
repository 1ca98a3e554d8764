namespace PelriRia.XlDuplicatesFinder
{
    /// <summary>
    /// Defines the comparision direction
    /// </summary>
    public enum Processing
    {
        /// <summary>
        /// Defines the comparision direction: Row
        /// </summary>
        Row,

        /// <summary>
        /// Defines the comparision direction: Column
        /// </summary>
        Column
    }
}
