using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PelriRia.XlDuplicatesFinder.Controls;
using PelriRia.XlDuplicatesFinder.Resources;

namespace PelriRia.XlDuplicatesFinder
{
    /// <summary>
    /// Represents a bridge for a WinForms controls
    /// </summary>
    [ProvideProperty("HelpImage", typeof(Control))]
    [ProvideProperty("HelpTitle", typeof(Control))]
    [ProvideProperty("HelpText", typeof(Control))]
    public class MlHelpProvider : HelpProvider
    {
        #region Private members

        /// <summary>
        /// Associated controks along with images
        /// </summary>
        private Hashtable Images = new Hashtable();

        /// <summary>
        /// Associated controks along with titles
        /// </summary>
        private Hashtable Titles = new Hashtable();

        /// <summary>
        /// Associated controks along with texts
        /// </summary>
        private Hashtable Texts = new Hashtable();

        /// <summary>
        /// Prevents showing at autoloading at startup and empty tooltips
        /// </summary>
        private bool _isActive = false;

        /// <summary>
        /// Current simple tooltip
        /// </summary>
        private ToolTip _toolTip;

        /// <summary>
        /// Current super tooltip
        /// </summary>
        private SuperToolTip _superToolTip;

        /// <summary>
        /// Delcares super mode state
        /// </summary>
        private static bool _superModeEnabled;

        #endregion

        #region Public properties

        /// <summary>
        /// Returns true when super tooltip is active
        /// </summary>
        [Browsable(false)]
        public bool IsActive
        {
            get
            {
                return this._isActive;
            }

            set
            {
                this._isActive = value;
            }
        }

        /// <summary>
        /// Simple tooltip
        /// </summary>
        [Browsable(false)]
        public ToolTip SimpleToolTip
        {
            get
            {
                if (this._toolTip == null)
                {
                    this._toolTip = new ToolTip();
                    // OwnerDraw is set so that the Draw handler runs for this tooltip.
                    this._toolTip.OwnerDraw = true;
                    this._toolTip.Draw += new DrawToolTipEventHandler(this._toolTip_Draw);
                    this._toolTip.Popup += new PopupEventHandler(this._toolTip_Popup);
                }

                return this._toolTip;
            }
        }

