/*
 * Paints 40 Excel palette swatches in rows of eight and lets the user pick one. OnLoad fills
 * colors from ExcelHelper.Colors, and each OnPaint draws the swatches and records their outer
 * rectangles in buttons. OnMouseMove and OnMouseClick hit-test those rectangles to set the hovered
 * and selected indexes. Clicking a swatch sets Color, which raises SelectedColorChanged, while
 * SetColor goes the other way, matching Color back to a palette index.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PelriRia.XlDuplicatesFinder
{
	public class ColorPicker : System.Windows.Forms.UserControl
	{
		#region colors
        /// <summary>
        /// Fill and outline colors for swatch states, chosen in PaintColor and exposed through the
        /// properties below.
        /// </summary>
        private System.Drawing.Color _buttonHoverLight = System.Drawing.Color.FromArgb(255,240,207);
		private System.Drawing.Color _buttonHoverDark  = System.Drawing.Color.FromArgb(249,179,48);
		private System.Drawing.Color _selectedAndHover = System.Drawing.Color.FromArgb(254,128,62);
		private System.Drawing.Color _buttonBorder   =  System.Drawing.Color.FromArgb(172,168,153);
		private System.Drawing.Color _selectedBorder   =  System.Drawing.Color.FromArgb(0,0,128);
		#endregion
		#region Variables
		private ToolTip 			toolTip 		= new ToolTip();
		/// <summary>
		/// Palette entries, filled in OnLoad; buttons receives each swatch's outer rectangle during
		/// painting.
		/// </summary>
		private ExcelColor[]		colors			= new ExcelColor[40];
		private Rectangle[]			buttons			= new Rectangle[40+1];
											
		/// <summary>
		/// Indexes into colors and buttons, where -1 means none; hover is set by OnMouseMove,
		/// selection by OnMouseClick or SetColor.
		/// </summary>
		private int					_currentHotTrack = -1;
		private int					_currentSelected = -1;
		private System.ComponentModel.IContainer components;
		#endregion
		#region Events
		[Description("Occurs when the value of the Color property changes.")]
		[Category("Behavior")]
		public event EventHandler SelectedColorChanged;
		#endregion
		#region Constructors
		public ColorPicker()
		{
			// The styles below make the control paint itself, double-buffered, and repaint fully
			// when resized.
			InitializeComponent();

			SetColor();
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.UserPaint, true);
		}
		#endregion
		#region Properties

        private System.Drawing.Color _color;
	
		[Bindable(true)]
		[DefaultValue(25)]
		[Category("Layout")]
        int _colorButtonHeight;
		[Bindable(true)]
		[DefaultValue(25)]
		[Category("Layout")]
		int _colorButtonWidth;
		
		[Bindable(true)]
		[Category("Layout")]
		public System.Drawing.Color Color
		{
			get { return _color; }
			// Every set raises SelectedColorChanged, even with an unchanged value; the selected
			// index isn't updated here, SetColor does that.
			set 
			{ 
				_color = value;    
				if (SelectedColorChanged != null)
					SelectedColorChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Swatch cell size used by OnPaint for spacing and by PaintColor for the drawn rectangles.
		/// </summary>
		public int ColorButtonHeight
		{
			get { return _colorButtonHeight; }
			set { _colorButtonHeight = value; }
		}

		public int ColorButtonWidth
		{
			get { return _colorButtonWidth; }
			set { _colorButtonWidth = value; }
		}
	
		[Bindable(true)]
		[Category("Layout")]
		public System.Drawing.Color ButtonHoverLight
		{
			get { return _buttonHoverLight; }
			set { _buttonHoverLight = value; }
		}

		[Bindable(true)]
		[Category("Layout")]
		public System.Drawing.Color ButtonHoverDark
		{
			get { return _buttonHoverDark; }
			set { _buttonHoverDark = value; }
		}
	
		[Bindable(true)]
		[Category("Layout")]
		public System.Drawing.Color SelectedAndHover
		{
			get { return _selectedAndHover; }
			set { _selectedAndHover = value; }
		}
	
		[Bindable(true)]
		[Category("Layout")]
		public System.Drawing.Color ButtonBorder
		{
			get { return _buttonBorder; }
			set { _buttonBorder = value; }
		}
	
		[Bindable(true)]
		[Category("Layout")]
		public System.Drawing.Color SelectedBorder
		{
			get { return _selectedBorder; }
			set { _selectedBorder = value; }
		}
		#endregion 
		#region Overrides
		protected override void Dispose(bool disposing)
		{
			// toolTip is created outside components, so it is disposed on its own.
			if (disposing && components != null)
				components.Dispose();
			if (disposing)
				toolTip.Dispose();
			base.Dispose(disposing);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Swatches run left to right and x wraps once it passes seven widths, giving eight per
			// row: with width 25, after the eighth swatch x is 200 > 175 and resets, so 40
			// swatches make five rows.
			int x = 0;
			int y = 0;
			for (int i = 0; i < colors.Length; i++)
			{
				bool hotTrack = i == _currentHotTrack;
				bool selected = i == _currentSelected;

				buttons[i] = PaintColor(e.Graphics, colors[i].Color, hotTrack, selected, x, y);
				x += ColorButtonWidth;
				if (x > 7*ColorButtonWidth)
				{
					x = 0;
					y += ColorButtonHeight;
				}
			}
			y+=4;
		}

		protected override void OnLoad(EventArgs e)
		{
			// colors must be filled here before painting reads colors[i].Color.
			for (int i = 0; i < colors.Length; i++)
			{
				this.colors[i] = new ExcelColor(ExcelHelper.Colors[i]);
			}
			base.OnLoad (e);
		}

		#endregion
		#region Custom functions
		/// <summary>
		/// The outer box is width-4 by height-4 at (x, y) and the swatch width-10 by height-10
		/// inset by 3; with 25 that is a 21-pixel box around a 15-pixel swatch, 3 pixels from each
		/// side. The outer box is returned as the hit-test area.
		/// </summary>
		private Rectangle PaintColor(Graphics graphics, Color color, bool hotTrack, bool selected, int x, int y)
		{
            Rectangle colorRect = new Rectangle(x + 3, y + 3, this.ColorButtonWidth - 10, this.ColorButtonHeight - 10);
            Rectangle border = new Rectangle(x, y, this.ColorButtonWidth - 4, this.ColorButtonHeight - 4);
            bool selectedAndHot = selected && hotTrack;
			
            using (Brush colorColor = new SolidBrush(color))
            {
                using (Brush hoverLightColor = new SolidBrush(this.ButtonHoverLight))
                {
                    using (Brush hoverDarkColor = new SolidBrush(this.ButtonHoverDark))
                    {
                        using (Brush selectedHoverColor = new SolidBrush(this.SelectedAndHover))
                        {
                            using (Pen selectedBorder = new Pen(this.SelectedBorder))
                            {
                                using (Pen buttonBorder = new Pen(this.ButtonBorder))
                                {
                                    // Selected and hovered wins, then hover alone, then selection
                                    // alone; a plain swatch gets no background or outer border.
                                    if (selectedAndHot)
                                    {
                                        graphics.FillRectangle(selectedHoverColor, border);
                                        graphics.DrawRectangle(selectedBorder, border);
                                    }
                                    else if (hotTrack)
                                    {
                                        graphics.FillRectangle(hoverLightColor, border);
                                        graphics.DrawRectangle(selectedBorder, border);
                                    }
                                    else if (selected)
                                    {
                                        graphics.FillRectangle(hoverDarkColor, border);
                                        graphics.DrawRectangle(selectedBorder, border);
                                    }
                                    // The swatch is drawn last so it sits on top of any state
                                    // background.
                                    graphics.FillRectangle(colorColor, colorRect);
                                    graphics.DrawRectangle(buttonBorder, colorRect);
                                }
                            }
                        }
                    }
                }
            }

            return border;
		}
	
		#endregion

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);

			// The swatch under the pointer becomes hot and its name from ExcelHelper.ColorsNames
			// shows as the control's tooltip; the control repaints on every move.
			for ( int i = 0; i < buttons.Length ; i ++)
			{
				if ( buttons[i].Contains(e.Location))
				{
					_currentHotTrack = i;
					toolTip.SetToolTip(this,ExcelHelper.ColorsNames[i]);
				}
			}
			Refresh();
		}
	
		protected override void OnMouseLeave(EventArgs e)
		{
			// Leaving the control clears hover and hides the tooltip.
			_currentHotTrack = -1;
			toolTip.Hide(this);

			Refresh();

			base.OnMouseLeave (e);
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick (e);
			
			for ( int i = 0; i < buttons.Length ; i ++)
			{
				// A hit selects that index and sets Color, which raises SelectedColorChanged.
				if ( buttons[i].Contains(e.Location))
				{
					_currentSelected = i;
					Color = colors[i].Color;
				}
			}
			Refresh();
		}
		/// <summary>
		/// Maps Color back to a palette index with ExcelHelper.ColorEquals; with no match both
		/// indexes stay -1, and with several matches the last one wins.
		/// </summary>
		public void SetColor()
		{
			_currentHotTrack = -1;
			_currentSelected = -1;
			for (int i = 0; i < ExcelHelper.Colors.Length; i++)
				if (ExcelHelper.ColorEquals(ExcelHelper.Colors[i], this.Color))
				{
					_currentSelected = i;
					_currentHotTrack = -1;
				}
			Refresh();
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // ColorPicker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ColorPicker";
            this.Size = new System.Drawing.Size(150, 115);
            this.ResumeLayout(false);

		}
		#endregion
    }

    /// <summary>
    /// Wraps one palette color; ColorPicker reads only Color and keeps hover and selection in its
    /// own index fields, not in Selected or HotTrack.
    /// </summary>
    public class ExcelColor
    {
        Color _color;
        bool _selected = false;
        bool _hotTrack = false;

        public Color Color
        {
            get { return _color; }
            set { _color = value; }
        }

        public bool Selected
        {
            get { return _selected; }
            set { _selected = value; }
        }

        public bool HotTrack
        {
            get { return _hotTrack; }
            set { _hotTrack = value; }
        }

        public ExcelColor(Color color)
        {
            Color = color;
        }

    }

}
