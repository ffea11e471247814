/*
 * Wraps an XmlDocument that holds one exception report: a root element carrying protocol,
 * executable, version and local date attributes, with OS, Exception and User child elements. The
 * parameterless constructor starts a bare root, and Initialize then fills the root attributes and
 * appends the three children from the running environment and a given exception. Getters look up
 * the child element on every read and return an empty string when it is absent, while the User
 * setters create that child on demand. Load and Save move the whole document to and from a URL,
 * and the property-path methods map "prop" names onto the same properties.
 */
using System;
using System.Xml;
using TELTATRO.CoreKit;
using TELTATRO.XmlKit;

namespace TELTATRO.ExceptionReportingKit
{
	public class ExceptionLog : IPropertyHolder {
		/// <summary>
		/// The only state; every property reads it directly, so replacing it in Load changes all
		/// later reads.
		/// </summary>
		private XmlDocument mDocument;

		internal XmlDocument Document {
			get { return mDocument; }
		}

		/// <summary>
		/// Protocol number stamped into new logs; LogProtocol passes it as the default when reading
		/// the stored attribute back.
		/// </summary>
		internal static int Protocol
		{
			get { return 1; }
		}

		public int LogProtocol
		{
			get { return mDocument.DocumentElement.GetAttributeInt("protocol", Protocol); }
		}

		/// <summary>
		/// Raw string form, used by IsValidLogFile to detect a missing protocol attribute, which
		/// LogProtocol cannot show because it supplies Protocol as a default.
		/// </summary>
		public string LogProtocolString
		{
			get { return mDocument.DocumentElement.GetAttributeString("protocol", string.Empty); }
		}

		public string Executable
		{
			get { return mDocument.DocumentElement.GetAttributeString("executable", string.Empty); }
		}

		public string ExecutableVersion
		{
			get { return mDocument.DocumentElement.GetAttributeString("executableVersion", string.Empty); }
		}

		public DateTime LocalDate
		{
			// The current time is passed as the default, so a log without localDate reports the
			// moment it was read.
			get { return mDocument.DocumentElement.GetAttributeDateTime("localDate", DateTime.Now); }
		}

		public string OSArch
		{
			get
			{
				var os = mDocument.DocumentElement.LookupChild("OS");
				if (os == null) { return string.Empty; }
				return os.GetAttributeString("arch", string.Empty);
			}
		}

		public string OSFrameworkVersion
		{
			get
			{
				var os = mDocument.DocumentElement.LookupChild("OS");
				if (os == null) { return string.Empty; }
				return os.GetAttributeString("frameworkVersion", string.Empty);
			}
		}

		/// <summary>
		/// AddOperatingSystemNode writes no platform attribute, so this only returns what a loaded
		/// document already carries.
		/// </summary>
		public string OSPlatform
		{
			get
			{
				var os = mDocument.DocumentElement.LookupChild("OS");
				if (os == null) { return string.Empty; }
				return os.GetAttributeString("platform", string.Empty);
			}
		}

		public string OSVersion
		{
			get
			{
				var os = mDocument.DocumentElement.LookupChild("OS");
				if (os == null) { return string.Empty; }
				return os.GetAttributeString("version", string.Empty);
			}
		}

		public string ExceptionType
		{
			get
			{
				var exception = mDocument.DocumentElement.LookupChild("Exception");
				if (exception == null) { return string.Empty; }
				return exception.GetAttributeString("type", string.Empty);
			}
		}

		public string ExceptionMessage
		{
			get
			{
				var exception = mDocument.DocumentElement.LookupChild("Exception");
				if (exception == null) { return string.Empty; }
				return exception.GetAttributeString("message", string.Empty);
			}
		}

		public string ExceptionStackTrace
		{
			get
			{
				var exception = mDocument.DocumentElement.LookupChild("Exception");
				if (exception == null) { return string.Empty; }
				return exception.GetAttributeString("stackTrace", string.Empty);
			}
		}

