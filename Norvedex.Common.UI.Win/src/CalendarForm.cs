using System;
using System.Windows.Forms;

namespace Norvedex.Common.UI.Win
{
	public class CalendarForm : System.Windows.Forms.Form
	{ 
		internal RichCalendar richCalendar;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public CalendarForm()
		{ 
			InitializeComponent();
			// The calendar is added after InitializeComponent at the top-left of the borderless
			// client area.
			richCalendar = new RichCalendar();
			richCalendar.BorderStyle = BorderStyle.FixedSingle;
			richCalendar.Location = new System.Drawing.Point(0,0);
			Controls.Add(richCalendar);

		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{ 
			SuspendLayout();
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			ClientSize = new System.Drawing.Size(152, 173);
			ControlBox = false;
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "CalendarForm";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			Text = "CalendarForm";
			Deactivate += new System.EventHandler(this.CalendarForm_Deactivate);
			ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Losing focus hides the form rather than closing it, so it behaves as a drop-down popup
		/// and the same instance can be shown again.
		/// </summary>
		private void CalendarForm_Deactivate(object sender, System.EventArgs e)
		{
			this.Hide();
			richCalendar.HideActiveControl();
		}
	}
}
