/*
 * Shows the system that a log was created on as a property page of read-only boxes. Each box is
 * filled from its prop/ path the first time its tab is opened, and none is written back on OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using TELTATRO.AppKit;

namespace TELTATRO.ExceptionReportingKit
{
	/// <summary>
	/// Property page showing the system that an exception log was created on.
	/// </summary>
	public class SystemDialogPage : Dialog
	{
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// The name gives the path: for example, sync_prop_OSArch drops its first five characters
		/// and turns '_' into '/', giving prop/OSArch. Renaming a box therefore changes which value
		/// it shows.
		/// </summary>
		private TextBox sync_prop_Executable;
		private Label label1;
		private TextBox sync_prop_ExeVersion;
		private Label label2;
		private TextBox sync_prop_OSVersion;
		private Label label3;
		private TextBox sync_prop_FrameworkVersion;
		private Label label4;
		private TextBox sync_prop_OSArch;
		private Label label5;

		public override void InitLocalizedStrings()
		{
			this.Text = LocalizedStrings.Get(225, "System");
			this.label1.Text = LocalizedStrings.Get(226, "Executable:");
			this.label2.Text = LocalizedStrings.Get(227, "Executable Version:");
			this.label3.Text = LocalizedStrings.Get(230, "OS Version:");
			this.label4.Text = LocalizedStrings.Get(232, "Framework Version:");
			this.label5.Text = LocalizedStrings.Get(233, "OS Architecture:");
		}

		public SystemDialogPage()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.sync_prop_Executable = new TextBox();
			this.label1 = new Label();
			this.sync_prop_ExeVersion = new TextBox();
			this.label2 = new Label();
			this.sync_prop_OSVersion = new TextBox();
			this.label3 = new Label();
			this.sync_prop_FrameworkVersion = new TextBox();
			this.label4 = new Label();
			this.sync_prop_OSArch = new TextBox();
			this.label5 = new Label();
			this.SuspendLayout();
			//
			// sync_prop_Executable
			//
			this.sync_prop_Executable.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.sync_prop_Executable.BorderStyle = BorderStyle.FixedSingle;
			this.sync_prop_Executable.Location = new Point(15, 27);
			this.sync_prop_Executable.Name = "sync_prop_Executable";
			this.sync_prop_Executable.ReadOnly = true;
			this.sync_prop_Executable.Size = new Size(500, 20);
			this.sync_prop_Executable.TabIndex = 1;
			//
			// label1
			//
			this.label1.AutoSize = true;
			this.label1.Location = new Point(12, 11);
			this.label1.Name = "label1";
			this.label1.TabIndex = 0;
			this.label1.Text = "Executable:";
			//
			// sync_prop_ExeVersion
			//
			this.sync_prop_ExeVersion.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.sync_prop_ExeVersion.BorderStyle = BorderStyle.FixedSingle;
			this.sync_prop_ExeVersion.Location = new Point(15, 71);
			this.sync_prop_ExeVersion.Name = "sync_prop_ExeVersion";
			this.sync_prop_ExeVersion.ReadOnly = true;
			this.sync_prop_ExeVersion.Size = new Size(500, 20);
			this.sync_prop_ExeVersion.TabIndex = 3;
			//
			// label2
			//
			this.label2.AutoSize = true;
			this.label2.Location = new Point(12, 55);
			this.label2.Name = "label2";
			this.label2.TabIndex = 2;
			this.label2.Text = "Executable Version:";
			//
			// sync_prop_OSVersion
			//
			this.sync_prop_OSVersion.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.sync_prop_OSVersion.BorderStyle = BorderStyle.FixedSingle;
			this.sync_prop_OSVersion.Location = new Point(15, 115);
			this.sync_prop_OSVersion.Name = "sync_prop_OSVersion";
			this.sync_prop_OSVersion.ReadOnly = true;
			this.sync_prop_OSVersion.Size = new Size(500, 20);
			this.sync_prop_OSVersion.TabIndex = 5;
			//
			// label3
			//
			this.label3.AutoSize = true;
			this.label3.Location = new Point(12, 99);
			this.label3.Name = "label3";
			this.label3.TabIndex = 4;
			this.label3.Text = "OS Version:";
			//
			// sync_prop_FrameworkVersion
			//
			this.sync_prop_FrameworkVersion.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.sync_prop_FrameworkVersion.BorderStyle = BorderStyle.FixedSingle;
			this.sync_prop_FrameworkVersion.Location = new Point(15, 159);
			this.sync_prop_FrameworkVersion.Name = "sync_prop_FrameworkVersion";
			this.sync_prop_FrameworkVersion.ReadOnly = true;
			this.sync_prop_FrameworkVersion.Size = new Size(500, 20);
			this.sync_prop_FrameworkVersion.TabIndex = 7;
			//
			// label4
			//
			this.label4.AutoSize = true;
			this.label4.Location = new Point(12, 143);
			this.label4.Name = "label4";
			this.label4.TabIndex = 6;
			this.label4.Text = "Framework Version:";
			//
			// sync_prop_OSArch
			//
			this.sync_prop_OSArch.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.sync_prop_OSArch.BorderStyle = BorderStyle.FixedSingle;
			this.sync_prop_OSArch.Location = new Point(15, 203);
			this.sync_prop_OSArch.Name = "sync_prop_OSArch";
			this.sync_prop_OSArch.ReadOnly = true;
			this.sync_prop_OSArch.Size = new Size(500, 20);
			this.sync_prop_OSArch.TabIndex = 9;
			//
			// label5
			//
			this.label5.AutoSize = true;
			this.label5.Location = new Point(12, 187);
			this.label5.Name = "label5";
			this.label5.TabIndex = 8;
			this.label5.Text = "OS Architecture:";
			//
			// SystemDialogPage
			//
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(530, 399);
			this.Controls.Add(this.sync_prop_Executable);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.sync_prop_ExeVersion);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.sync_prop_OSVersion);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.sync_prop_FrameworkVersion);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.sync_prop_OSArch);
			this.Controls.Add(this.label5);
			this.MinimumSize = new Size(546, 437);
			this.Name = "SystemDialogPage";
			this.Text = "System";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
