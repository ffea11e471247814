/*
 * Shows an exception to the user, builds an ExceptionLog for it and lets the user inspect, edit,
 * save or send that log. OnDialogInit fills the heading and texts from Error and
 * IsUnhandledException, then creates mLog, so Error must be set before the dialog runs. The
 * Details and Save buttons are routed through OnControlClicked to a property sheet, whose accepted
 * edits are copied into mLog, or to a file dialog that writes the log as XML. On accept,
 * OnValidateInput asks for a description if the log has none.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using TELTATRO.CoreKit;
using TELTATRO.AppKit;

using Application = TELTATRO.AppKit.Application;

namespace TELTATRO.ExceptionReportingKit
{
	/// <summary>
	/// Displays info about an exception that occurred.
	/// </summary>
	public class ReportExceptionDialog : Dialog
	{
		/// <summary>
		/// The one log built in OnDialogInit; the Details, Save and accept-time validation paths
		/// all read or update this instance.
		/// </summary>
		private ExceptionLog mLog;
		private System.ComponentModel.IContainer components;
		private Button mOK;
		private WizardHeaderControl mHeaderPanel;
		private Button mReportDetails;
		private Button mSaveReport;
		private Button mCancel;
		private TextBox mExceptionLabel;
		private RichTextBox mMessage;

		/// <summary>
		/// Always reports true and ignores assignments.
		/// </summary>
		public override bool MacroIgnore {
			get { return true; }
			set { }
		}

		public ReportExceptionDialog ()
		{
			InitializeComponent();
			this.HelpSystemCSHID = "Crash";
		}

		/// <summary>
		/// The header text
		/// </summary>
		public string Heading {
			get { return mHeaderPanel.Heading; }
			set { mHeaderPanel.Heading = value; }
		}

		/// <summary>
		/// The header subheader (under the heading)
		/// </summary>
		public string Subheading {
			get { return mHeaderPanel.Subheading; }
			set { mHeaderPanel.Subheading = value; }
		}

		/// <summary>
		/// The error that occurred
		/// </summary>
		public Exception Error { get; set; }

		/// <summary>
		/// The exception log that was created
		/// </summary>
		public ExceptionLog ExceptionLog {
			get { return mLog; }
		}

		/// <summary>
		/// The exception that is being reported was actually not handled, which means
		/// this is an "unhandled exception" that has been reported to the user before
		/// the program is terminated.
		/// </summary>
		public Boolean IsUnhandledException { get; set; }

		#region Actions

		/// <summary>
		/// How to handle the "other" button for this dialog.
		/// </summary>
		public enum ExceptionDialogOtherAction
		{
			/// <summary>
			/// No special "other" action should be taken.
			/// </summary>
			None = 0,
			/// <summary>
			/// Display the exception log's property sheets.
			/// </summary>
			ViewLog = 1,
			/// <summary>
			/// Get the user to save the exception log to disk.
			/// </summary>
			SaveLog,
			/// <summary>
			/// Display an additional blurb that the user can put in to give additional context.
			/// </summary>
			AddDescription

		}
		#endregion

		public override void InitLocalizedStrings()
		{
			this.Text = LocalizedStrings.Get(208, "Application Exception");
			mOK.Text = LocalizedStrings.Get(207, "Send Report");
			mCancel.Text = LocalizedStrings.Get(206, "Don't send");
			mSaveReport.Text = LocalizedStrings.Get(229, "Save");
			mReportDetails.Text = LocalizedStrings.Get(228, "Details");
		}

		/// <summary>
		/// Display the exception log's properties in a property sheet.
		/// </summary>
		private void ViewReport()
		{
			// Pages read the log through a LazyPropertyBag and write edits into a separate
			// AcceptPropertyBag, which is copied into mLog only if the sheet is not cancelled, so
			// Cancel leaves the log unchanged.
			using (PropertiesDialog dlg = new PropertiesDialog()) {
				dlg.AssureLocalizedStrings();
				dlg.Text = LocalizedStrings.Get(196, "View Exception Log");
				dlg.PropertyBag = new LazyPropertyBag(mLog);
				dlg.AcceptPropertyBag = new PropertyBag();
				dlg.RunOperationOnAccept = false;
				dlg.MacroIgnore = true;

				dlg.AddPage(new ExceptionDialogPage(), "Exception");
				dlg.AddPage(new SystemDialogPage(), "System");
				dlg.AddPage(new UserDialogPage(), "User");

				// Kept in its own try so a failure creating or adding this page still leaves the
				// other three pages shown.
				try {
					dlg.AddPage(new RawXmlDialogPage(), "Raw");
				} catch { /* this version doesn't have a valid raw xml page... */ }

				// Matches this dialog's topmost state so the sheet is not hidden behind it.
				dlg.TopMost = this.TopMost;

				if (dlg.Run(this) == DialogResult.Cancel)
					return;

				foreach (PropertyPath pp in dlg.AcceptPropertyBag) {
					mLog.SetProperty(pp, dlg.AcceptPropertyBag[pp]);
				}
			}
		}

		/// <summary>
		/// Save the exception log to disk
		/// </summary>
		private void SaveReport()
		{
			Url saveurl = null;
			// Builds the executable name, "_CrashLog_", the log's local date as month, day and
			// two-digit year, then the 24-hour time as hours, minutes and seconds.
			string suggestedFileName = string.Format("{0}_CrashLog_{1:MMddyy}_{1:HHmmss}.xml", mLog.Executable, mLog.LocalDate);
			using (SaveFileDialog dialog = new SaveFileDialog()) {
				dialog.OverwritePrompt = true;
				dialog.RestoreDirectory = true;
				dialog.FileName = suggestedFileName;
				dialog.DefaultExt = "xml";
				dialog.Filter = "XML Files | *.xml";
				dialog.Title = LocalizedStrings.Get(197, "Save Exception Log");

				// The last folder saved to is kept under "SaveCrashLogFolder"; a missing or empty
				// value falls back to the user's documents folder.
				string udf = this.Registry.GetString("SaveCrashLogFolder", null);
				if (!string.IsNullOrEmpty(udf)) {
					dialog.InitialDirectory = udf;
				}
				else {
					dialog.InitialDirectory = Url.UserDocumentsPath.ToFileSystemPath();
				}

				if (dialog.ShowDialog(this) == DialogResult.Cancel)
					return;

				saveurl = new Url(dialog.FileName);
			}

			// Non-null only when the user confirmed the file dialog.
			if (saveurl != null) {
				// User may have omitted the proper extension
				if (!saveurl.Extension.EqualsIgnoreCase("xml"))
					saveurl.Extension = "xml";

				mLog.Save(saveurl);
				// Stored only after Save returns, so a failed save does not change the remembered
				// folder.
				this.Registry.Set("SaveCrashLogFolder", saveurl.ToFolderPath());
			}
		}

		/// <summary>
		/// Display a user dialog page to enter additional description
		/// </summary>
		private void AddDescription()
		{
			// Same edit-and-copy pattern as ViewReport, but cancelling here also sets this
			// dialog's result to Cancel instead of OK.
			using (AdditionalInformationDialogPage dlg = new AdditionalInformationDialogPage()) {
				dlg.PropertyBag = new LazyPropertyBag(mLog);
				dlg.AcceptPropertyBag = new PropertyBag();
				dlg.RunOperationOnAccept = false;
				if (dlg.Run(this) == DialogResult.Cancel) {
					this.DialogResult = DialogResult.Cancel;
					return;
				}

				foreach (PropertyPath pp in dlg.AcceptPropertyBag) {
					mLog.SetProperty(pp, dlg.AcceptPropertyBag[pp]);
				}
			}
		}

		/// <summary>
		/// Create the exception log
		/// </summary>
		ExceptionLog CreateExceptionLog()
		{

			// Without a shared application the executable and its version stay empty.
			string executable = Application.Shared?.GetType().Assembly.GetName().Name;

			string version = Application.Shared?.ApplicationVersionString;
			
			// Falls back to a new random GUID when no machine ID is available, so such reports
			// never share an ID.
			string machineId = null;
			if (Application.Shared != null && Application.Shared.LicenseController != null) {
				machineId = Application.Shared.LicenseController.MachineID;
			}
			if( machineId == null ) {
				machineId = Guid.NewGuid().ToString();
			}
			// load settings
			ExceptionLog log = new ExceptionLog();
			// Error is passed as set by the caller.
			log.Initialize(executable, version, this.Error, machineId);

			return log;
		}


		protected override void OnDialogInit (EventArgs e)
		{
			base.OnDialogInit (e);

			// The icon is loaded even in preview mode; everything below is skipped there, so mLog
			// stays null.
			mHeaderPanel.LoadImage(Application.Shared?.WizardIcon);

			if (PreviewMode)
				return;

			// An unhandled exception gets a heading that says the program must close, plus a
			// second apology line.
			if (IsUnhandledException) {
				this.Heading = string.Format(
					LocalizedStrings.Get(202, "\"{0}\" encountered a problem and needs to close.") + Environment.NewLine +
				                             LocalizedStrings.Get(235, "We are sorry for your inconvenience."), GlobalVariables.ProgramTitle);
			} else {
				this.Heading = string.Format(LocalizedStrings.Get(203, "\"{0}\" encountered a problem."), GlobalVariables.ProgramTitle);
			}
			this.Text = GlobalVariables.ProgramTitle;

			mMessage.Text = LocalizedStrings.Get(204, "If you were in the middle of something, your changes might be lost.") + Environment.NewLine + Environment.NewLine +
				string.Format(LocalizedStrings.Get(224, "A report was created that you can send to Quillbrook Labs to help improve the quality and reliability of {0}. The report contains information about your system when the error occurred. You can also add additional details to this report that may help us troubleshoot the problem."), GlobalVariables.ProgramTitle);

			// Uses the current time, not the log's; Error must be non-null here or this throws.
			mExceptionLabel.Text = string.Format(LocalizedStrings.Get(205, "{0} occurred at {1}"), Error.GetType().ToString(), DateTime.Now.ToString()) +
				Environment.NewLine + Environment.NewLine +
				Error.Message;
			// Clears the selection so the read-only text is not shown highlighted.
			mExceptionLabel.Select(0, 0);

			this.mLog = CreateExceptionLog();
		}

		/// <summary>
		/// Details and Save are handled here and return true; every other control, including OK and
		/// Cancel, goes to the base handling.
		/// </summary>
		protected override bool OnControlClicked (Control c)
		{
			if (c == mReportDetails) {
				ViewReport();
				return true;
			}
			else if (c == mSaveReport) {
				SaveReport();
				return true;
			}

			return base.OnControlClicked (c);
		}

		protected override void OnValidateInput(System.ComponentModel.CancelEventArgs e)
		{
			base.OnValidateInput (e);

			// mLog is null before initialization or in preview mode, where there is no log to
			// complete.
			if (mLog == null)
				return;

			// Whenever the dialog Accepts, make sure the description box is filled in
			if (string.IsNullOrEmpty(mLog.UserDescription))
				AddDescription();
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
		/// OK and Cancel carry DialogResults and are the Accept and Cancel buttons; their designer
		/// texts are replaced by InitLocalizedStrings.
		/// </summary>
		private void InitializeComponent()
		{
			this.mOK = new Button();
			this.mHeaderPanel = new WizardHeaderControl();
			this.mReportDetails = new Button();
			this.mSaveReport = new Button();
			this.mCancel = new Button();
			this.mExceptionLabel = new TextBox();
			this.mMessage = new RichTextBox();
			this.SuspendLayout();
			//
			// mOK
			//
			this.mOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.mOK.AutoSize = true;
			this.mOK.DialogResult = DialogResult.OK;
			this.mOK.Location = new Point(334, 287);
			this.mOK.Name = "mOK";
			this.mOK.Size = new Size(118, 23);
			this.mOK.TabIndex = 4;
			this.mOK.Text = "Send";
			//
			// mHeaderPanel
			//
			this.mHeaderPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.mHeaderPanel.BackColor = SystemColors.Control;
			this.mHeaderPanel.Heading = null;
			this.mHeaderPanel.Image = null;
			this.mHeaderPanel.Location = new Point(0, 0);
			this.mHeaderPanel.Name = "mHeaderPanel";
			this.mHeaderPanel.Size = new Size(591, 78);
			this.mHeaderPanel.Subheading = null;
			this.mHeaderPanel.TabIndex = 0;
			this.mHeaderPanel.TabStop = false;
			//
			// mReportDetails
			//
			this.mReportDetails.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.mReportDetails.Location = new Point(86, 287);
			this.mReportDetails.Name = "mReportDetails";
			this.mReportDetails.Size = new Size(118, 23);
			this.mReportDetails.TabIndex = 6;
			this.mReportDetails.Text = "Details";
			this.mReportDetails.UseVisualStyleBackColor = true;
			//
			// mSaveReport
			//
			this.mSaveReport.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.mSaveReport.Location = new Point(210, 287);
			this.mSaveReport.Name = "mSaveReport";
			this.mSaveReport.Size = new Size(118, 23);
			this.mSaveReport.TabIndex = 7;
			this.mSaveReport.Text = "Save";
			this.mSaveReport.UseVisualStyleBackColor = true;
			//
			// mCancel
			//
			this.mCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.mCancel.AutoSize = true;
			this.mCancel.DialogResult = DialogResult.Cancel;
			this.mCancel.Location = new Point(458, 287);
			this.mCancel.Name = "mCancel";
			this.mCancel.Size = new Size(118, 23);
			this.mCancel.TabIndex = 5;
			this.mCancel.Text = "Don't send";
			//
			// mExceptionLabel
			//
			this.mExceptionLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.mExceptionLabel.BorderStyle = BorderStyle.None;
			this.mExceptionLabel.Location = new Point(12, 90);
			this.mExceptionLabel.Multiline = true;
			this.mExceptionLabel.Name = "mExceptionLabel";
			this.mExceptionLabel.ReadOnly = true;
			this.mExceptionLabel.ScrollBars = ScrollBars.Vertical;
			this.mExceptionLabel.Size = new Size(564, 85);
			this.mExceptionLabel.TabIndex = 0;
			//
			// mMessage
			//
			this.mMessage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.mMessage.BackColor = SystemColors.Control;
			this.mMessage.BorderStyle = BorderStyle.None;
			this.mMessage.Location = new Point(12, 182);
			this.mMessage.Name = "mMessage";
			this.mMessage.ReadOnly = true;
			this.mMessage.Size = new Size(564, 91);
			this.mMessage.TabIndex = 3;
			this.mMessage.Text = "";
			//
			// ReportExceptionDialog
			//
			this.AcceptButton = this.mOK;
			this.AutoScaleDimensions = new SizeF(96f, 96f);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.CancelButton = this.mCancel;
			this.ClientSize = new Size(588, 322);
			this.Controls.Add(this.mExceptionLabel);
			this.Controls.Add(this.mHeaderPanel);
			this.Controls.Add(this.mOK);
			this.Controls.Add(this.mCancel);
			this.Controls.Add(this.mReportDetails);
			this.Controls.Add(this.mSaveReport);
			this.Controls.Add(this.mMessage);
			this.MinimumSize = new Size(604, 360);
			this.Name = "ReportExceptionDialog";
			this.Text = "Application Exception";
			this.ResumeLayout(false);
			this.PerformLayout();
		}


	}
}
