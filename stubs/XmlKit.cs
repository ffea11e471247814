// Stand-in for the maker's TELTATRO.XmlKit library: only the members that this project calls.
using System;
using System.Xml;
using TELTATRO.CoreKit;

namespace TELTATRO.XmlKit
{
	/// <summary>
	/// Typed access to child elements and attributes.
	/// </summary>
	public static class XmlExtensions
	{
		/// <summary>
		/// The first child element of that name, or null.
		/// </summary>
		public static XmlElement LookupChild(this XmlElement element, string name)
		{
			return element[name];
		}

		public static XmlElement AddChild(this XmlElement element, string name)
		{
			return (XmlElement)element.AppendChild(element.OwnerDocument.CreateElement(name));
		}

		public static string GetAttributeString(this XmlElement element, string name, string def)
		{
			return element.HasAttribute(name) ? element.GetAttribute(name) : def;
		}

		public static int GetAttributeInt(this XmlElement element, string name, int def)
		{
			return int.TryParse(element.GetAttribute(name), out int value) ? value : def;
		}

		public static DateTime GetAttributeDateTime(this XmlElement element, string name, DateTime def)
		{
			try {
				return XmlConvert.ToDateTime(element.GetAttribute(name), XmlDateTimeSerializationMode.Local);
			} catch (FormatException) {
				return def;
			}
		}

		public static void SetAttributeString(this XmlElement element, string name, string value)
		{
			element.SetAttribute(name, value);
		}

		public static void SetAttribute(this XmlElement element, string name, int value)
		{
			element.SetAttribute(name, XmlConvert.ToString(value));
		}

		public static void SetAttribute(this XmlElement element, string name, DateTime value)
		{
			element.SetAttribute(name, XmlConvert.ToString(value, XmlDateTimeSerializationMode.RoundtripKind));
		}
	}

	/// <summary>
	/// Reads and writes XML documents at a url.
	/// </summary>
	public static class XmlDocumentWrapper
	{
		public static void Load(XmlDocument doc, IUrl url)
		{
			doc.Load(url.ToFileSystemPath());
		}

		public static void Save(XmlDocument doc, IUrl url)
		{
			doc.Save(url.ToFileSystemPath());
		}
	}
}
