/*
 * Shows the exception fields of a log on a property page. Each read-only sync_prop_X box is filled
 * with Convert.ToString of the value at prop/X when its tab is first opened, so a missing value
 * shows as empty text. Because the boxes are read-only, AcceptValues skips them and nothing is
 * written back on OK. Later changes to the bag are not shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using TELTATRO.AppKit;

namespace TELTATRO.ExceptionReportingKit
{
	/// <summary>
	/// Property page showing the exception of an exception log.
	/// </summary>
	public class ExceptionDialogPage : Dialog
	{
		private System.ComponentModel.IContainer components;
		private TextBox sync_prop_ExceptionType;
		private Label label1;
		private TextBox sync_prop_Time;
		private Label label2;
		private TextBox sync_prop_ExceptionSource;
		private Label label3;
		private TextBox sync_prop_ExceptionMessage;
		private Label label4;
		/// <summary>
		/// The path is built from the name: Substring(5) drops "sync_" and each '_' becomes '/', so
		/// sync_prop_ExceptionStackTrace reads prop/ExceptionStackTrace. An underscore in a new
		/// field's name would add another path level.
		/// </summary>
		private TextBox sync_prop_ExceptionStackTrace;
		private Label label5;

		public override void InitLocalizedStrings()
		{
			this.Text = LocalizedStrings.Get(218, "Exception");
			this.label1.Text = LocalizedStrings.Get(219, "Type:");
			this.label2.Text = LocalizedStrings.Get(220, "Time:");
			this.label3.Text = LocalizedStrings.Get(221, "Source:");
			this.label4.Text = LocalizedStrings.Get(222, "Message:");
			this.label5.Text = LocalizedStrings.Get(223, "Stack Trace:");
		}

		public ExceptionDialogPage()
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
			this.sync_prop_ExceptionType = new TextBox();
			this.label1 = new Label();
			this.sync_prop_Time = new TextBox();
			this.label2 = new Label();
			this.sync_prop_ExceptionSource = new TextBox();
			this.label3 = new Label();
			this.sync_prop_ExceptionMessage = new TextBox();
			this.label4 = new Label();
			this.sync_prop_ExceptionStackTrace = new TextBox();
			this.label5 = new Label();
			this.SuspendLayout();
			//
			// sync_prop_ExceptionType
			//
			this.sync_prop_ExceptionType.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.sync_prop_ExceptionType.BorderStyle = BorderStyle.FixedSingle;
			this.sync_prop_ExceptionType.Location = new Point(15, 27);
			this.sync_prop_ExceptionType.Name = "sync_prop_ExceptionType";
			this.sync_prop_ExceptionType.ReadOnly = true;
			this.sync_prop_ExceptionType.Size = new Size(500, 20);
			this.sync_prop_ExceptionType.TabIndex = 1;
			//
			// label1
			//
			this.label1.AutoSize = true;
			this.label1.Location = new Point(12, 11);
			this.label1.Name = "label1";
			this.label1.TabIndex = 0;
			this.label1.Text = "Type:";
			//
			// sync_prop_Time
			//
			this.sync_prop_Time.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.sync_prop_Time.BorderStyle = BorderStyle.FixedSingle;
			this.sync_prop_Time.Location = new Point(15, 71);
			this.sync_prop_Time.Name = "sync_prop_Time";
			this.sync_prop_Time.ReadOnly = true;
			this.sync_prop_Time.Size = new Size(500, 20);
			this.sync_prop_Time.TabIndex = 3;
			//
			// label2
			//
			this.label2.AutoSize = true;
			this.label2.Location = new Point(12, 55);
			this.label2.Name = "label2";
			this.label2.TabIndex = 2;
			this.label2.Text = "Time:";
			//
			// sync_prop_ExceptionSource
			//
			this.sync_prop_ExceptionSource.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.sync_prop_ExceptionSource.BorderStyle = BorderStyle.FixedSingle;
			this.sync_prop_ExceptionSource.Location = new Point(15, 115);
			this.sync_prop_ExceptionSource.Name = "sync_prop_ExceptionSource";
			this.sync_prop_ExceptionSource.ReadOnly = true;
			this.sync_prop_ExceptionSource.Size = new Size(500, 20);
			this.sync_prop_ExceptionSource.TabIndex = 5;
			//
			// label3
			//
			this.label3.AutoSize = true;
			this.label3.Location = new Point(12, 99);
			this.label3.Name = "label3";
			this.label3.TabIndex = 4;
			this.label3.Text = "Source:";
			//
			// sync_prop_ExceptionMessage
			//
			this.sync_prop_ExceptionMessage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.sync_prop_ExceptionMessage.BorderStyle = BorderStyle.FixedSingle;
			this.sync_prop_ExceptionMessage.Location = new Point(15, 159);
			this.sync_prop_ExceptionMessage.Name = "sync_prop_ExceptionMessage";
			this.sync_prop_ExceptionMessage.ReadOnly = true;
			this.sync_prop_ExceptionMessage.Size = new Size(500, 20);
			this.sync_prop_ExceptionMessage.TabIndex = 7;
			//
			// label4
			//
			this.label4.AutoSize = true;
			this.label4.Location = new Point(12, 143);
			this.label4.Name = "label4";
			this.label4.TabIndex = 6;
			this.label4.Text = "Message:";
			//
			// sync_prop_ExceptionStackTrace
			//
			this.sync_prop_ExceptionStackTrace.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.sync_prop_ExceptionStackTrace.BorderStyle = BorderStyle.FixedSingle;
			this.sync_prop_ExceptionStackTrace.Location = new Point(15, 203);
			this.sync_prop_ExceptionStackTrace.Multiline = true;
			this.sync_prop_ExceptionStackTrace.Name = "sync_prop_ExceptionStackTrace";
			this.sync_prop_ExceptionStackTrace.ReadOnly = true;
			this.sync_prop_ExceptionStackTrace.ScrollBars = ScrollBars.Both;
			this.sync_prop_ExceptionStackTrace.Size = new Size(500, 184);
			this.sync_prop_ExceptionStackTrace.TabIndex = 9;
			//
			// label5
			//
			this.label5.AutoSize = true;
			this.label5.Location = new Point(12, 187);
			this.label5.Name = "label5";
			this.label5.TabIndex = 8;
			this.label5.Text = "Stack Trace:";
			//
			// ExceptionDialogPage
			//
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(530, 399);
			this.Controls.Add(this.sync_prop_ExceptionType);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.sync_prop_Time);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.sync_prop_ExceptionSource);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.sync_prop_ExceptionMessage);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.sync_prop_ExceptionStackTrace);
			this.Controls.Add(this.label5);
			this.MinimumSize = new Size(546, 437);
			this.Name = "ExceptionDialogPage";
			this.Text = "Exception";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
