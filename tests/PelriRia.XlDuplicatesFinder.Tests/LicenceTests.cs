/*
 * Checks the trial and registration flow in AddinManager.GetLicense and Register by answering its
 * wizards through Dialogs.Run, then reading the stored state back with
 * MlLicenseManager.LoadLicense. Each test starts with the product's registry key deleted and the
 * licence manager set up again. Press builds an answer that acts only on a given wizard type and
 * clicks one of its buttons by field name.
 */
namespace PelriRia.XlDuplicatesFinder.Tests
{
    using System;
    using System.Globalization;
    using System.Windows.Forms;
    using Microsoft.Win32;
    using PelriRia.Licensing;
    using Xunit;
    using Strings = PelriRia.XlDuplicatesFinder.Resources.DuplicatesFinder;

    /// <summary>The trial and the registration, kept in the user's registry.</summary>
    [Collection("add-in")]
    public class LicenceTests
    {
        public LicenceTests()
        {
            Addin.Reset();
            Addin.InitLicence();
        }

        /// <summary>
        /// Returns false for forms of any other type, so Dialogs.Run waits until the wizard itself
        /// opens.
        /// </summary>
        private static Func<Form, bool> Press(Type wizard, string button)
        {
            return form =>
            {
                if (form.GetType() != wizard)
                    return false;
                Dialogs.Field<Button>(form, button).PerformClick();
                return true;
            };
        }

        [Fact]
        public void WithoutATrialClosingTheFirstRunWizardLeavesNoLicence()
        {
            // Closing without a trial leaves GetLicense returning null, and nothing is stored to
            // load later.
            MlLicense license = null;
            Dialogs.Run(() => license = AddinManager.GetLicense(), Press(typeof(Forms.FirstRunWizard), "buttonClose"));
            Assert.Null(license);
            Assert.Null(MlLicenseManager.LoadLicense());
        }

        [Fact]
        public void ATrialStartedInTheFirstRunWizardIsATryOfZeroDaysAndAsksNothingMore()
        {
            MlLicense license = null;
            // A new trial is a Try licence at 0 days. The next GetLicense returns it again without
            // showing any form.
            Dialogs.Run(() => license = AddinManager.GetLicense(), Press(typeof(Forms.FirstRunWizard), "buttonTrial"));
            Assert.Equal(LicenseType.Try, license.LicenseType);
            Assert.Equal(0, license.ActivityDays);
            Assert.Empty(Dialogs.Shown(() => license = AddinManager.GetLicense()));
            Assert.Equal(LicenseType.Try, license.LicenseType);
        }

        [Fact]
        public void ATrialPastItsPeriodShowsTheEndWizardAndLeavesNoLicence()
        {
            // The start date is written in invariant yyyy-MM-dd form 25 days back, which puts the
            // trial past its period.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Addin.ProductKey))
                key.SetValue("TrialStart", DateTime.Today.AddDays(-25).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            // Starts non-null, so the null check below proves GetLicense itself returned null.
            MlLicense license = new MlLicense(LicenseType.Try, 0);
            Dialogs.Run(() => license = AddinManager.GetLicense(), Press(typeof(TrialWizards.EndWizard), "buttonClose"));
            Assert.Null(license);
            Assert.Equal(25, MlLicenseManager.LoadLicense().ActivityDays);
        }

        [Fact]
        public void RegistrationTellsAnEmptyNameAndRefusesEveryCode()
        {
            // A trial is started first, so the test can check that a refused code leaves the Try
            // licence in place.
            MlLicenseManager.StartTrial();
            string[] steps = new string[1];
            // Later runs the steps after the tick, so the two message boxes they open are closed
            // by the Ok answers. shown[0] is the registration form, and shown[1] and shown[2] are
            // those boxes.
            var shown = Dialogs.Run(AddinManager.Register,
                Dialogs.Later(form =>
                {
                    form.AcceptButton.PerformClick();
                    Dialogs.Field<TextBox>(form, "textName").Text = "A User";
                    Dialogs.Field<TextBox>(form, "textCode").Text = "ABCD-1234-EFGH-5678";
                    form.AcceptButton.PerformClick();
                    // Records "True None": after a refused code the form is still open with no
                    // result, and Cancel then closes it.
                    steps[0] = form.Visible + " " + form.DialogResult;
                    form.CancelButton.PerformClick();
                }),
                Dialogs.Ok,
                Dialogs.Ok);
            Assert.Equal("True None", steps[0]);
            Assert.Contains(Strings.RegistrationNameMissing, shown[1]);
            Assert.Contains(Strings.RegistrationInvalid, shown[2]);
            Assert.False(AddinManager.IsRegistred);
            Assert.Equal(LicenseType.Try, MlLicenseManager.LoadLicense().LicenseType);
        }
    }
}
