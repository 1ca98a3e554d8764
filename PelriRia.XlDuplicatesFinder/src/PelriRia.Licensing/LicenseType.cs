namespace PelriRia.Licensing
{
    public enum LicenseType
    {
        Try,
        Registred,
        /// <summary>
        /// Another name for Registred.
        /// </summary>
        Full = Registred
    }
}
