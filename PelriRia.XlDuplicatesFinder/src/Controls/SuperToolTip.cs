/*
 * Draws tooltips itself, with a bold title, a body text and an optional image for each control, on
 * a gradient background. Title, text and image are kept in three hashtables keyed by control, and
 * ProvideProperty exposes them to the designer as extender properties on every control. On Popup
 * the handler measures the title, text and image and stores the total in ToolTipSize. Draw reuses
 * that stored size for the background and borders, so it depends on Popup having run for the same
 * control just before. The gradient colour comes from the Windows theme read in the registry by
 * CurrentTheme.
 */
using System;
using System.Collections;
using System.Resources;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Microsoft.Win32;

namespace PelriRia.XlDuplicatesFinder.Controls
{
    [
    ProvideProperty("ToolTipText", typeof(System.Windows.Forms.Control)),
    ProvideProperty("ToolTipImage", typeof(System.Windows.Forms.Control)),
    ProvideProperty("ToolTipTitle", typeof(System.Windows.Forms.Control))
    ]	
    public partial class SuperToolTip : ToolTip
    {

        #region Data Members
        /// <summary>
        /// Size of the tooltip being shown, written by the Popup handler and read by the Draw
        /// handler.
        /// </summary>
        private Size ToolTipSize = new Size(0, 0);
        /// <summary>
        /// Each table maps a Control to its value; a control with no entry reads as empty text or a
        /// null image.
        /// </summary>
        private Hashtable Titles = new Hashtable();
        private Hashtable Texts = new Hashtable();
        private Hashtable Images = new Hashtable();
        #endregion

        public SuperToolTip() : base()
        {
            // OwnerDraw must be on, or the base ToolTip paints itself and the Draw event is not
            // raised.
            this.OwnerDraw = true;
            this.Draw += new DrawToolTipEventHandler(this.MAPIToolTip_Draw);
            this.Popup += new PopupEventHandler(this.MAPIToolTip_Popup);
        }


