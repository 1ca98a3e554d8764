namespace PelriRia.Licensing
{
    public class MlLicense
    {
        public MlLicense(LicenseType licenseType, int activityDays)
        {
            LicenseType = licenseType;
            ActivityDays = activityDays;
        }

        public LicenseType LicenseType { get; private set; }

        /// <summary>
        /// Whole days since the trial started; negative when the clock went back.
        /// </summary>
        public int ActivityDays { get; private set; }
    }
}
