/*
 * Shows the XML document of a log as indented, read-only text on a property page. The text is
 * built once, when the page is first opened.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using TELTATRO.CoreKit;
using TELTATRO.AppKit;

namespace TELTATRO.ExceptionReportingKit
{
	/// <summary>
	/// Property page showing the XML of an exception log.
	/// </summary>
	public class RawXmlDialogPage : Dialog
	{
		private System.ComponentModel.IContainer components;
		private TextBox mRawXml;

		public override void InitLocalizedStrings()
		{
			this.Text = LocalizedStrings.Get(234, "Raw");
		}

		public RawXmlDialogPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Shows the log's document ("prop/RawXml") as indented text.
		/// </summary>
		protected override void OnDialogInit(EventArgs e)
		{
			// The base fill of sync_ controls still runs; this page has none, so the box is set
			// only by the code below.
			base.OnDialogInit(e);

			// PropertyBag falls back to the hosting PropertiesDialog's bag. A missing bag, or a
			// value that is not an XmlDocument, leaves the box empty.
			XmlDocument doc = PropertyBag?[new PropertyPath("prop/RawXml")] as XmlDocument;
			if (doc == null)
				return;
			using (StringWriter text = new StringWriter())
			using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { Indent = true, NewLineChars = Environment.NewLine })) {
				doc.Save(writer);
				// Flush pushes the writer's buffered output into the StringWriter before its text
				// is read; without it the text could be cut short.
				writer.Flush();
				mRawXml.Text = text.ToString();
			}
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
			this.mRawXml = new TextBox();
			this.SuspendLayout();
			//
			// mRawXml
			//
			this.mRawXml.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.mRawXml.BorderStyle = BorderStyle.FixedSingle;
			this.mRawXml.Location = new Point(15, 11);
			this.mRawXml.Multiline = true;
			this.mRawXml.Name = "mRawXml";
			this.mRawXml.ReadOnly = true;
			this.mRawXml.ScrollBars = ScrollBars.Both;
			this.mRawXml.Size = new Size(500, 376);
			this.mRawXml.TabIndex = 0;
			this.mRawXml.WordWrap = false;
			//
			// RawXmlDialogPage
			//
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(530, 399);
			this.Controls.Add(this.mRawXml);
			this.MinimumSize = new Size(546, 437);
			this.Name = "RawXmlDialogPage";
			this.Text = "Raw";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
