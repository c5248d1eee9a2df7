/*
 * Shows a sample document's text in a rich text box and highlights where the variable's regex
 * pattern matches it, with the captured part in a stronger color. The text comes either from a
 * chosen PDF, DOCX or plain-text file or from typing into the box. Both paths store it in
 * filePreviewContent and call UpdatePreview. UpdatePreview runs the view model's extraction on
 * that text, colors the match and capture through ColorizeBoth, and puts the result or a syntax
 * error in the summary. GetPointerAtIndex turns the view model's character offsets into document
 * positions.
 */
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using FileJuggler.ViewModels.Variables;
using FileJugglerCore.FileContentReading;
using FileJugglerCore.Variables.FileContents;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace FileJuggler.Controls.Variables
{
	/// <summary>
	/// Interaction logic for FileContentsVariablePreviewWindow.xaml
	/// </summary>
	public partial class FileContentsVariablePreviewWindow : Window
	{
		private readonly FileContentsRegexVariableBaseViewModel fileContentsRegexVariableBaseViewModel;
		/// <summary>
		/// Plain text the pattern runs against; the view model reports match and capture indexes
		/// into this string.
		/// </summary>
		private string filePreviewContent;
		/// <summary>
		/// Re-entry guard for UpdatePreview, held true for the length of one refresh.
		/// </summary>
		private bool updatingPreview;

		public FileContentsVariablePreviewWindow(FileContentsRegexVariableBaseViewModel variableViewModel)
		{
			fileContentsRegexVariableBaseViewModel = variableViewModel;

			InitializeComponent();

			// Any change to the pattern view model redraws the highlighting, until the window closes.
			PropertyChangedEventHandler redraw = (sender, args) => UpdatePreview();
			variableViewModel.PropertyChanged += redraw;
			// Unsubscribing on Closed stops later view model changes from redrawing a window that
			// is already closed.
			Closed += (sender, args) => variableViewModel.PropertyChanged -= redraw;
		}

		private void OpenPreviewFileClick(object sender, RoutedEventArgs e)
		{
			var dialog = new CommonOpenFileDialog("Open preview file...");
			dialog.Filters.Add(new CommonFileDialogFilter("Compatible files", ".pdf, .docx, .txt"));

			var result = dialog.ShowDialog();

			if (result == CommonFileDialogResult.Ok &&
				File.Exists(dialog.FileName))
			{
				FileContentReader previewFileContentReader = null;

				var file = new FileInfo(dialog.FileName);
				// Lower-casing lets ".PDF" or ".Docx" pick the same reader; any other extension,
				// including .txt, falls to the plain-text reader.
				switch (file.Extension.ToLower())
				{
					case ".pdf":
						previewFileContentReader = new PdfContentReader(file);
						break;
					case ".docx":
						previewFileContentReader = new DocxContentReader(file);
						break;
					default:
						previewFileContentReader = new TextFileContentReader(file);
						break;
				}

				filePreviewContent = previewFileContentReader.ReadContent();

				var paragraph = new System.Windows.Documents.Paragraph();
				// The whole text goes in as one run of a single paragraph, so its characters line
				// up with the indexes GetPointerAtIndex counts.
				paragraph.Inlines.Add(filePreviewContent);
				PreviewRichTextBox.Document = new System.Windows.Documents.FlowDocument(paragraph);

				UpdatePreview();
			}
		}

		private void ColorizeBoth(FileContentsPreviewPosition positions)
		{
			var contentStart = PreviewRichTextBox.Document.ContentStart;
			var start = GetPointerAtIndex(contentStart, positions.MatchIndex);
			// The end position is start plus length: a match at index 10 with length 5 ends just
			// before character 15.
			var end = GetPointerAtIndex(contentStart, positions.MatchIndex + positions.MatchLength);

			TextPointer captureBegin = null;
			TextPointer captureEnd = null;
			// A capture is highlighted only when both its index and its length are known;
			// otherwise only the match is shaded.
			if (positions.CaptureIndex != null)
			{
				if (positions.CaptureLength != null)
				{
					captureBegin = GetPointerAtIndex(contentStart, positions.CaptureIndex.Value);
					captureEnd = GetPointerAtIndex(contentStart, positions.CaptureIndex.Value + positions.CaptureLength.Value);
				}
			}

			TextRange tr = new TextRange(start, end);
			tr.Select(start, end);
			// A faint, translucent black (alpha 25 of 255) shades the whole match.
			tr.ApplyPropertyValue(TextElement.BackgroundProperty, new SolidColorBrush(Color.FromArgb(25, 0, 0, 0)));

			if (captureBegin != null && captureEnd != null)
			{
				// The capture is colored after the match, so the opaque green wins where the two
				// overlap.
				tr.Select(captureBegin, captureEnd);
				tr.ApplyPropertyValue(TextElement.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 30, 185, 57)));
			}
		}

		/// <summary>
		/// Walks forward one symbol at a time and counts a step only when the symbol just behind
		/// the pointer is text, or at the very start, so paragraph and run boundaries do not use up
		/// the index. It stops at the requested count or at the last position, so an index past the
		/// end returns the last reachable position rather than null.
		/// </summary>
		private TextPointer GetPointerAtIndex(TextPointer start, int index)
		{
			TextPointer pointer = start;


			for (
					int currentPosition = 0;
					currentPosition < index && pointer != null;
					pointer = pointer.GetPositionAtOffset(1, LogicalDirection.Forward))
			{
				// Get the string context from the TextPointer location.
				TextPointerContext type = pointer.GetPointerContext(LogicalDirection.Backward);
				if (type == TextPointerContext.Text || type == TextPointerContext.None)
				{
					currentPosition++;
				}

				if (pointer.GetPositionAtOffset(1, LogicalDirection.Forward) == null)
				{
					break;
				}
			}

			return pointer;
		}

		public void UpdatePreview()
		{
			// Any PropertyChanged or text-change event fired while a refresh is running returns
			// here instead of starting a nested refresh.
			if (updatingPreview)
			{
				return;
			}
			updatingPreview = true;

			SummaryTextBlock.Text = "";

			
			var textRange = new TextRange(PreviewRichTextBox.Document.ContentStart, PreviewRichTextBox.Document.ContentEnd);
			// Stripping all formatting first removes the previous highlight, so only the current
			// match stays colored.
			textRange.ClearAllProperties();

			// Blank or whitespace-only text skips extraction and leaves the summary empty.
			if (!string.IsNullOrWhiteSpace(filePreviewContent))
			{
				fileContentsRegexVariableBaseViewModel.ExtractFromText(filePreviewContent);

				if (fileContentsRegexVariableBaseViewModel.PreviewPosition != null)
				{
					ColorizeBoth(fileContentsRegexVariableBaseViewModel.PreviewPosition);
				}

				if (fileContentsRegexVariableBaseViewModel.Content != null)
				{
					SummaryTextBlock.Text = fileContentsRegexVariableBaseViewModel.Content;
				}

				// Only the FileContentsRegexVariableViewModel subtype reports a syntax error;
				// because it is written last, it replaces any extracted content in the summary.
				if ((fileContentsRegexVariableBaseViewModel as FileContentsRegexVariableViewModel)?.SyntaxError != null)
				{
					SummaryTextBlock.Text = (fileContentsRegexVariableBaseViewModel as FileContentsRegexVariableViewModel).SyntaxError;
				}
			}

			updatingPreview = false;
		}

		private void PreviewBoxTextChanged(object sender, TextChangedEventArgs e)
		{
			// The content is rebuilt from scratch on every edit.
			this.filePreviewContent = "";

			// Iterate over the contents of the text box and collect its text into the preview content

			TextPointer pointer = PreviewRichTextBox.Document.ContentStart;
			
				
			while (pointer != null && pointer.CompareTo(PreviewRichTextBox.Document.ContentEnd) < 0)
			{
				TextPointerContext context = pointer.GetPointerContext(LogicalDirection.Forward);
				if (context == TextPointerContext.Text)
				{
					// Only text runs are appended, with nothing added between paragraphs, so
					// indexes into this string count the same characters GetPointerAtIndex counts.
					this.filePreviewContent += pointer.GetTextInRun(LogicalDirection.Forward);
				}
				pointer = pointer.GetNextContextPosition(LogicalDirection.Forward);
			}

			UpdatePreview();
		}
	}
}
