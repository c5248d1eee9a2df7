using System;
using System.IO;
using FileJugglerCore.Attributes;

namespace FileJugglerCore.Variables.FileNameAndPath
{
    /// <summary>
    /// The file's name without its extension.
    /// </summary>
    [ClassName("File name")]
    [ClassGroupName("File name and path")]
    [ClassOrder(1)]
    public class FileNameVariable : Variable
    {
        public FileNameVariable()
        {
            Id = new Guid("b9591f19-08d8-469b-b8d7-375032572899");
        }

        public override string GetValue(RuleFileInformation file)
        {
            return Path.GetFileNameWithoutExtension(file.FullName);
        }
    }

    /// <summary>
    /// The file's extension without its dot; empty for a file without one.
    /// </summary>
    [ClassName("File extension")]
    [ClassGroupName("File name and path")]
    [ClassOrder(2)]
    public class FileExtensionVariable : Variable
    {
        public FileExtensionVariable()
        {
            Id = new Guid("0ffb5fb4-2795-4789-8d7f-7b41ccbc97f2");
        }

        public override string GetValue(RuleFileInformation file)
        {
            return Path.GetExtension(file.FullName).TrimStart('.');
        }
    }
}
