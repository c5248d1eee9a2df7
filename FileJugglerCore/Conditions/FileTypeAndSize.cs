using System.IO;
using FileJugglerCore.FileSystem;

namespace FileJugglerCore.Conditions
{
    public enum FileTypeExpressions
    {
        Is,
        IsNot
    }

    /// <summary>
    /// Tests the kind of the file, known from its extension.
    /// </summary>
    public class FileType : BaseCondition
    {
        public FileTypeExpressions FileTypeExpression { get; set; }

        public FileTypes FileTypeSelected { get; set; }

        public override bool Evaluate(RuleFileInformation file)
        {
            bool isType = FileSystem.FileType.GetFileType(Path.GetExtension(file.FullName)) == FileTypeSelected;
            return FileTypeExpression == FileTypeExpressions.Is ? isType : !isType;
        }
    }

    public enum FileSizeExpression
    {
        Larger,
        Smaller
    }

    /// <summary>
    /// Units of 1024.
    /// </summary>
    public enum FileSizeUnit
    {
        Bytes,
        Kb,
        Mb,
        Gb
    }

    /// <summary>
    /// Tests whether the file is larger or smaller than a size.
    /// </summary>
    public class FileSize : BaseCondition
    {
        public FileSizeExpression ExpressionType { get; set; }

        public FileSizeUnit Unit { get; set; }

        public int Size { get; set; }

        public override bool Evaluate(RuleFileInformation file)
        {
            long bytes = Size * (1L << (10 * (int)Unit));
            return ExpressionType == FileSizeExpression.Larger ? file.Length > bytes : file.Length < bytes;
        }
    }
}
