namespace PelriRia.XlDuplicatesFinder
{
    /// <summary>
    /// Represents the types of comparision
    /// </summary>
    public enum Compare
    {
        /// <summary>
        /// Text
        /// </summary>
        Text,

        /// <summary>
        /// Formula
        /// </summary>
        Formula
    }
}
