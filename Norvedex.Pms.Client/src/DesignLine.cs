/*
 * Draws a thin divider that cannot take focus, defaulting to 100 by 2 pixels. With Edge set to Top
 * it paints one dark line on the top row. With Bottom it paints a dark line on the second-to-last
 * row and a light line on the last row. Any other Edge value paints nothing, and changing a colour
 * or the edge repaints the control at once.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.UI.Win;

namespace Norvedex.Pms.Client
{
	internal class DesignLine : UserControl
	{
		private System.ComponentModel.IContainer components;

		public DesignLine()
		{
			InitializeComponent();
			// don't allow user to set focus on this control
			SetStyle(ControlStyles.Selectable, false);
		}

		private DesignEdge _edge = default(DesignEdge);
		private Color _darkColor = SystemColors.ControlDark;
		
		[System.ComponentModel.Category("Appearance")]
		public System.Drawing.Color DarkColor
		{
			get	{return _darkColor;}
			set 
			{
				_darkColor = value;
				this.Refresh();
			}
		}

		private Color _lightColor = SystemColors.ControlLightLight;
		[System.ComponentModel.Category("Appearance")]
		private System.Drawing.Color LightColor
		{
			get	{return _lightColor;}
			set 
			{
				_lightColor = value;
				this.Refresh();
			}
		}

		[System.ComponentModel.Category("Appearance")]
		public DesignEdge Edge
		{
			get {return _edge;}
			set
			{
				_edge = value;
				this.Refresh();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);

			Brush lightBrush = new SolidBrush(_lightColor);
			Brush darkBrush = new SolidBrush(_darkColor);
			Pen lightPen = new Pen(lightBrush, 1);
			Pen darkPen = new Pen(darkBrush, 1);

			// horizontal line
			if (this.Edge == DesignEdge.Top)
			{
				// Only row 0 is used, so a Top line is one pixel thick at any height.
				e.Graphics.DrawLine(darkPen, 0, 0, Width, 0);
			}
			else if (this.Edge == DesignEdge.Bottom)
			{
				// Two pixel rows counted from the bottom; with the default height of 2 these are
				// rows 0 and 1.
				e.Graphics.DrawLine(darkPen, 0, Height - 2, Width, Height - 2);
				e.Graphics.DrawLine(lightPen, 0, Height - 1,  Width, Height - 1);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();

			this.Height = 2;
			this.Width = 100;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Name = "DesignLine";
			this.ResumeLayout(false);
		}
	}

}
