/*
 * Asks the user, in a dialog of its own with OK and Cancel, to describe what they were doing. The
 * inherited Dialog code fills the description box from the value at prop/Description when the
 * dialog loads. On OK, it writes the text back to AcceptPropertyBag, unless validation cancels the
 * close or no AcceptPropertyBag is set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using TELTATRO.AppKit;

namespace TELTATRO.ExceptionReportingKit
{
	/// <summary>
	/// Asks the user for the details of what they were doing when the exception happened.
	/// </summary>
	public class AdditionalInformationDialogPage : Dialog
	{
		private System.ComponentModel.IContainer components;
		private Label label1;
		/// <summary>
		/// The name sets the path prop/Description, so renaming the box cuts that link. The box is
		/// not read-only, so OK stores its text.
		/// </summary>
		private TextBox sync_prop_Description;
		private Button mOK;
		private Button mCancel;

		/// <summary>
		/// Runs only once, through AssureLocalizedStrings in Run, and replaces the texts set by
		/// InitializeComponent.
		/// </summary>
		public override void InitLocalizedStrings()
		{
			this.Text = LocalizedStrings.Get(236, "Additional Information");
			this.label1.Text = LocalizedStrings.Get(237, "Please describe what you were doing when the problem happened:");
			this.mOK.Text = LocalizedStrings.Get(238, "OK");
			this.mCancel.Text = LocalizedStrings.Get(239, "Cancel");
		}

		public AdditionalInformationDialogPage()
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
			this.label1 = new Label();
			this.sync_prop_Description = new TextBox();
			this.mOK = new Button();
			this.mCancel = new Button();
			this.SuspendLayout();
			//
			// label1
			//
			this.label1.AutoSize = true;
			this.label1.Location = new Point(12, 11);
			this.label1.Name = "label1";
			this.label1.TabIndex = 0;
			this.label1.Text = "Please describe what you were doing when the problem happened:";
			//
			// sync_prop_Description
			//
			this.sync_prop_Description.AcceptsReturn = true;
			this.sync_prop_Description.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.sync_prop_Description.BorderStyle = BorderStyle.FixedSingle;
			this.sync_prop_Description.Location = new Point(15, 30);
			this.sync_prop_Description.Multiline = true;
			this.sync_prop_Description.Name = "sync_prop_Description";
			this.sync_prop_Description.ScrollBars = ScrollBars.Vertical;
			this.sync_prop_Description.Size = new Size(400, 160);
			this.sync_prop_Description.TabIndex = 1;
			//
			// mOK
			//
			this.mOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.mOK.DialogResult = DialogResult.OK;
			this.mOK.Location = new Point(259, 200);
			this.mOK.Name = "mOK";
			this.mOK.Size = new Size(75, 23);
			this.mOK.TabIndex = 2;
			this.mOK.Text = "OK";
			//
			// mCancel
			//
			this.mCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.mCancel.DialogResult = DialogResult.Cancel;
			this.mCancel.Location = new Point(340, 200);
			this.mCancel.Name = "mCancel";
			this.mCancel.Size = new Size(75, 23);
			this.mCancel.TabIndex = 3;
			this.mCancel.Text = "Cancel";
			//
			// AdditionalInformationDialogPage
			//
			this.AcceptButton = this.mOK;
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.mCancel;
			this.ClientSize = new Size(430, 235);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.sync_prop_Description);
			this.Controls.Add(this.mOK);
			this.Controls.Add(this.mCancel);
			this.Name = "AdditionalInformationDialogPage";
			this.Text = "Additional Information";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
