namespace PelriRia.Licensing
{
    using System;
    using System.Globalization;
    using Microsoft.Win32;

    /// <summary>
    /// Keeps the trial start and the registration in the current user's registry, under
    /// Software\ and the provider's product key.
    /// </summary>
    public static class MlLicenseManager
    {
        private static DefaultLicenseProvider _provider;

        public static void Init(DefaultLicenseProvider provider)
        {
            _provider = provider;
        }

        public static int TrialPeriod
        {
            get { return _provider.TrialPeriod; }
        }

        public static string ProductName
        {
            get { return _provider.ProductName; }
        }

        private static string StorePath
        {
            get { return @"Software\" + _provider.ProductKey; }
        }

        /// <summary>
        /// Null when neither a trial was started nor a valid registration is stored.
        /// </summary>
        public static MlLicense LoadLicense()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(StorePath))
            {
                if (key == null)
                    return null;
                if (IsValidCode((string)key.GetValue("Name"), (string)key.GetValue("Code")))
                    return new MlLicense(LicenseType.Registred, 0);
                string start = (string)key.GetValue("TrialStart");
                if (start == null)
                    return null;
                DateTime startDate = DateTime.ParseExact(start, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                return new MlLicense(LicenseType.Try, (DateTime.Today - startDate).Days);
            }
        }

        /// <summary>
        /// Writes today as the trial start, unless a trial was started before.
        /// </summary>
        public static void StartTrial()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(StorePath))
            {
                if (key.GetValue("TrialStart") == null)
                    key.SetValue("TrialStart", DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Stores the name and code only when the code is valid.
        /// </summary>
        public static bool Register(string name, string code)
        {
            if (!IsValidCode(name, code))
                return false;
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(StorePath))
            {
                key.SetValue("Name", name);
                key.SetValue("Code", code);
            }
            return true;
        }

        /// <summary>
        /// A code is valid only when it is one of the provider's keys and a name is given.
        /// </summary>
        public static bool IsValidCode(string name, string code)
        {
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(code))
                return false;
            string[] keys = _provider.Keys.Split(new char[] { ',', ';', ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            return Array.IndexOf(keys, code) >= 0;
        }
    }
}
