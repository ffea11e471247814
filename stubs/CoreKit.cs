// Stand-in for the maker's TELTATRO.CoreKit library: only the members that this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace TELTATRO.CoreKit
{
	/// <summary>
	/// An object whose values can be read and written by property path.
	/// </summary>
	public interface IPropertyHolder
	{
		object TryGetProperty(PropertyPath path, object defValue);
		void SetProperty(PropertyPath path, object value);
	}

	/// <summary>
	/// A path of names such as "prop/FirstName"; two paths of the same names are equal.
	/// </summary>
	public class PropertyPath
	{
		private string[] mNames;

		public PropertyPath(string path)
		{
			mNames = path.Split('/');
		}

		public string this[int index] {
			get { return mNames[index]; }
		}

		/// <summary>
		/// The name at the index, or null past the end.
		/// </summary>
		public string TryGetAt(int index)
		{
			return index < mNames.Length ? mNames[index] : null;
		}

		public override bool Equals(object obj)
		{
			return obj is PropertyPath other && ToString() == other.ToString();
		}

		public override int GetHashCode()
		{
			return ToString().GetHashCode();
		}

		public override string ToString()
		{
			return string.Join("/", mNames);
		}
	}

	/// <summary>
	/// Values by property path; enumerates its paths.
	/// </summary>
	public class PropertyBag : IEnumerable
	{
		private Dictionary<PropertyPath, object> mValues = new Dictionary<PropertyPath, object>();

		public virtual object this[PropertyPath path] {
			get { return mValues.TryGetValue(path, out object value) ? value : null; }
			set { mValues[path] = value; }
		}

		protected bool Contains(PropertyPath path)
		{
			return mValues.ContainsKey(path);
		}

		public IEnumerator GetEnumerator()
		{
			return new List<PropertyPath>(mValues.Keys).GetEnumerator();
		}
	}

	/// <summary>
	/// A property bag that reads a path it does not hold from its holder, at the time it is read.
	/// </summary>
	public class LazyPropertyBag : PropertyBag
	{
		private IPropertyHolder mHolder;

		public LazyPropertyBag(IPropertyHolder holder)
		{
			mHolder = holder;
		}

		public override object this[PropertyPath path] {
			get { return Contains(path) ? base[path] : mHolder.TryGetProperty(path, null); }
			set { base[path] = value; }
		}
	}

	public interface IUrl
	{
		string ToFileSystemPath();
	}

	/// <summary>
	/// A file system path.
	/// </summary>
	public class Url : IUrl
	{
		private string mPath;

		public Url(string path)
		{
			mPath = path;
		}

		/// <summary>
		/// The user's documents folder.
		/// </summary>
		public static Url UserDocumentsPath {
			get { return new Url(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments)); }
		}

		/// <summary>
		/// The extension without its dot; setting it changes the path's extension.
		/// </summary>
		public string Extension {
			get { return Path.GetExtension(mPath).TrimStart('.'); }
			set { mPath = Path.ChangeExtension(mPath, value); }
		}

		public string ToFileSystemPath()
		{
			return mPath;
		}

		/// <summary>
		/// The folder that holds the file.
		/// </summary>
		public string ToFolderPath()
		{
			return Path.GetDirectoryName(mPath);
		}
	}

	public static class StringExtensions
	{
		public static bool EqualsIgnoreCase(this string text, string other)
		{
			return string.Equals(text, other, StringComparison.OrdinalIgnoreCase);
		}
	}
}
