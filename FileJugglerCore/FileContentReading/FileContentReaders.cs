/*
 * Turns a file into plain text so that its contents can be searched. ForFile picks a reader by
 * extension, and each reader's ReadContent opens the file again on every call and returns all its
 * text as one string. Plain text goes through File.ReadAllText. Word documents are read by
 * streaming the main XML part out of the zip package. PDFs are handed to PdfPig page by page.
 * Readers hold only the FileInfo and cache nothing, and errors from opening or parsing pass to the
 * caller.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml;
using UglyToad.PdfPig;
using UglyToad.PdfPig.DocumentLayoutAnalysis.TextExtractor;

namespace FileJugglerCore.FileContentReading
{
    /// <summary>
    /// Reads the text of a file.
    /// </summary>
    public abstract class FileContentReader
    {
        protected FileContentReader(FileInfo file)
        {
            File = file;
        }

        public FileInfo File { get; }

        public abstract string ReadContent();

        /// <summary>
        /// The reader for the file's extension: .pdf, .docx, and plain text for every other file.
        /// </summary>
        public static FileContentReader ForFile(string fileName)
        {
            var file = new FileInfo(fileName);
            // Extension includes the dot and is lower-cased here, so "REPORT.PDF" gets the PDF
            // reader. A name without an extension gives "" and falls to the text reader.
            switch (file.Extension.ToLowerInvariant())
            {
                case ".pdf":
                    return new PdfContentReader(file);
                case ".docx":
                    return new DocxContentReader(file);
                default:
                    return new TextFileContentReader(file);
            }
        }
    }

    /// <summary>
    /// Reads a text file; its encoding is taken from a byte order mark, else UTF-8.
    /// </summary>
    public class TextFileContentReader : FileContentReader
    {
        public TextFileContentReader(FileInfo file)
            : base(file)
        {
        }

        public override string ReadContent()
        {
            return System.IO.File.ReadAllText(File.FullName);
        }
    }

    /// <summary>
    /// Reads the text of a Word document: the text runs of word/document.xml, one line a paragraph.
    /// </summary>
    public class DocxContentReader : FileContentReader
    {
        private const string WordNamespace = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        public DocxContentReader(FileInfo file)
            : base(file)
        {
        }

        public override string ReadContent()
        {
            // The archive is created without leaveOpen, so disposing it also closes the file
            // stream opened here.
            using (var archive = new ZipArchive(System.IO.File.OpenRead(File.FullName), ZipArchiveMode.Read))
            {
                var entry = archive.GetEntry("word/document.xml");
                if (entry == null)
                {
                    throw new InvalidDataException(File.Name + " is not a Word document.");
                }

                var text = new StringBuilder();
                // True only while inside a w:t element; text anywhere else in the document part is
                // skipped.
                bool inText = false;
                using (var reader = XmlReader.Create(entry.Open()))
                {
                    while (reader.Read())
                    {
                        // Only elements in the WordprocessingML namespace count, so elements named
                        // t or p from other namespaces are ignored.
                        bool isWord = reader.NamespaceURI == WordNamespace;
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                if (isWord && reader.LocalName == "t")
                                {
                                    // A self-closing w:t produces no EndElement, so inText stays
                                    // false rather than waiting for a close that never comes.
                                    inText = !reader.IsEmptyElement;
                                }
                                else if (isWord && reader.LocalName == "p" && reader.IsEmptyElement)
                                {
                                    // A self-closing w:p also has no EndElement, so the empty
                                    // paragraph gets its line break here.
                                    text.Append(Environment.NewLine);
                                }
                                break;
                            case XmlNodeType.EndElement:
                                if (isWord && reader.LocalName == "t")
                                {
                                    inText = false;
                                }
                                else if (isWord && reader.LocalName == "p")
                                {
                                    // Each closed paragraph ends a line: paragraphs "A" and "B"
                                    // give "A\r\nB\r\n" before the final trim on Windows.
                                    text.Append(Environment.NewLine);
                                }
                                break;
                            case XmlNodeType.Text:
                            // Whitespace nodes are kept, so spaces a w:t holds on their own are
                            // not lost.
                            case XmlNodeType.Whitespace:
                            case XmlNodeType.SignificantWhitespace:
                                if (inText)
                                {
                                    text.Append(reader.Value);
                                }
                                break;
                        }
                    }
                }
                // Trailing breaks are removed, so "A\r\nB\r\n" becomes "A\r\nB", and empty
                // paragraphs at the end vanish too.
                return text.ToString().TrimEnd('\r', '\n');
            }
        }
    }

    /// <summary>
    /// Reads the text of a PDF, page after page, in the order it is drawn.
    /// </summary>
    public class PdfContentReader : FileContentReader
    {
        public PdfContentReader(FileInfo file)
            : base(file)
        {
        }

        public override string ReadContent()
        {
            using (var document = PdfDocument.Open(File.FullName))
            {
                // Pages are joined with one newline each, so a page without text still leaves an
                // empty line between its neighbours.
                return string.Join(Environment.NewLine, document.GetPages().Select(page => ContentOrderTextExtractor.GetText(page)));
            }
        }
    }
}