		public string ExceptionSource
		{
			get
			{
				var exception = mDocument.DocumentElement.LookupChild("Exception");
				if (exception == null) { return string.Empty; }
				return exception.GetAttributeString("source", string.Empty);
			}
		}

		public string UserFirstName
		{
			get
			{
				var user = mDocument.DocumentElement.LookupChild("User");
				if (user == null) { return string.Empty; }
				return user.GetAttributeString("firstname", string.Empty);
			}
			// Creating the User child when missing lets a caller set user fields on a log that was
			// never initialized.
			set
			{
				var user = mDocument.DocumentElement.LookupChild("User");
				if (user == null) { user = mDocument.DocumentElement.AddChild("User"); }
				user.SetAttributeString("firstname", value);
			}
		}

		public string UserLastName
		{
			get
			{
				var user = mDocument.DocumentElement.LookupChild("User");
				if (user == null) { return string.Empty; }
				return user.GetAttributeString("lastname", string.Empty);
			}
			set
			{
				var user = mDocument.DocumentElement.LookupChild("User");
				if (user == null) { user = mDocument.DocumentElement.AddChild("User"); }
				user.SetAttributeString("lastname", value);
			}
		}

		public string UserEmail
		{
			get
			{
				var user = mDocument.DocumentElement.LookupChild("User");
				if (user == null) { return string.Empty; }
				return user.GetAttributeString("email", string.Empty);
			}
			set
			{
				var user = mDocument.DocumentElement.LookupChild("User");
				if (user == null) { user = mDocument.DocumentElement.AddChild("User"); }
				user.SetAttributeString("email", value);
			}
		}

		public string UserDescription
		{
			get
			{
				var user = mDocument.DocumentElement.LookupChild("User");
				if (user == null) { return string.Empty; }
				return user.GetAttributeString("description", string.Empty);
			}
			set
			{
				var user = mDocument.DocumentElement.LookupChild("User");
				if (user == null) { user = mDocument.DocumentElement.AddChild("User"); }
				user.SetAttributeString("description", value);
			}
		}

		public string MachineID
		{
			get
			{
				var user = mDocument.DocumentElement.LookupChild("User");
				if (user == null) { return string.Empty; }
				return user.GetAttributeString("machineID", string.Empty);
			}
			set
			{
				var user = mDocument.DocumentElement.LookupChild("User");
				if (user == null) { user = mDocument.DocumentElement.AddChild("User"); }
				user.SetAttributeString("machineID", value);
			}
		}

		/// <summary>
		/// Builds a root with only the protocol attribute; the other root attributes and children
		/// come from Initialize.
		/// </summary>
		public ExceptionLog()
		{
			mDocument = new XmlDocument();
			mDocument.InnerXml = "<MadCapExceptionLog />";
			mDocument.DocumentElement.SetAttribute("protocol", Protocol);
		}

		/// <summary>
		/// Takes the document as given with no checks, so callers can use IsValidLogFile
		/// afterwards.
		/// </summary>
		public ExceptionLog(XmlDocument doc)
		{
			mDocument = doc;
		}

		/// <summary>
		/// Root attributes are written first, then the OS, Exception and User children in that
		/// order; exception must be non-null because AddExceptionNode dereferences it.
		/// </summary>
		public void Initialize(string executable, string executableVersion, Exception exception, string machineID)
		{
			mDocument.DocumentElement.SetAttribute("protocol", Protocol);
			mDocument.DocumentElement.SetAttribute("executable", executable);
			mDocument.DocumentElement.SetAttribute("executableVersion", executableVersion);
			mDocument.DocumentElement.SetAttribute("localDate", DateTime.Now);
			AddOperatingSystemNode();
			AddExceptionNode(exception);
			AddUserNode(machineID);
		}

