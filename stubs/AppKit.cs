// Stand-in for the maker's TELTATRO.AppKit library: only the members that this project calls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Win32;

using TELTATRO.CoreKit;

namespace TELTATRO.AppKit
{
	/// <summary>
	/// The base of each dialog and page: localized strings, init, clicks, validation, and the
	/// sync_a_b controls that show and accept the values at the path a/b.
	/// </summary>
	public class Dialog : Form
	{
		private bool mLocalized;
		private bool mInitialized;
		private PropertyBag mPropertyBag;
		private PropertyBag mAcceptPropertyBag;

		public PropertyBag PropertyBag {
			get { return mPropertyBag ?? PropertiesDialog?.PropertyBag; }
			set { mPropertyBag = value; }
		}

		public PropertyBag AcceptPropertyBag {
			get { return mAcceptPropertyBag ?? PropertiesDialog?.AcceptPropertyBag; }
			set { mAcceptPropertyBag = value; }
		}

		public bool RunOperationOnAccept { get; set; }

		public bool PreviewMode { get; set; }

		public string HelpSystemCSHID { get; set; }

		public virtual bool MacroIgnore { get; set; }

		/// <summary>
		/// The PropertiesDialog that hosts this page, else null.
		/// </summary>
		public PropertiesDialog PropertiesDialog { get; internal set; }

		/// <summary>
		/// This dialog's settings, kept between runs of the program.
		/// </summary>
		public RegistrySettings Registry {
			get { return new RegistrySettings(@"Software\TELTATRO\" + GetType().Name); }
		}

		public virtual void InitLocalizedStrings()
		{
		}

		public void AssureLocalizedStrings()
		{
			if (!mLocalized) {
				mLocalized = true;
				InitLocalizedStrings();
			}
		}

		public DialogResult Run(IWin32Window owner)
		{
			AssureLocalizedStrings();
			return ShowDialog(owner);
		}

		/// <summary>
		/// Runs OnDialogInit the first time the dialog or page is shown.
		/// </summary>
		internal void InitDialog()
		{
			if (mInitialized)
				return;
			mInitialized = true;
			HookButtons(this);
			OnDialogInit(EventArgs.Empty);
		}

		private void HookButtons(Control parent)
		{
			foreach (Control c in parent.Controls) {
				if (c is Button)
					c.Click += (sender, e) => OnControlClicked((Control)sender);
				else if (!(c is Dialog))
					HookButtons(c);
			}
		}

		/// <summary>
		/// Fills each sync_ control with the value at its path.
		/// </summary>
		protected virtual void OnDialogInit(EventArgs e)
		{
			if (PropertyBag == null)
				return;
			foreach (Control c in FindSyncControls(this))
				c.Text = Convert.ToString(PropertyBag[SyncPath(c)]);
		}

		/// <summary>
		/// Called for each click on a button of the dialog; true when the click was handled.
		/// </summary>
		protected virtual bool OnControlClicked(Control c)
		{
			return false;
		}

		/// <summary>
		/// Called when the dialog is accepted; e.Cancel keeps it open.
		/// </summary>
		protected virtual void OnValidateInput(CancelEventArgs e)
		{
		}

		internal void ValidateInput(CancelEventArgs e)
		{
			OnValidateInput(e);
		}

		/// <summary>
		/// Puts the value of each sync_ control that is not read-only into AcceptPropertyBag.
		/// </summary>
		internal virtual void AcceptValues()
		{
			if (!mInitialized || AcceptPropertyBag == null)
				return;
			foreach (Control c in FindSyncControls(this)) {
				if (!(c is TextBoxBase box && box.ReadOnly))
					AcceptPropertyBag[SyncPath(c)] = c.Text;
			}
		}

		private static System.Collections.Generic.IEnumerable<Control> FindSyncControls(Control parent)
		{
			foreach (Control c in parent.Controls) {
				if (c.Name.StartsWith("sync_"))
					yield return c;
				else if (!(c is Dialog))
					foreach (Control child in FindSyncControls(c))
						yield return child;
			}
		}

		private static PropertyPath SyncPath(Control c)
		{
			return new PropertyPath(c.Name.Substring(5).Replace('_', '/'));
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (TopLevel)
				InitDialog();
		}

		/// <summary>
		/// On accept, OnValidateInput runs: a cancel keeps the dialog open; otherwise, unless it turned
		/// the result into another one, the values go into AcceptPropertyBag.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (e.Cancel || DialogResult != DialogResult.OK)
				return;
			CancelEventArgs validate = new CancelEventArgs();
			OnValidateInput(validate);
			if (validate.Cancel) {
				e.Cancel = true;
				DialogResult = DialogResult.None;
			} else if (DialogResult == DialogResult.OK) {
				AcceptValues();
			}
		}

		/// <summary>
		/// True for a well-formed address (or a list of them when allowList); otherwise shows the
		/// message, focuses the box and returns false. An empty box passes when allowEmpty.
		/// </summary>
		public bool ValidateEmailAddress(TextBox box, bool allowEmpty, string message, bool allowList)
		{
			string text = box.Text.Trim();
			bool valid = text.Length == 0 ? allowEmpty : Array.TrueForAll(allowList ? text.Split(';', ',') : new[] { text },
				address => Regex.IsMatch(address.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$"));
			if (valid)
				return true;
			MessageBox.Show(box.FindForm(), message);
			box.Focus();
			return false;
		}
	}

	/// <summary>
	/// A dialog's settings in the current user's registry.
	/// </summary>
	public class RegistrySettings
	{
		private string mKey;

		internal RegistrySettings(string key)
		{
			mKey = key;
		}

		public string GetString(string name, string def)
		{
			using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(mKey))
				return key?.GetValue(name) as string ?? def;
		}

		public void Set(string name, string value)
		{
			using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(mKey))
				key.SetValue(name, value);
		}
	}

