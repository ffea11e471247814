/*
 * Round-trips an ExceptionLog through an XML file and checks that its fields and property paths
 * survive. It then checks that IsValidLogFile rejects a document whose root lacks the protocol
 * attribute or has another name.
 */
using System;
using System.IO;
using TELTATRO.CoreKit;
using TELTATRO.ExceptionReportingKit;
using Xunit;

public class ExceptionLogTests
{
	[Fact]
	public void SavedLogLoadsWithItsFieldsAndPaths()
	{
		ExceptionLog log = new ExceptionLog();
		try {
			throw new InvalidOperationException("broken");
		} catch (Exception ex) {
			log.Initialize("Host", "1.2.3.4", ex, "machine-7");
		}
		log.SetProperty(new PropertyPath("prop/FirstName"), "Ada");
		// MachineID comes from Initialize, and the checks after loading expect this set to leave
		// it unchanged.
		log.SetProperty(new PropertyPath("prop/MachineID"), "ignored");
		log.UserEmail = "ada@example.com";
		// A fresh GUID name keeps runs from reading each other's file.
		string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
		log.Save(new Url(file));

		ExceptionLog loaded = new ExceptionLog();
		loaded.Load(new Url(file));
		// The file is deleted before the assertions, so a failing check still leaves nothing
		// behind.
		File.Delete(file);

		Assert.True(loaded.IsValidLogFile());
		Assert.Equal(1, loaded.LogProtocol);
		Assert.Equal("Host", loaded.Executable);
		Assert.Equal("1.2.3.4", loaded.ExecutableVersion);
		Assert.Equal(typeof(InvalidOperationException).FullName, loaded.ExceptionType);
		Assert.Equal("broken", loaded.ExceptionMessage);
		Assert.Contains(nameof(SavedLogLoadsWithItsFieldsAndPaths), loaded.ExceptionStackTrace);
		Assert.Equal(Environment.OSVersion.ToString(), loaded.OSVersion);
		// This compares against the unsaved log, so the date must survive the trip through text.
		Assert.Equal(log.LocalDate, loaded.LocalDate);
		Assert.Equal("Ada", loaded.TryGetProperty(new PropertyPath("prop/FirstName"), null));
		Assert.Equal("ada@example.com", loaded.TryGetProperty(new PropertyPath("prop/Email"), null));
		Assert.Equal("machine-7", loaded.TryGetProperty(new PropertyPath("prop/MachineID"), null));
		// An unknown prefix or name should yield the given default.
		Assert.Equal("none", loaded.TryGetProperty(new PropertyPath("other/FirstName"), "none"));
		Assert.Equal("none", loaded.TryGetProperty(new PropertyPath("prop/Unknown"), "none"));
	}

	[Fact]
	public void OtherRootOrMissingProtocolIsNoLogFile()
	{
		ExceptionLog log = new ExceptionLog();
		// prop/RawXml is expected to return the log's live document, so editing it changes what
		// IsValidLogFile sees.
		System.Xml.XmlDocument doc = (System.Xml.XmlDocument)log.TryGetProperty(new PropertyPath("prop/RawXml"), null);
		doc.DocumentElement.RemoveAttribute("protocol");
		Assert.False(log.IsValidLogFile());

		doc.LoadXml("<OtherLog protocol=\"1\" />");
		Assert.False(log.IsValidLogFile());
	}
}