        #region Методы доступа
        [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor)), DefaultValue("")]
        public string GetToolTipTitle(Control control)
        {
            if (Titles.Contains(control))
            {
                return Titles[control].ToString();
            }
            else return "";


        }
        public void SetToolTipTitle(Control control, string text)
        {
            if (text == null) text = "";

            // A null or empty title removes the control's entry, so clearing a title leaves no
            // stored value.
            if (string.IsNullOrEmpty(text))
            {
                Titles.Remove(control);
                return;
            }

            if (Titles.Contains(control))
            {
                Titles[control] = text;
            }
            else
            {
                Titles.Add(control, text);
            }

            // The base ToolTip pops up only for controls with non-empty tooltip text, so the title
            // is registered as that text when none was set, letting the custom tooltip appear.
            if (string.IsNullOrEmpty(GetToolTip(control)))
            {
                SetToolTip(control, text);
            }

        }

        [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor)), DefaultValue("")]
        public string GetToolTipText(Control control)
        {
            if (Texts.Contains(control))
            {
                return Texts[control].ToString();
            }
            else return "";
        }
        /// <summary>
        /// Unlike the title setter, empty text is kept as an entry and no base tooltip text is
        /// registered, so text alone does not make a popup appear.
        /// </summary>
        public void SetToolTipText(Control control, string text)
        {
            if (text == null) text = "";

            if (Texts.Contains(control))
            {
                Texts[control] = text;
            }
            else
            {
                Texts.Add(control, text);
            }

        }

        [DefaultValue(typeof(object), "")]
        public Image GetToolTipImage(Control control)
        {
            if (Images.Contains(control))
            {
                return (Image)Images[control];

            }
            else return null;


        }
        /// <summary>
        /// A null image is stored as an entry; GetToolTipImage returns null for it, the same as for
        /// a control with no entry.
        /// </summary>
        public void SetToolTipImage(Control control, Image image)
        {
            if (Images.Contains(control))
            {
                Images[control] = image;
            }
            else
            {
                Images.Add(control, image);
            }


        }
        #endregion



        #region Обработка событий от объекта ToolTip
        /// <summary>
        /// The size is built from three blocks: the title on top, and the image beside the text
        /// below it, each with fixed padding.
        /// </summary>
        private void MAPIToolTip_Popup(object sender, PopupEventArgs e)
        {
            // Размер заголовка
            Font TitleFont = new Font(SystemFonts.DialogFont, FontStyle.Bold);
            Size TitleSize = TextRenderer.MeasureText(GetToolTipTitle(e.AssociatedControl), TitleFont);
            // Worked example: a title measured at 100x13 becomes 110x28 after padding.
            TitleSize.Width = TitleSize.Width + 10;
            TitleSize.Height = TitleSize.Height + 15;
            // Размер текста
            Size TextSize = new Size();
            // Размер изображения
            Size ImageSize = new Size();
            if (GetToolTipImage(e.AssociatedControl) != null)
            {
                // A 32x32 image takes up 52x42: 20 pixels of horizontal space and 10 of vertical
                // space are added.
                ImageSize.Width = GetToolTipImage(e.AssociatedControl).Width + 20;
                ImageSize.Height = GetToolTipImage(e.AssociatedControl).Height + 10;
            }
            Font TextFont = new Font(SystemFonts.DialogFont, FontStyle.Regular);
            Size TempTextSize = TextRenderer.MeasureText(GetToolTipText(e.AssociatedControl), TextFont);
            // Body text measured at 150x13 becomes 175x28.
            TempTextSize.Width = TempTextSize.Width + 25;
            TempTextSize.Height = TempTextSize.Height + 15;
            // Размер нижней панели на которой будут отображаться текст вместе с изображением
            TextSize.Width = TempTextSize.Width + ImageSize.Width;
            // In the example, the lower block is 175+52=227 wide and max(42,28)=42 high, so the
            // tooltip is max(110,227)=227 wide and 28+42=70 high.
            TextSize.Height = Math.Max(ImageSize.Height, TempTextSize.Height);
            // Рассчитываем необходимый размер всплывающей подсказки для размещения текста
            ToolTipSize.Height = TitleSize.Height + TextSize.Height;
            ToolTipSize.Width = Math.Max(TitleSize.Width, TextSize.Width);
            // The size is also kept in the field, because the Draw event uses it for the
            // background and borders.
            e.ToolTipSize = ToolTipSize;
            // Освобождаем занятые ресурсы
            TextFont.Dispose();
            TitleFont.Dispose();
        }



        private void MAPIToolTip_Draw(object sender, DrawToolTipEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // Цвет нижнего края градиентной заливки
            Color endColor = Color.FromArgb(255, 255, 255);
            // Цвет верхнего края градиентной заливки
            Color startColor = Color.FromArgb(200, 200, 200);
            // CurrentTheme returns one of the four cases below, so startColor is always replaced
            // by a colour tied to the theme.
            switch (CurrentTheme())
            {
                case SuperToolTip.Theme.WindowsClassic:
                    startColor = SystemColors.Info;
                    break;
                case SuperToolTip.Theme.XPBlue:
                    startColor = Color.FromArgb(121, 161, 220);
                    break;
                case SuperToolTip.Theme.XPGreen:
                    startColor = Color.FromArgb(164, 180, 120);
                    break;
                case SuperToolTip.Theme.XPSilver:
                    startColor = Color.FromArgb(164, 163, 190);
                    break;
            }
            Font TextFont = new Font(SystemFonts.DialogFont, FontStyle.Regular);
            Font TitleFont = new Font(SystemFonts.DialogFont, FontStyle.Bold);
            SolidBrush TextBrush = new SolidBrush(Color.FromArgb(76, 76, 76));
            // The first colour sits at the top point, so the fill runs from white at the top to
            // the theme colour at the bottom.
            LinearGradientBrush brs = new LinearGradientBrush(new Point(0, 0), new Point(0, ToolTipSize.Height), endColor, startColor);
            g.FillRectangle(brs, new Rectangle(0, 0, ToolTipSize.Width, ToolTipSize.Height));
            // The light edge goes on the left and top and the dark edge on the right and bottom;
            // the -1 keeps the lines on the last pixel inside the area.
            g.DrawLines(SystemPens.ControlLightLight, new Point[3] { new Point(0, ToolTipSize.Height - 1), new Point(0, 0), new Point(ToolTipSize.Width - 1, 0) });
            g.DrawLines(SystemPens.ControlDarkDark, new Point[3] { new Point(0, ToolTipSize.Height - 1), new Point(ToolTipSize.Width - 1, ToolTipSize.Height - 1), new Point(ToolTipSize.Width - 1, 0) });
            g.DrawString(GetToolTipTitle(e.AssociatedControl), TitleFont, TextBrush, new PointF(10, 10));
            // Размер заголовка
            Size TitleSize = TextRenderer.MeasureText(GetToolTipTitle(e.AssociatedControl), TitleFont);
            TitleSize.Width = TitleSize.Width + 10;
            TitleSize.Height = TitleSize.Height + 15;
            // Отступ пиктограммы
            Size TopLeft = new Size(20, 0);
            // Пиктограмма
            if (GetToolTipImage(e.AssociatedControl) != null)
            {
                TopLeft.Width = GetToolTipImage(e.AssociatedControl).Width + 20;
                TopLeft.Height = GetToolTipImage(e.AssociatedControl).Height + 10;
                g.DrawImage(GetToolTipImage(e.AssociatedControl), new Rectangle(15, TitleSize.Height, GetToolTipImage(e.AssociatedControl).Width, GetToolTipImage(e.AssociatedControl).Height));
            }
            // Надпись
            g.DrawString(GetToolTipText(e.AssociatedControl), TextFont, TextBrush, new PointF(TopLeft.Width, TitleSize.Height));
            TextFont.Dispose();
            TitleFont.Dispose();
            TextBrush.Dispose();
            brs.Dispose();

        }
        #endregion

        #region Проверка активной темы
        /// <summary>
        /// The theme is detected from the current user's ThemeManager key. Only when ThemeActive
        /// equals "1" is ColorName compared, ignoring case, with the three known names. A missing
        /// key or value, an inactive theme or any other colour name falls through to
        /// WindowsClassic.
        /// </summary>
        public static Theme CurrentTheme()
        {
            using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\ThemeManager"))// определяем активность темы
            if (rk != null) 
            {
                if ("1" == (string)rk.GetValue("ThemeActive")) // если тема активна
                {
                    string colors = (string)rk.GetValue("ColorName");// получаем имя текущего цвета темы
                    if (colors != null) 
                    {
                        if (string.Compare(colors, "NormalColor", true) == 0) // синяя тема
                            return Theme.XPBlue;
                        else
                            if (string.Compare(colors, "HomeStead", true) == 0) //  оливковая тема
                            return Theme.XPGreen;
                        else
                            if (string.Compare(colors, "Metallic", true) == 0) //  серебрянная тема
                            return Theme.XPSilver;
                    }
                }
            }
            return Theme.WindowsClassic; // классическая тема
        }
        #endregion




    }
}
