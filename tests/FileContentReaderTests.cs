/*
 * Checks that FileContentReader.ForFile picks the reader that matches a file's extension, and that
 * each reader returns the same two lines of text. The theory writes a .txt, .docx or .pdf file
 * with the helpers below. It then splits the output on newlines, trims each line and drops empty
 * ones, so differences in line endings, spacing or blank paragraphs between formats do not affect
 * the result.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using FileJugglerCore.FileContentReading;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;
using Xunit;

namespace FileJuggler.Tests
{
    public class FileContentReaderTests
    {
        [Theory]
        [InlineData(".txt", typeof(TextFileContentReader))]
        [InlineData(".docx", typeof(DocxContentReader))]
        [InlineData(".pdf", typeof(PdfContentReader))]
        public void ReaderForTheExtensionReadsTheLines(string extension, Type readerType)
        {
            using (var folder = new TestFolder())
            {
                string path = folder.Combine("letter" + extension);
                switch (extension)
                {
                    case ".txt":
                        File.WriteAllText(path, "Dear Ann,\nSee you soon\n", Encoding.UTF8);
                        break;
                    case ".docx":
                        // The docx helper splits the first line across two runs, so the reader
                        // must join the runs of one paragraph without adding a separator.
                        WriteDocx(path, "Dear Ann,", "See you soon");
                        break;
                    case ".pdf":
                        WritePdf(path, "Dear Ann,", "See you soon");
                        break;
                }

                var reader = FileContentReader.ForFile(path);
                string[] lines = reader.ReadContent().Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();

                Assert.IsType(readerType, reader);
                Assert.Equal(new[] { "Dear Ann,", "See you soon" }, lines);
            }
        }

        /// <summary>
        /// A Word document of paragraphs, the first in two runs, with an empty paragraph between.
        /// </summary>
        internal static void WriteDocx(string path, string first, string second)
        {
            // Substring(0, 3) and Substring(3) split, for example, Dear Ann, into Dea and r Ann,.
            // The first line must be at least three characters long, or Substring throws.
            string body = "<w:p><w:r><w:t>" + first.Substring(0, 3) + "</w:t></w:r><w:r><w:t xml:space=\"preserve\">" + first.Substring(3) +
                          "</w:t></w:r></w:p><w:p/><w:p><w:r><w:t>" + second + "</w:t></w:r></w:p>";
            // The package holds only word/document.xml. The inner writer is disposed first, so the
            // entry is complete before the archive closes.
            using (var archive = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
            {
                using (var writer = new StreamWriter(archive.CreateEntry("word/document.xml").Open()))
                {
                    writer.Write("<?xml version=\"1.0\" encoding=\"UTF-8\"?><w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"><w:body>" +
                                 body + "</w:body></w:document>");
                }
            }
        }

        internal static void WritePdf(string path, params string[] lines)
        {
            var builder = new PdfDocumentBuilder();
            var font = builder.AddStandard14Font(Standard14Font.Helvetica);
            var page = builder.AddPage(PageSize.A4);
            for (int i = 0; i < lines.Length; i++)
            {
                // Each line sits 20 points below the previous one, starting at y = 700 (then 680),
                // because PDF y values grow upward.
                page.AddText(lines[i], 12, new PdfPoint(50, 700 - 20 * i), font);
            }
            File.WriteAllBytes(path, builder.Build());
        }
    }
}