		private void AddOperatingSystemNode()
		{
			var osNode = mDocument.DocumentElement.AddChild("OS");
			// Reflects the operating system's bitness, not the process: a 32-bit process on 64-bit
			// Windows still records "x64".
			osNode.SetAttribute("arch", Environment.Is64BitOperatingSystem ? "x64" : "x32");
			osNode.SetAttribute("frameworkVersion", Environment.Version.ToString());
			osNode.SetAttribute("version", Environment.OSVersion.ToString());
		}

		private void AddExceptionNode(Exception exception)
		{
			var exceptionNode = mDocument.DocumentElement.AddChild("Exception");
			// GetType().ToString() gives the full type name, for example
			// "System.InvalidOperationException".
			exceptionNode.SetAttribute("type", exception.GetType().ToString());
			exceptionNode.SetAttribute("message", exception.Message);
			// StackTrace and Source can be null for an exception that was never thrown.
			exceptionNode.SetAttribute("stackTrace", exception.StackTrace);
			exceptionNode.SetAttribute("source", exception.Source);
		}

		private void AddUserNode(string machineID)
		{
			var userNode = mDocument.DocumentElement.AddChild("User");
			userNode.SetAttribute("machineID", machineID);
		}

		/// <summary>
		/// The new document is parsed into a local first and assigned only afterwards, so a load
		/// that throws leaves the previous document in place.
		/// </summary>
		public void Load(IUrl path)
		{
			XmlDocument doc = new XmlDocument();
			XmlDocumentWrapper.Load(doc, path);
			mDocument = doc;
		}

		public void Save(IUrl path)
		{
			XmlDocumentWrapper.Save(mDocument, path);
		}

		/// <summary>
		/// The first path segment must be "prop" and the second picks the field; for example
		/// prop/Email returns UserEmail, while an unknown or missing second segment returns
		/// defValue. "Time" yields a DateTime and "RawXml" the XmlDocument itself rather than text.
		/// </summary>
		public object TryGetProperty(PropertyPath path, object defValue) {
			if (path[0] != "prop") { return defValue; }

			var prop = path.TryGetAt(1);
			if (string.IsNullOrEmpty(prop)) { return defValue; }
			switch (prop) {
				case "FirstName": return UserFirstName;
				case "LastName": return UserLastName;
				case "Email": return UserEmail;
				case "Description": return UserDescription;
				case "Time": return LocalDate;
				case "ExceptionType": return ExceptionType;
				case "ExceptionSource": return ExceptionSource;
				case "ExceptionMessage": return ExceptionMessage;
				case "ExceptionStackTrace": return ExceptionStackTrace;
				case "RawXml": return mDocument;
				case "Executable": return Executable;
				case "ExeVersion": return ExecutableVersion;
				case "FrameworkVersion": return OSFrameworkVersion;
				case "OSVersion": return OSVersion;
				case "OSArch": return OSArch;
				case "MachineID": return MachineID;
				default: return defValue;
			}
		}

		/// <summary>
		/// Only the four user fields are writable; any other name is ignored. A non-string value
		/// becomes null through the as cast.
		/// </summary>
		public void SetProperty(PropertyPath path, object value) {
			if (path[0] != "prop") { return; }

			var prop = path.TryGetAt(1);
			if (string.IsNullOrEmpty(prop)) { return; }
			switch (prop) {
				case "FirstName": UserFirstName = value as string; break;
				case "LastName": UserLastName = value as string; break;
				case "Email": UserEmail = value as string; break;
				case "Description": UserDescription = value as string; break;
			}
		}

		public bool IsValidLogFile()
		{
			// The null check comes first so DocumentElement is never touched without a document;
			// the root name must equal the fixed name written by the constructor.
			if (mDocument == null || mDocument.DocumentElement.Name != "MadCapExceptionLog") { return false; }
			if (string.IsNullOrEmpty(LogProtocolString)) { return false; }
			return true;
		}
	}
}
