/*
 * Drives ReportExceptionDialog through real windows, using a timer that clicks buttons and fills
 * fields. The tests then check the heading, the logged exception, the description prompt, the
 * Details pages and saving to a file. They share static state, such as the program title, the
 * shared application and the stored save folder, so they run one at a time. Each test builds its
 * host and dialog first, then hands Drive an ordered list of steps; Run returns once the last
 * window closes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.ExceptionReportingKit;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The host program's application.
/// </summary>
class TestHost : TELTATRO.AppKit.Application
{
}

/// <summary>
/// Runs ReportExceptionDialog as a host runs it, under Xvfb.
/// </summary>
public class ReportExceptionDialogTests
{
	/// <summary>
	/// Throwing and catching gives the exception a real stack trace before the dialog receives it.
	/// </summary>
	static ReportExceptionDialog NewDialog(bool unhandled = false)
	{
		GlobalVariables.ProgramTitle = "Test Program";
		ReportExceptionDialog dialog = new ReportExceptionDialog { IsUnhandledException = unhandled };
		try {
			throw new InvalidOperationException("broken");
		} catch (Exception ex) {
			dialog.Error = ex;
		}
		return dialog;
	}

	/// <summary>
	/// A timer drives the dialogs: each step gives an action for the newest open window, or null
	/// until that window opens. The action runs after the tick, since Mono's timer does not tick
	/// while its handler waits in a modal dialog. Stalled steps close every window.
	/// </summary>
	static DialogResult Drive(ReportExceptionDialog dialog, params Func<Form, Action>[] steps)
	{
		// Steps run strictly in order, and a step is removed only once it returns an action.
		Queue<Func<Form, Action>> queue = new Queue<Func<Form, Action>>(steps);
		int stalled = 0;
		using (Timer timer = new Timer { Interval = 100 }) {
			timer.Tick += (sender, e) => {
				// The last visible top-level form is taken as the window now on top.
				Form top = System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(f => f.TopLevel && f.Visible);
				Action act = top != null && queue.Count > 0 ? queue.Peek()(top) : null;
				if (act != null) {
					queue.Dequeue();
					stalled = 0;
					top.BeginInvoke(act);
				} else if (++stalled > 50) {
					foreach (Form f in System.Windows.Forms.Application.OpenForms.Cast<Form>().Reverse().ToList())
						f.Close();
				}
			};
			timer.Start();
			// Run blocks in its modal loop, where the timer keeps ticking.
			DialogResult result = dialog.Run(null);
			// A stall closes the windows with steps still queued, so this assertion fails the
			// test.
			Assert.Empty(queue);
			return result;
		}
	}

	/// <summary>
	/// A window of another type yields null, so the step waits for the right one.
	/// </summary>
	static Func<Form, Action> On<T>(Action<T> act) where T : Form
	{
		return f => f is T form ? () => act(form) : (Action)null;
	}

	static Control Find(Form form, string name)
	{
		// Nested controls are searched too, and a missing name throws instead of returning null.
		return form.Controls.Find(name, true)[0];
	}

	static void Click(Form form, string name)
	{
		((Button)Find(form, name)).PerformClick();
	}

	static void SelectPage(Form form, int index)
	{
		((TabControl)Find(form, "mTabs")).SelectedIndex = index;
	}

	[Theory]
	[InlineData(true, true)]
	[InlineData(false, true)]
	[InlineData(false, false)]
	public void ReportNamesTheProgramAndLogsTheExceptionThenDontSendCancels(bool unhandledWithLicense, bool withHost)
	{
		if (withHost)
			new TestHost { LicenseController = unhandledWithLicense ? new LicenseController("machine-7") : null };
		else
			typeof(TELTATRO.AppKit.Application).GetProperty("Shared").SetValue(null, null);
		ReportExceptionDialog dialog = NewDialog(unhandledWithLicense);

		Assert.Equal(DialogResult.Cancel, Drive(dialog, On<ReportExceptionDialog>(f => Click(f, "mCancel"))));

		Assert.StartsWith("\"Test Program\" encountered a problem", dialog.Heading);
		// Only the unhandled case should say that the program needs to close.
		Assert.Equal(unhandledWithLicense, dialog.Heading.Contains("needs to close"));
		ExceptionLog log = dialog.ExceptionLog;
		Assert.Equal(typeof(InvalidOperationException).FullName, log.ExceptionType);
		Assert.Equal("broken", log.ExceptionMessage);
		Assert.Equal(withHost ? typeof(TestHost).Assembly.GetName().Name : string.Empty, log.Executable);
		// With a license, the machine ID comes from it; otherwise any valid GUID is accepted.
		if (unhandledWithLicense)
			Assert.Equal("machine-7", log.MachineID);
		else
			Assert.True(Guid.TryParse(log.MachineID, out Guid id));
	}

	/// <summary>
	/// Clicking send must open the description page first, and that page's button decides the
	/// dialog's result.
	/// </summary>
	[Theory]
	[InlineData("mOK", DialogResult.OK)]
	[InlineData("mCancel", DialogResult.Cancel)]
	public void SendAsksForADescriptionFirst(string button, DialogResult expected)
	{
		new TestHost();
		ReportExceptionDialog dialog = NewDialog();
		DialogResult result = Drive(dialog,
			On<ReportExceptionDialog>(f => Click(f, "mOK")),
			On<AdditionalInformationDialogPage>(f => {
				Find(f, "sync_prop_Description").Text = "Clicked Save";
				Click(f, button);
			}));

		Assert.Equal(expected, result);
		// The description is checked only when the page was accepted.
		if (expected == DialogResult.OK)
			Assert.Equal("Clicked Save", dialog.ExceptionLog.UserDescription);
	}

	[Fact]
	public void DetailsShowsThePagesAndKeepsAcceptedEdits()
	{
		new TestHost();
		string type = null, executable = null, raw = null;
		bool enterKeepsTheDialog = false;
		ReportExceptionDialog dialog = NewDialog();
		DialogResult result = Drive(dialog,
			On<ReportExceptionDialog>(f => Click(f, "mReportDetails")),
			On<PropertiesDialog>(f => {
				type = Find(f, "sync_prop_ExceptionType").Text;
				SelectPage(f, 1);
				executable = Find(f, "sync_prop_Executable").Text;
				SelectPage(f, 3);
				raw = Find(f, "mRawXml").Text;
				SelectPage(f, 2);
				Find(f, "sync_prop_FirstName").Text = "Ada";
				Find(f, "sync_prop_Email").Text = "not an address";
				Find(f, "sync_prop_Description").Text = "Clicked Save";
				Find(f, "sync_prop_Description").Focus();
				// This is read while the description field has focus: no accept button means Enter
				// does not close the dialog.
				enterKeepsTheDialog = f.AcceptButton == null;
				Find(f, "sync_prop_Email").Focus();
				// Because the email is not an address, this OK is expected to leave the Details
				// dialog open with another window over it. The next step waits for that window and
				// closes it.
				Click(f, "mOK");
			}),
			f => f is PropertiesDialog ? null : (Action)f.Close,
			On<PropertiesDialog>(f => {
				// The corrected email is accepted, and the first name and description typed
				// earlier are expected to be kept with it.
				Find(f, "sync_prop_Email").Text = "ada@example.com";
				Click(f, "mOK");
			}),
			On<ReportExceptionDialog>(f => Click(f, "mReportDetails")),
			On<PropertiesDialog>(f => {
				SelectPage(f, 2);
				Find(f, "sync_prop_FirstName").Text = "Bob";
				// Cancel must discard this name change, so the final checks still expect the
				// earlier name.
				Click(f, "mCancel");
			}),
			On<ReportExceptionDialog>(f => Click(f, "mReportDetails")),
			On<PropertiesDialog>(f => Click(f, "mOK")),
			On<ReportExceptionDialog>(f => Click(f, "mOK")));

		Assert.Equal(DialogResult.OK, result);
		Assert.Equal(typeof(InvalidOperationException).FullName, type);
		Assert.True(enterKeepsTheDialog);
		Assert.Equal(typeof(TestHost).Assembly.GetName().Name, executable);
		Assert.StartsWith("<?xml", raw);
		// The raw XML is expected to be indented by two spaces, with Exception directly under the
		// root.
		Assert.Contains(Environment.NewLine + "  <Exception ", raw);
		Assert.Equal("Ada", dialog.ExceptionLog.UserFirstName);
		Assert.Equal("ada@example.com", dialog.ExceptionLog.UserEmail);
		Assert.Equal("Clicked Save", dialog.ExceptionLog.UserDescription);
	}

	[Fact]
	public void SaveWritesXmlInTheRememberedFolder()
	{
		new TestHost();
		string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		Directory.CreateDirectory(folder);
		ReportExceptionDialog dialog = NewDialog();
		// The folder is stored before Run, so the save dialog should open in it.
		dialog.Registry.Set("SaveCrashLogFolder", folder);
		string suggested = null;
		Drive(dialog,
			On<ReportExceptionDialog>(f => Click(f, "mSaveReport")),
			f => f is ReportExceptionDialog ? null : (Action)(() => {
				ComboBox name = f.Controls.OfType<ComboBox>().First(c => c.Text.EndsWith(".xml"));
				suggested = name.Text;
				name.Text = "report.txt";
				f.Controls.OfType<Button>().First(b => b.Text == "Save").PerformClick();
			}),
			On<ReportExceptionDialog>(f => Click(f, "mCancel")));

		Assert.StartsWith(typeof(TestHost).Assembly.GetName().Name + "_CrashLog_", suggested);
		ExceptionLog loaded = new ExceptionLog();
		// The name was typed as report.txt but is loaded as report.xml, so the save is expected to
		// force the .xml extension.
		loaded.Load(new Url(Path.Combine(folder, "report.xml")));
		Assert.True(loaded.IsValidLogFile());
		// A new dialog reads the folder back, showing that the choice is stored beyond this
		// instance.
		Assert.Equal(folder, new ReportExceptionDialog().Registry.GetString("SaveCrashLogFolder", null));
		Directory.Delete(folder, true);
	}
}
