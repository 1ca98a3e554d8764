namespace PelriRia.Licensing
{
    using System;

    /// <summary>
    /// The product's licence data. ProductKey names the registry key of the licence store; Keys
    /// holds the valid registration codes, separated by commas, semicolons or white space.
    /// </summary>
    public class DefaultLicenseProvider
    {
        public DefaultLicenseProvider(string productName, string productKey, Guid appMenu, Guid usageLog, string version, int trialPeriod, string keys, DateTime releaseDate, string productUrl, string purchaseUrl)
        {
            ProductName = productName;
            ProductKey = productKey;
            AppMenu = appMenu;
            UsageLog = usageLog;
            Version = version;
            TrialPeriod = trialPeriod;
            Keys = keys;
            ReleaseDate = releaseDate;
            ProductUrl = productUrl;
            PurchaseUrl = purchaseUrl;
        }

        public string ProductName { get; private set; }
        public string ProductKey { get; private set; }
        public Guid AppMenu { get; private set; }
        public Guid UsageLog { get; private set; }
        public string Version { get; private set; }
        public int TrialPeriod { get; private set; }
        public string Keys { get; private set; }
        public DateTime ReleaseDate { get; private set; }
        public string ProductUrl { get; private set; }
        public string PurchaseUrl { get; private set; }
    }
}
