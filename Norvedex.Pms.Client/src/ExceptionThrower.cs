/*
 * A diagnostic form whose buttons deliberately throw ApplicationException from different execution
 * paths: directly in a click handler, and inside delegates handed to the inherited
 * BeginLongGuiOperation and BeginLongOperation. Each message names its path, so whichever handler
 * catches it can be told apart. The Close button returns DialogResult.OK and is also the
 * AcceptButton.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Norvedex.Common;

using Norvedex.Pms.UI.Win;
using Norvedex.Common.UI.Win;

namespace Norvedex.Pms.Client
{
	public class ExceptionThrower : PmsForm
	{
		private System.ComponentModel.IContainer components;
		private XButton xButton1;
		private XButton xButton2;
		private XButton xButton3;
		private XButton xButton4;
		private XButton xButton5;
		private XButton xButton6;
        private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

		public ExceptionThrower()
		{
			InitializeComponent();
		}

		private void xButton1_Click(object sender, System.EventArgs e)
		{
            Log.Debug("whheeeee");

            Log.Debug("wow");
            Log.Debug("This is another message");

            // Thrown synchronously from the Click handler, after the three debug lines have been
            // logged.
            throw new ApplicationException("This is a test from the main thread");
		}

		private void xButton2_Click(object sender, System.EventArgs e)
		{
			this.BeginLongGuiOperation(new System.Threading.ThreadStart(delegate
			{
			    // Runs only when BeginLongGuiOperation invokes the delegate, not while the click
			    // itself is handled.
			    throw new ApplicationException("This is a test from BeginLongGuiOperation");		
			}));
		}

		private void xButton6_Click(object sender, System.EventArgs e)
		{
			this.BeginLongOperation(new System.Threading.ThreadStart(delegate
			{
			    // Same pattern as the GUI variant; only the message text distinguishes the two.
			    throw new ApplicationException("This is a test from BeginLongOperation");		
			}));
		}

		private void xButton3_Click(object sender, System.EventArgs e)
		{
		}

		private void xButton4_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on explicit disposal; base cleanup runs in
			// both cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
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
            this.xButton1 = new Norvedex.Common.UI.Win.XButton();
            this.xButton2 = new Norvedex.Common.UI.Win.XButton();
            this.xButton3 = new Norvedex.Common.UI.Win.XButton();
            this.xButton4 = new Norvedex.Common.UI.Win.XButton();
            this.xButton5 = new Norvedex.Common.UI.Win.XButton();
            this.xButton6 = new Norvedex.Common.UI.Win.XButton();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // xButton1
            // 
            this.xButton1.Location = new System.Drawing.Point(12, 12);
            this.xButton1.Name = "xButton1";
            this.xButton1.Size = new System.Drawing.Size(268, 23);
            this.xButton1.TabIndex = 0;
            this.xButton1.Text = "Main Thread";
            this.xButton1.UseVisualStyleBackColor = true;
            this.xButton1.Click += new System.EventHandler(this.xButton1_Click);
            // 
            // xButton2
            // 
            this.xButton2.Location = new System.Drawing.Point(12, 53);
            this.xButton2.Name = "xButton2";
            this.xButton2.Size = new System.Drawing.Size(268, 23);
            this.xButton2.TabIndex = 1;
            this.xButton2.Text = "Long GUI Process";
            this.xButton2.UseVisualStyleBackColor = true;
            this.xButton2.Click += new System.EventHandler(this.xButton2_Click);
            // 
            // xButton3
            // 
            this.xButton3.Location = new System.Drawing.Point(12, 132);
            this.xButton3.Name = "xButton3";
            this.xButton3.Size = new System.Drawing.Size(268, 23);
            this.xButton3.TabIndex = 2;
            this.xButton3.Text = "Server Monitor";
            this.xButton3.UseVisualStyleBackColor = true;
            this.xButton3.Click += new System.EventHandler(this.xButton3_Click);
            // 
            // xButton4
            // 
            this.xButton4.Location = new System.Drawing.Point(12, 176);
            this.xButton4.Name = "xButton4";
            this.xButton4.Size = new System.Drawing.Size(268, 23);
            this.xButton4.TabIndex = 3;
            this.xButton4.Text = "Background Processor";
            this.xButton4.UseVisualStyleBackColor = true;
            this.xButton4.Click += new System.EventHandler(this.xButton4_Click);
            // 
            // xButton5
            // 
            this.xButton5.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.xButton5.Location = new System.Drawing.Point(113, 231);
            this.xButton5.Name = "xButton5";
            this.xButton5.Size = new System.Drawing.Size(75, 23);
            this.xButton5.TabIndex = 4;
            this.xButton5.Text = "Close";
            this.xButton5.UseVisualStyleBackColor = true;
            // 
            // xButton6
            // 
            this.xButton6.Location = new System.Drawing.Point(12, 91);
            this.xButton6.Name = "xButton6";
            this.xButton6.Size = new System.Drawing.Size(268, 23);
            this.xButton6.TabIndex = 5;
            this.xButton6.Text = "Long Process";
            this.xButton6.UseVisualStyleBackColor = true;
            this.xButton6.Click += new System.EventHandler(this.xButton6_Click);
            // 
            // ExceptionThrower
            // 
            this.AcceptButton = this.xButton5;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Controls.Add(this.xButton6);
            this.Controls.Add(this.xButton5);
            this.Controls.Add(this.xButton4);
            this.Controls.Add(this.xButton3);
            this.Controls.Add(this.xButton2);
            this.Controls.Add(this.xButton1);
            this.Name = "ExceptionThrower";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.Text = "Exception Thrower";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
