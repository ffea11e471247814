/*
 * Shows the user fields of an exception log: a read-only machine ID, optional first and last names
 * and email, and a multiline details box. An email is checked only when one is entered. While the
 * details box has focus, the hosting PropertiesDialog's accept button is detached so Enter does
 * not accept the sheet, and it is restored when focus leaves.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using TELTATRO.CoreKit;
using TELTATRO.AppKit;

namespace TELTATRO.ExceptionReportingKit
{
	/// <summary>
	/// Property page showing the user details of an exception log.
	/// </summary>
	public class UserDialogPage : Dialog
	{

		/// <summary>
		/// Holds the host's accept button between the details box's Enter and Leave.
		/// </summary>
		private IButtonControl mPropertiesAcceptButton;
		private System.ComponentModel.IContainer components;
		private TextBox sync_prop_Description;
		private TextBox sync_prop_Email;
		private Label label11;
		private Label label12;
		private TextBox sync_prop_LastName;
		private Label label1;
		private TextBox sync_prop_FirstName;
		private Label label2;
		private TextBox sync_prop_MachineID;
		private Label label3;

		public override void InitLocalizedStrings()
		{
			this.Text = LocalizedStrings.Get(217, "User");
			this.label3.Text = LocalizedStrings.Get(216, "MachineID:");
			this.label2.Text = LocalizedStrings.Get(215, "First Name: (optional)");
			this.label1.Text = LocalizedStrings.Get(214, "Last Name: (optional)");
			this.label11.Text = LocalizedStrings.Get(212, "Email: (optional)");
			this.label12.Text = LocalizedStrings.Get(231, "Details:");
		}


		public UserDialogPage()
		{
			InitializeComponent();
		}

		// Validate the optional email address before accepting.
		protected override void OnValidateInput (System.ComponentModel.CancelEventArgs e)
		{
			// An empty email passes; an invalid one cancels and skips the base validation.
			if (!string.IsNullOrEmpty(sync_prop_Email.Text) && !ValidateEmailAddress(sync_prop_Email, false, LocalizedStrings.Get(211, "User email address is not valid"), false)) {
				e.Cancel = true;
				return;
			}

			base.OnValidateInput(e);
		}

		void sync_prop_Description_Enter(object sender, EventArgs e)
		{
			// With no hosting PropertiesDialog there is nothing to detach.
			if (PropertiesDialog != null) {
				mPropertiesAcceptButton = PropertiesDialog.AcceptButton;
				PropertiesDialog.AcceptButton = null; // don't hit enter to accept this dialog, single line only
			}
		}

		void sync_prop_Description_Leave(object sender, EventArgs e)
		{
			if (PropertiesDialog != null)
				PropertiesDialog.AcceptButton = mPropertiesAcceptButton;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The details box's Enter and Leave handlers are wired here; the machine ID box is
		/// read-only.
		/// </summary>
		private void InitializeComponent()
		{
			this.sync_prop_Description = new TextBox();
			this.sync_prop_Email = new TextBox();
			this.label11 = new Label();
			this.label12 = new Label();
			this.sync_prop_LastName = new TextBox();
			this.label1 = new Label();
			this.sync_prop_FirstName = new TextBox();
			this.label2 = new Label();
			this.sync_prop_MachineID = new TextBox();
			this.label3 = new Label();
			this.SuspendLayout();
			//
			// sync_prop_Description
			//
			this.sync_prop_Description.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.sync_prop_Description.BorderStyle = BorderStyle.FixedSingle;
			this.sync_prop_Description.Location = new Point(15, 208);
			this.sync_prop_Description.Multiline = true;
			this.sync_prop_Description.Name = "sync_prop_Description";
			this.sync_prop_Description.Size = new Size(500, 179);
			this.sync_prop_Description.TabIndex = 9;
			this.sync_prop_Description.Enter += new EventHandler(this.sync_prop_Description_Enter);
			this.sync_prop_Description.Leave += new EventHandler(this.sync_prop_Description_Leave);
			//
			// sync_prop_Email
			//
			this.sync_prop_Email.BorderStyle = BorderStyle.FixedSingle;
			this.sync_prop_Email.Location = new Point(15, 163);
			this.sync_prop_Email.Name = "sync_prop_Email";
			this.sync_prop_Email.Size = new Size(327, 20);
			this.sync_prop_Email.TabIndex = 7;
			//
			// label11
			//
			this.label11.AutoSize = true;
			this.label11.Location = new Point(12, 147);
			this.label11.Name = "label11";
			this.label11.Size = new Size(81, 13);
			this.label11.TabIndex = 6;
			this.label11.Text = "Email: (optional)";
			//
			// label12
			//
			this.label12.AutoSize = true;
			this.label12.Location = new Point(12, 192);
			this.label12.Name = "label12";
			this.label12.Size = new Size(42, 13);
			this.label12.TabIndex = 8;
			this.label12.Text = "Details:";
			//
			// sync_prop_LastName
			//
			this.sync_prop_LastName.BorderStyle = BorderStyle.FixedSingle;
			this.sync_prop_LastName.Location = new Point(15, 118);
			this.sync_prop_LastName.Name = "sync_prop_LastName";
			this.sync_prop_LastName.Size = new Size(327, 20);
			this.sync_prop_LastName.TabIndex = 5;
			//
			// label1
			//
			this.label1.AutoSize = true;
			this.label1.Location = new Point(12, 102);
			this.label1.Name = "label1";
			this.label1.Size = new Size(107, 13);
			this.label1.TabIndex = 4;
			this.label1.Text = "Last Name: (optional)";
			//
			// sync_prop_FirstName
			//
			this.sync_prop_FirstName.BorderStyle = BorderStyle.FixedSingle;
			this.sync_prop_FirstName.Location = new Point(15, 75);
			this.sync_prop_FirstName.Name = "sync_prop_FirstName";
			this.sync_prop_FirstName.Size = new Size(327, 20);
			this.sync_prop_FirstName.TabIndex = 3;
			//
			// label2
			//
			this.label2.AutoSize = true;
			this.label2.Location = new Point(12, 59);
			this.label2.Name = "label2";
			this.label2.Size = new Size(106, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "First Name: (optional)";
			//
			// sync_prop_MachineID
			//
			this.sync_prop_MachineID.BorderStyle = BorderStyle.FixedSingle;
			this.sync_prop_MachineID.Location = new Point(15, 27);
			this.sync_prop_MachineID.Name = "sync_prop_MachineID";
			this.sync_prop_MachineID.ReadOnly = true;
			this.sync_prop_MachineID.Size = new Size(327, 20);
			this.sync_prop_MachineID.TabIndex = 1;
			//
			// label3
			//
			this.label3.AutoSize = true;
			this.label3.Location = new Point(12, 11);
			this.label3.Name = "label3";
			this.label3.Size = new Size(65, 13);
			this.label3.TabIndex = 0;
			this.label3.Text = "Machine ID:";
			//
			// UserDialogPage
			//
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(530, 399);
			this.Controls.Add(this.sync_prop_MachineID);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.sync_prop_FirstName);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.sync_prop_LastName);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.sync_prop_Description);
			this.Controls.Add(this.sync_prop_Email);
			this.Controls.Add(this.label11);
			this.Controls.Add(this.label12);
			this.MinimumSize = new Size(546, 437);
			this.Name = "UserDialogPage";
			this.Text = "User";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