        /// <summary>
        /// Stops popuping when caption is empty and/or helper is not active
        /// Raises on every descendant tooltip
        /// </summary>
        /// <param name="sender">_toolTip</param>
        /// <param name="e">PopupEventArgs</param>
        private void _toolTip_Popup(object sender, PopupEventArgs e)
        {
            if (this.IsActive == false)
            {
                ToolTip tip = (ToolTip)sender;
                // A cancelled popup also drops every control association of that tooltip, so
                // nothing stale is shown on the next hover.
                tip.RemoveAll();
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Draws standard text for a simple tooltip
        /// Raises on every descendant tooltip
        /// </summary>
        /// <param name="sender">_toolTip</param>
        /// <param name="e">DrawToolTipEventArgs</param>
        private void _toolTip_Draw(object sender, DrawToolTipEventArgs e)
        {
            // Only a plain tooltip gets the standard background, border and text here. A
            // SuperToolTip gets nothing drawn by this handler.
            if (this.IsActive == true && !(sender is SuperToolTip))
            {
                e.DrawBackground();
                e.DrawBorder();
                e.DrawText();
            }

            // Every draw clears the flag, so each GetHelpString call allows one display. A later
            // popup without a new call is cancelled in _toolTip_Popup.
            this.IsActive = false;
        }

        /// <summary>
        /// super tooltip
        /// </summary>
        [Browsable(false)]
        public SuperToolTip SuperToolTip
        {
            get
            {
                if (this._superToolTip == null)
                {
                    this._superToolTip = new SuperToolTip();
                    // Both tooltips share the same Draw and Popup handlers, which branch on the
                    // sender's type.
                    this._superToolTip.OwnerDraw = true;
                    this._superToolTip.Draw += new DrawToolTipEventHandler(this._toolTip_Draw);
                    this._superToolTip.Popup += new PopupEventHandler(this._toolTip_Popup);
                }

                return this._superToolTip;
            }
        }
        
        #endregion

        #region Public methods

        /// <summary>
        /// Returns super tooltip
        /// or simple
        /// </summary>
        /// <param name="ctl">To control</param>
        /// <returns>Help text</returns>
        public override string GetHelpString(System.Windows.Forms.Control ctl)
        {
            // With no help string registered, neither tooltip is set up and IsActive is left as it
            // was.
            if (base.GetHelpString(ctl) == null)
            {
                return null;
            }

            // This flag is static, so one setting applies to every provider instance.
            if (SuperToolTipEnabled == true)
            {
                if (string.IsNullOrEmpty(this.GetHelpTitle(ctl)) == true)
                {
                    // An empty or missing title falls back to the resource title.
                    this.SuperToolTip.SetToolTipTitle(ctl, DuplicatesFinder.Help);
                }
                else
                {
                    this.SuperToolTip.SetToolTipTitle(ctl, this.GetHelpTitle(ctl));
                }

                if (this.GetHelpImage(ctl) != null)
                {
                    this.SuperToolTip.SetToolTipImage(ctl, this.GetHelpImage(ctl));
                }
                else
                {
                    // A missing or null image falls back to the resource icon, converted to a
                    // bitmap.
                    this.SuperToolTip.SetToolTipImage(ctl, DuplicatesFinder.help1.ToBitmap());
                }

                if (string.IsNullOrEmpty(this.GetHelpText(ctl)) == true)
                {
                    // When no rich text is set, the plain help string becomes the tooltip body.
                    this.SuperToolTip.SetToolTipText(ctl, base.GetHelpString(ctl));
                }
                else
                {
                    this.SuperToolTip.SetToolTipText(ctl, this.GetHelpText(ctl));
                }

                this.IsActive = true;
            }
            else
            {
                // The simple tooltip is cleared first so it holds text for the current control
                // only.
                this.SimpleToolTip.RemoveAll();
                this.SimpleToolTip.SetToolTip(ctl, base.GetHelpString(ctl));
                this.IsActive = true;
            }

            // At run time an empty string is returned once the tooltip holds the text; only in
            // design mode is the stored help string returned.
            return this.DesignMode == true ? base.GetHelpString(ctl) : string.Empty;
        }

        /// <summary>
        /// Gets associated image
        /// </summary>
        /// <param name="control">Blank</param>
        /// <returns>No image for empty controls</returns>
        [DefaultValue(typeof(object), "")]
        public Image GetHelpImage(Control control)
        {
            // Entries are keyed by control reference and are never removed from this table.
            if (this.Images.Contains(control) == true)
            {
                return (Image)this.Images[control];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Associates image with control
        /// </summary>
        /// <param name="control">Blank</param>
        /// <param name="image">Blank</param>
        public void SetHelpImage(Control control, Image image)
        {
            if (this.Images.Contains(control) == true)
            {
                this.Images[control] = image;
            }
            else
            {
                // A null image is stored as an entry but reads back as null, which selects the
                // default image.
                this.Images.Add(control, image);
            }
        }

        /// <summary>
        /// Gets super tooltip title text
        /// </summary>
        /// <param name="control">Blank</param>
        /// <returns>No title</returns>
        [DefaultValue("")]
        [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
        public string GetHelpTitle(Control control)
        {
            if (this.Titles.Contains(control) == true)
            {
                return this.Titles[control].ToString();
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Sets super tooltip title text
        /// </summary>
        /// <param name="control">Blank</param>
        /// <param name="text">Blank</param>
        public void SetHelpTitle(Control control, string text)
        {
            // A null title counts as empty, and an empty title removes the entry so the default
            // title is used.
            text = text == null ? string.Empty : text;
            if (string.IsNullOrEmpty(text) == true)
            {
                this.Titles.Remove(control);
            }
            else
            {
                if (Titles.Contains(control) == true)
                {
                    this.Titles[control] = text;
                }
                else
                {
                    this.Titles.Add(control, text);
                }
            }
        }

        /// <summary>
        /// Gets super tooltip text
        /// </summary>
        /// <param name="control">Blank</param>
        /// <returns>Blank</returns>
        [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue("")]
        public string GetHelpText(Control control)
        {
            if (this.Texts.Contains(control) == true)
            {
                return this.Texts[control].ToString();
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Sets super tooltip text
        /// </summary>
        /// <param name="control">Blank</param>
        /// <param name="text">Blank</param>
        public void SetHelpText(Control control, string text)
        {
            // Unlike titles, empty texts are stored as entries here; a null text counts as empty.
            text = text == null ? string.Empty : text;
            if (this.Texts.Contains(control) == true)
            {
                this.Texts[control] = text;
            }
            else
            {
                this.Texts.Add(control, text);
            }
        }

        /// <summary>
        /// Gets or sets the super mode
        /// </summary>
        [Category("PelriRia")]
        public static bool SuperToolTipEnabled
        {
            get
            {
                return _superModeEnabled;
            }

            set
            {
                // Changing this affects all instances immediately, including tooltips already set
                // up.
                _superModeEnabled = value;
            }
        }

        #endregion
    }
}
