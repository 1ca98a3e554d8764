namespace PelriRia.XlDuplicatesFinder
{
    /// <summary>
    /// Represents the Excel notation types
    /// </summary>
    public enum Notation
    {
        /// <summary>
        /// A1
        /// </summary>
        A1,

        /// <summary>
        /// R1C1
        /// </summary>
        R1C1
    }
}
