using System;
using System.IO;
using SharpCompress.Archives;
using SharpCompress.Archives.SevenZip;
using SharpCompress.Common;
using SharpCompress.Readers;

namespace FileJugglerCore.Actions
{
    /// <summary>
    /// Unpacks a zip, rar, 7z, tar or gz archive (a tar inside a gz too) into a new folder named
    /// after the archive, beside it: "name (2)" when "name" is taken. The archive stays.
    /// </summary>
    public class Extract : BaseAction
    {
        public override void Execute(RuleFileInformation file)
        {
            string archive = file.FullName;
            string name = Path.GetFileNameWithoutExtension(archive);
            if (name.EndsWith(".tar", StringComparison.OrdinalIgnoreCase))
            {
                name = name.Substring(0, name.Length - ".tar".Length);
            }
            string folder = FileTarget.FreePath(Path.Combine(Path.GetDirectoryName(archive), name));
            Directory.CreateDirectory(folder);

            try
            {
                var options = new ExtractionOptions { ExtractFullPath = true, Overwrite = true };
                if (SevenZipArchive.IsSevenZipFile(archive))
                {
                    // 7z needs the whole archive; the others are read as a stream.
                    using (var sevenZip = SevenZipArchive.Open(archive))
                    {
                        sevenZip.WriteToDirectory(folder, options);
                    }
                    return;
                }

                using (var stream = File.OpenRead(archive))
                using (var reader = ReaderFactory.Open(stream))
                {
                    while (reader.MoveToNextEntry())
                    {
                        if (reader.Entry.Key == null)
                        {
                            // A gz that does not hold the name of its file.
                            reader.WriteEntryToFile(Path.Combine(folder, name), options);
                        }
                        else
                        {
                            reader.WriteEntryToDirectory(folder, options);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Directory.Delete(folder, true);
                throw new IOException(Path.GetFileName(archive) + " could not be extracted: " + e.Message, e);
            }
        }
    }
}
