namespace PelriRia.Licensing
{
    using System;

    /// <summary>
    /// The product's licence data. ProductKey names the registry key of the licence store; Keys
    /// holds the valid registration codes, separated by commas, semicolons or white space. The
    /// other arguments are taken as Connect passes them; nothing reads them.
    /// </summary>
    public class DefaultLicenseProvider
    {
        public DefaultLicenseProvider(string productName, string productKey, Guid appMenu, Guid usageLog, string version, int trialPeriod, string keys, DateTime releaseDate, string productUrl, string purchaseUrl)
        {
            ProductName = productName;
            ProductKey = productKey;
            TrialPeriod = trialPeriod;
            Keys = keys;
        }

        public string ProductName { get; private set; }
        public string ProductKey { get; private set; }
        public int TrialPeriod { get; private set; }
        public string Keys { get; private set; }
    }
}
