/*
 * This edits a FileType condition by choosing an expression ("Is" or "Is not") and one of six file
 * categories from bound lists. The constructor fills both lists and preselects the entries that
 * match the condition. Each setter stores the chosen enum value into the condition, then raises
 * change so the owning tree node is notified. FileTypeItem and FileTypeExpressionsItems are simple
 * pairs of value and label for display.
 */
using System;
using System.Linq;
using FileJugglerCore.Conditions;
using FileJugglerCore.FileSystem;
using FileType = FileJugglerCore.Conditions.FileType;
using System.ComponentModel;

namespace FileJuggler.ViewModels.Conditions
{
    public class FileTypeViewModel : DescendantConditionViewModel
    {
        private FileType fileType = null;
        private FileTypeExpressionsItems fileTypeExpressionsItem;
        private FileTypeItem fileFileTypeItem;

        private BindingList<FileTypeExpressionsItems> fileTypeExpressionsItems = new BindingList<FileTypeExpressionsItems>();
        private BindingList<FileTypeItem> fileTypeItems = new BindingList<FileTypeItem>();

        public FileTypeViewModel(FileType condition, BaseConditionViewModel parentViewModel)
            : base(condition, parentViewModel)
        {
            this.fileType = condition;

            // Setup file expressions
            fileTypeExpressionsItems.Add(new FileTypeExpressionsItems() { Expression = FileTypeExpressions.Is, Name = "Is" });
            fileTypeExpressionsItems.Add(new FileTypeExpressionsItems() { Expression = FileTypeExpressions.IsNot, Name = "Is not" });
            // First throws InvalidOperationException when the condition's expression has no entry
            // in the list, so construction fails instead of leaving it unselected.
            this.fileTypeExpressionsItem = this.fileTypeExpressionsItems.First(x => x.Expression == this.fileType.FileTypeExpression);

            // Setup file type
            fileTypeItems.Add(new FileTypeItem() { Type = FileTypes.Audio, Name = "Audio" });
            fileTypeItems.Add(new FileTypeItem() { Type = FileTypes.Compressed, Name = "Compressed" });
            fileTypeItems.Add(new FileTypeItem() { Type = FileTypes.Document, Name = "Document" });
            fileTypeItems.Add(new FileTypeItem() { Type = FileTypes.Image, Name = "Image" });
            fileTypeItems.Add(new FileTypeItem() { Type = FileTypes.Video, Name = "Video" });
            fileTypeItems.Add(new FileTypeItem() { Type = FileTypes.DiskImage, Name = "Disk image" });
            // This works the same way for the category: a FileTypeSelected value outside the six
            // listed entries makes construction throw.
            this.fileFileTypeItem = this.fileTypeItems.First(x => x.Type == this.fileType.FileTypeSelected);
        }

        public BindingList<FileTypeExpressionsItems> FileTypeExpressionsItems
        {
            get
            {
                return this.fileTypeExpressionsItems;
            }
        }

        public FileTypeExpressionsItems FileTypeExpressionsItem
        {
            get
            {
                return this.fileTypeExpressionsItem;
            }

            set
            {
                this.fileTypeExpressionsItem = value;
                // The setter reads value.Expression without a null check, so it expects a non-null
                // item.
                this.fileType.FileTypeExpression = value.Expression;
                OnPropertyChanged("FileTypeExpressionsItem");
            }
        }

        public BindingList<FileTypeItem> FileTypeItems
        {
            get
            {
                return fileTypeItems;
            }
        }

        public FileTypeItem FileTypeSelected
        {
            get
            {
                return this.fileFileTypeItem;
            }

            set
            {
                this.fileFileTypeItem = value;
                // The condition stores only the enum value; the label lives only in this item.
                this.fileType.FileTypeSelected = value.Type;
                OnPropertyChanged("FileTypeSelected");
            }
        }
    }

    public class FileTypeItem
    {
        /// <summary>
        /// The name is fully qualified to the FileSystem enum, which is the same type the
        /// constructor assigns from FileTypes.
        /// </summary>
        public FileJugglerCore.FileSystem.FileTypes Type { get; set; }
        public string Name { get; set; }
    }

    public class FileTypeExpressionsItems
    {
        public FileTypeExpressions Expression { get; set; }
        public string Name { get; set; }
    }
}
