/*
 * Creates the add-in's Excel command bar from the saved user settings and fills it with caption
 * buttons for duplicate rows and columns, a help popup and a language popup. Each control is made
 * through AddControl, which sets its caption and tag and casts it to the wanted control type. Each
 * is then kept in an AddinManager field with its Click handler attached.
 */
namespace PelriRia.XlDuplicatesFinder
{
    using System;
    using Office = Microsoft.Office.Core;

    public partial class AddinManager
    {
        /// <summary>
        /// Builds the Excel 2003 command bar where Disconnect last saved it. Every control is
        /// temporary and carries a tag by which the host can find it.
        /// </summary>
        private static void InitButtons()
        {
            UserSettings settings = UserSettings.Current;
            // The name and saved position go to CommandBars.Add, and the missing argument leaves
            // the bar an ordinary toolbar rather than a menu bar. Row index, left and top are set
            // right after, from the same settings.
            CmdBar = CurrentApplication.CommandBars.Add("Remove Duplicates", settings.CommandBarPosition, Type.Missing, true);
            CmdBar.RowIndex = settings.CommandBarRowIndex;
            CmdBar.Left = settings.CommandBarLeft;
            CmdBar.Top = settings.CommandBarTop;

            processRowBtn = AddControl<Office.CommandBarButton>(CmdBar.Controls, Office.MsoControlType.msoControlButton, Resources.DuplicatesFinder.DuplicateRows, "RDE_rows");
            // Caption-only style shows the resource text without an icon.
            processRowBtn.Style = Office.MsoButtonStyle.msoButtonCaption;
            processRowBtn.Click += DupRowsBtn_Click;
            processColumnBtn = AddControl<Office.CommandBarButton>(CmdBar.Controls, Office.MsoControlType.msoControlButton, Resources.DuplicatesFinder.DuplicateColumns, "RDE_columns");
            processColumnBtn.Style = Office.MsoButtonStyle.msoButtonCaption;
            processColumnBtn.Click += processColumnBtn_Click;

            helpMenu = AddControl<Office.CommandBarPopup>(CmdBar.Controls, Office.MsoControlType.msoControlPopup, Resources.DuplicatesFinder.Help, "RDE_helpmenu");
            // Help, licence, homepage, register and about are added to the popup's own Controls,
            // so they appear as its menu items in that order.
            helpBtn = AddControl<Office.CommandBarButton>(helpMenu.Controls, Office.MsoControlType.msoControlButton, Resources.DuplicatesFinder.Help, "RDE_help");
            helpBtn.Click += helpBtn_Click;
            licenseBtn = AddControl<Office.CommandBarButton>(helpMenu.Controls, Office.MsoControlType.msoControlButton, Resources.DuplicatesFinder.Lisence, "RDE_license");
            licenseBtn.Click += licenseBtn_Click;
            homepageBtn = AddControl<Office.CommandBarButton>(helpMenu.Controls, Office.MsoControlType.msoControlButton, Resources.DuplicatesFinder.Homepage, "RDE_homepage");
            homepageBtn.Click += homepageBtn_Click;
            registerBtn = AddControl<Office.CommandBarButton>(helpMenu.Controls, Office.MsoControlType.msoControlButton, Resources.DuplicatesFinder.Register, "RDE_register");
            // Register stays hidden once IsRegistred is true. This is read only when the bar is
            // built.
            registerBtn.Visible = !IsRegistred;
            registerBtn.Click += registerBtn_Click;
            aboutBtn = AddControl<Office.CommandBarButton>(helpMenu.Controls, Office.MsoControlType.msoControlButton, Resources.DuplicatesFinder.About, "RDE_about");
            aboutBtn.Click += aboutBtn_Click;

            // Both language buttons share one handler, which reads the language from the tag.
            languageBtn = AddControl<Office.CommandBarPopup>(CmdBar.Controls, Office.MsoControlType.msoControlPopup, Resources.DuplicatesFinder.Languages, "RDE_language");
            rusBtn = AddControl<Office.CommandBarButton>(languageBtn.Controls, Office.MsoControlType.msoControlButton, Resources.DuplicatesFinder.Russian, "RDE_ru");
            rusBtn.Click += languageButton_Click;
            engBtn = AddControl<Office.CommandBarButton>(languageBtn.Controls, Office.MsoControlType.msoControlButton, Resources.DuplicatesFinder.English, "RDE_en");
            engBtn.Click += languageButton_Click;

            // Visibility comes from the saved setting and is applied after all controls exist.
            CmdBar.Visible = settings.CommandBarVisible;
        }

        /// <summary>
        /// The fifth argument makes the control temporary. The cast to T fails if the created
        /// control does not support that interface, so callers pair msoControlPopup with
        /// CommandBarPopup and msoControlButton with CommandBarButton.
        /// </summary>
        private static T AddControl<T>(Office.CommandBarControls controls, Office.MsoControlType type, string caption, string tag) where T : Office.CommandBarControl
        {
            Office.CommandBarControl control = controls.Add(type, Type.Missing, Type.Missing, Type.Missing, true);
            control.Caption = caption;
            control.Tag = tag;
            return (T)control;
        }
    }
}