	/// <summary>
	/// A dialog with one tab per page, OK and Cancel.
	/// </summary>
	public class PropertiesDialog : Dialog
	{
		private TabControl mTabs;
		private Button mOK;
		private Button mCancel;

		public PropertiesDialog()
		{
			InitializeComponent();
		}

		public override void InitLocalizedStrings()
		{
			mOK.Text = LocalizedStrings.Get(1, "OK");
			mCancel.Text = LocalizedStrings.Get(2, "Cancel");
		}

		/// <summary>
		/// Puts the page into a new tab titled with its localized text, else name.
		/// </summary>
		public void AddPage(Dialog page, string name)
		{
			page.AssureLocalizedStrings();
			page.PropertiesDialog = this;
			page.TopLevel = false;
			page.FormBorderStyle = FormBorderStyle.None;
			page.Dock = DockStyle.Fill;
			page.MinimumSize = Size.Empty;
			TabPage tab = new TabPage(string.IsNullOrEmpty(page.Text) ? name : page.Text);
			tab.Controls.Add(page);
			page.Visible = true;
			mTabs.TabPages.Add(tab);
		}

		private Dialog PageAt(int index)
		{
			return (Dialog)mTabs.TabPages[index].Controls[0];
		}

		/// <summary>
		/// Mono's ShowDialog disables every other open form, the pages too, so they are enabled again.
		/// </summary>
		protected override void OnDialogInit(EventArgs e)
		{
			base.OnDialogInit(e);
			for (int i = 0; i < mTabs.TabPages.Count; i++)
				PageAt(i).Enabled = true;
			mTabs_SelectedIndexChanged(this, e);
		}

		/// <summary>
		/// A page is initialized when it is first opened.
		/// </summary>
		void mTabs_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (mTabs.SelectedIndex >= 0)
				PageAt(mTabs.SelectedIndex).InitDialog();
		}

		/// <summary>
		/// Each page validates; one that cancels keeps the dialog open on that page.
		/// </summary>
		protected override void OnValidateInput(CancelEventArgs e)
		{
			for (int i = 0; i < mTabs.TabPages.Count && !e.Cancel; i++) {
				PageAt(i).ValidateInput(e);
				if (e.Cancel)
					mTabs.SelectedIndex = i;
			}
		}

		internal override void AcceptValues()
		{
			for (int i = 0; i < mTabs.TabPages.Count; i++)
				PageAt(i).AcceptValues();
		}

