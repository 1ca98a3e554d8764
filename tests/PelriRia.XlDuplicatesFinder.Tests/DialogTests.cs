/*
 * Shows the settings dialog modally through Dialogs.Run and drives it from callbacks. The tests
 * check that OK is refused with a message while the choices are incomplete, and that the More
 * button resizes the form. Before each test the constructor resets the add-in and sets up its
 * licence. The shared add-in collection keeps these tests from running in parallel with other
 * tests of that collection.
 */
namespace PelriRia.XlDuplicatesFinder.Tests
{
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Xunit;
    using Strings = PelriRia.XlDuplicatesFinder.Resources.DuplicatesFinder;

    /// <summary>The settings dialog's own rules, each shown as the add-in shows it and closed from a timer.</summary>
    [Collection("add-in")]
    public class DialogTests
    {
        public DialogTests()
        {
            Addin.Reset();
            Addin.InitLicence();
        }

        /// <summary>
        /// Searches child controls at every depth and takes the first match. A name that isn't
        /// found throws.
        /// </summary>
        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        [Fact]
        public void OkIsRefusedWhileNoColumnIsChosenAndTheListsMoveColumnsBothWays()
        {
            var mainForm = new MainForm { Target = new List<int> { 1, 2 } };
            string state = null;
            DialogResult result = DialogResult.None;
            List<string> shown = Dialogs.Run(() => result = mainForm.ShowDialog(),
                Dialogs.Later(form =>
                {
                    Dialogs.Click("buttonMore")(form);
                    Dialogs.Click("buttonAllToSource")(form);
                    Dialogs.Click("buttonOK")(form);
                    // OK was refused, so no settings file was written. Both columns sit in the
                    // source list, and with the target list empty the one-to-source button is
                    // disabled.
                    state = System.IO.File.Exists(UserSettings.SettingsFile) + " " + string.Join(",", mainForm.Source) + " " + Find<Button>(form, "buttonOneToSource").Enabled;
                    Dialogs.Click("buttonAllToTarget")(form);
                    state += " " + string.Join(",", mainForm.Target) + " " + mainForm.Source.Count;
                    Dialogs.Click("buttonAllToSource")(form);
                    // Selects column 2 in the source list, so moving one leaves Source [1] and
                    // Target [2], and the second OK is accepted.
                    Find<ListView>(form, "listSource").SelectedIndices.Add(1);
                    Dialogs.Click("buttonOneToTarget")(form);
                    Dialogs.Click("buttonOK")(form);
                }),
                Dialogs.Ok);
            Assert.Contains(Strings.ZeroSelectionError, shown[1]);
            Assert.Equal("False 1,2 False 1,2 0", state);
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(new[] { 1 }, mainForm.Source);
            Assert.Equal(new[] { 2 }, mainForm.Target);
        }

        [Fact]
        public void ChangeStyleIsRefusedUntilSomethingToChangeIsChosen()
        {
            var mainForm = new MainForm { Target = new List<int> { 1 } };
            string state = null;
            DialogResult result = DialogResult.None;
            List<string> shown = Dialogs.Run(() => result = mainForm.ShowDialog(),
                Dialogs.Later(form =>
                {
                    Find<RadioButton>(form, "rbStyle").PerformClick();
                    Dialogs.Click("buttonOK")(form);
                    // The chosen action is already ChangeStyle. With no font, font colour or fill
                    // ticked, OK is refused before anything is saved.
                    state = System.IO.File.Exists(UserSettings.SettingsFile) + " " + UserSettings.Current.Action;
                    Find<CheckBox>(form, "checkBoxFillColor").Checked = true;
                    Dialogs.Click("buttonOK")(form);
                }),
                Dialogs.Ok);
            Assert.Contains(Strings.StyleError, shown[1]);
            Assert.Equal("False ChangeStyle", state);
            Assert.Equal(DialogResult.OK, result);
            Assert.True(UserSettings.Current.UseColor);
        }

        [Fact]
        public void MoreOpensTheAdvancedPartBelowAndClosesItAgain()
        {
            var heights = new List<int>();
            Dialogs.Run(() => new MainForm { Target = new List<int> { 1 } }.ShowDialog(), form =>
            {
                Panel panel = Find<Panel>(form, "panelOnDemand");
                for (int i = 0; i < 3; i++)
                {
                    if (i > 0)
                        Dialogs.Click("buttonMore")(form);
                    heights.Add(panel.Height);
                    // Room left under the panel, in client pixels.
                    heights.Add(form.ClientSize.Height - panel.Bottom);
                }
                return Dialogs.Click("buttonCancel")(form);
            });
            // Closed, the panel is 0 high. After one More it is 200 high and the room under it
            // grows by 100. A second More returns both to their first values.
            Assert.Equal(new[] { 0, heights[1], 200, heights[1] + 100, 0, heights[1] }, heights);
        }
    }
}
