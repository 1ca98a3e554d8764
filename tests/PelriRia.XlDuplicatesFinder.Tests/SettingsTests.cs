/*
 * Checks that UserSettings written by one start are read back by the next. Save writes the
 * settings file, and Addin.NextStart clears the cached instance so that UserSettings.Current reads
 * the file again. Only Reset runs before each test; the licence manager is not set up.
 */
namespace PelriRia.XlDuplicatesFinder.Tests
{
    using System.Drawing;
    using System.Globalization;
    using Xunit;
    using Office = Microsoft.Office.Core;

    /// <summary>Settings.xml: what one start saves, the next reads.</summary>
    [Collection("add-in")]
    public class SettingsTests
    {
        public SettingsTests()
        {
            Addin.Reset();
        }

        /// <summary>
        /// The Use flags follow the header value, so the row and column sets differ in every field:
        /// with a header, UseColor and UseFontColor are true and UseFont is false.
        /// </summary>
        private static void Set(Processing type, bool header, Action action, Color fill, Font font, Color fontColor)
        {
            UserSettings settings = UserSettings.Current;
            settings.ProcessingType = type;
            settings.HasHeader = header;
            settings.Action = action;
            settings.CellBackColor = fill;
            settings.Font = font;
            settings.FontColor = fontColor;
            settings.UseColor = header;
            settings.UseFont = !header;
            settings.UseFontColor = header;
        }

        /// <summary>
        /// ProcessingType is set first, which selects the row or column set that the other
        /// properties read. Colours are compared as ARGB integers.
        /// </summary>
        private static object[] Get(Processing type)
        {
            UserSettings settings = UserSettings.Current;
            settings.ProcessingType = type;
            return new object[] { settings.HasHeader, settings.Action, settings.CellBackColor.ToArgb(), settings.Font.Name, settings.Font.Size, settings.Font.Style,
                settings.FontColor.ToArgb(), settings.UseColor, settings.UseFont, settings.UseFontColor };
        }

        [Fact]
        public void RowAndColumnSettingsAreKeptApartAndReadBackAtTheNextStart()
        {
            Set(Processing.Row, true, Action.Hide, Color.FromArgb(1, 2, 3), new Font(FontFamily.GenericSerif, 12, FontStyle.Bold), Color.Blue);
            Set(Processing.Column, false, Action.ChangeStyle, Color.Yellow, new Font(FontFamily.GenericMonospace, 9, FontStyle.Italic | FontStyle.Underline), Color.FromArgb(200, 100, 50));
            object[] rows = Get(Processing.Row), columns = Get(Processing.Column);
            // Proves the two sets were held apart before saving, so equal values after the reload
            // cannot come from one shared set.
            Assert.NotEqual(rows, columns);
            UserSettings.Current.Save();
            Addin.NextStart();
            Assert.Equal(rows, Get(Processing.Row));
            Assert.Equal(columns, Get(Processing.Column));
        }

        [Fact]
        public void TheCultureAndTheCommandBarPlaceAreReadBackAtTheNextStart()
        {
            UserSettings settings = UserSettings.Current;
            // ru-RU is checked through its two-letter name "ru", both on Culture and on
            // ThreadCulture after the reload.
            settings.Culture = new CultureInfo("ru-RU");
            settings.CommandBarPosition = Office.MsoBarPosition.msoBarLeft;
            settings.CommandBarLeft = 7;
            settings.CommandBarTop = 40;
            settings.CommandBarRowIndex = 3;
            settings.CommandBarVisible = false;
            settings.Save();
            Addin.NextStart();
            settings = UserSettings.Current;
            Assert.Equal(new object[] { "ru", "ru", Office.MsoBarPosition.msoBarLeft, 7, 40, 3, false },
                new object[] { settings.Culture.TwoLetterISOLanguageName, settings.ThreadCulture.TwoLetterISOLanguageName, settings.CommandBarPosition,
                    settings.CommandBarLeft, settings.CommandBarTop, settings.CommandBarRowIndex, settings.CommandBarVisible });
        }
    }
}