		private void InitializeComponent()
		{
			this.mTabs = new TabControl();
			this.mOK = new Button();
			this.mCancel = new Button();
			this.SuspendLayout();
			//
			// mTabs
			//
			this.mTabs.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.mTabs.Location = new Point(8, 8);
			this.mTabs.Name = "mTabs";
			this.mTabs.Size = new Size(546, 425);
			this.mTabs.TabIndex = 0;
			this.mTabs.SelectedIndexChanged += new EventHandler(this.mTabs_SelectedIndexChanged);
			//
			// mOK
			//
			this.mOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.mOK.DialogResult = DialogResult.OK;
			this.mOK.Location = new Point(398, 441);
			this.mOK.Name = "mOK";
			this.mOK.Size = new Size(75, 23);
			this.mOK.TabIndex = 1;
			this.mOK.Text = "OK";
			//
			// mCancel
			//
			this.mCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.mCancel.DialogResult = DialogResult.Cancel;
			this.mCancel.Location = new Point(479, 441);
			this.mCancel.Name = "mCancel";
			this.mCancel.Size = new Size(75, 23);
			this.mCancel.TabIndex = 2;
			this.mCancel.Text = "Cancel";
			//
			// PropertiesDialog
			//
			this.AcceptButton = this.mOK;
			this.CancelButton = this.mCancel;
			this.ClientSize = new Size(562, 472);
			this.Controls.Add(this.mTabs);
			this.Controls.Add(this.mOK);
			this.Controls.Add(this.mCancel);
			this.Name = "PropertiesDialog";
			this.ResumeLayout(false);
		}
	}

	/// <summary>
	/// A header that shows a bold heading, a subheading and an image.
	/// </summary>
	public class WizardHeaderControl : UserControl
	{
		private Label mHeading = new Label();
		private Label mSubheading = new Label();
		private PictureBox mImage = new PictureBox();

		public WizardHeaderControl()
		{
			mImage.Dock = DockStyle.Right;
			mImage.SizeMode = PictureBoxSizeMode.Zoom;
			mSubheading.Dock = DockStyle.Fill;
			mHeading.Dock = DockStyle.Top;
			mHeading.AutoSize = true;
			mHeading.Font = new Font(Font, FontStyle.Bold);
			Controls.AddRange(new Control[] { mSubheading, mHeading, mImage });
		}

		public string Heading {
			get { return mHeading.Text; }
			set { mHeading.Text = value; }
		}

		public string Subheading {
			get { return mSubheading.Text; }
			set { mSubheading.Text = value; }
		}

		public Image Image {
			get { return mImage.Image; }
			set { mImage.Image = value; }
		}

		/// <summary>
		/// Sets the image; null shows none.
		/// </summary>
		public void LoadImage(Image image)
		{
			Image = image;
		}
	}

	/// <summary>
	/// The host program's application; the host creates its own subclass, which becomes Shared.
	/// </summary>
	public class Application
	{
		public Application()
		{
			Shared = this;
		}

		public static Application Shared { get; private set; }

		/// <summary>
		/// The version of the host's assembly.
		/// </summary>
		public string ApplicationVersionString {
			get { return GetType().Assembly.GetName().Version.ToString(); }
		}

		/// <summary>
		/// Null where the host has none.
		/// </summary>
		public LicenseController LicenseController { get; set; }

		public Image WizardIcon { get; set; }
	}

	/// <summary>
	/// Stand-in for the licence client: no key and no check; it only carries the machine ID that
	/// the host gives it.
	/// </summary>
	public class LicenseController
	{
		public LicenseController(string machineID)
		{
			MachineID = machineID;
		}

		public string MachineID { get; }
	}

	public static class GlobalVariables
	{
		/// <summary>
		/// The host program's title, set by the host.
		/// </summary>
		public static string ProgramTitle { get; set; }
	}

	public static class LocalizedStrings
	{
		/// <summary>
		/// The text in the user's language; no string tables ship, so the given text.
		/// </summary>
		public static string Get(int id, string text)
		{
			return text;
		}
	}
}
