/*
 * Builds the pick lists for two file conditions, size and file type, and maps the user's choice in
 * each list back onto the condition object. Each view model fills fixed BindingLists of label and
 * enum pairs at construction. It then finds the item matching the condition's stored value, so the
 * view opens with that entry selected. Setters keep the chosen item, copy its enum value onto the
 * condition and raise a change notification. The lists are not changed after construction, so only
 * the selected items and the size raise notifications.
 */
using System.ComponentModel;
using System.Linq;

namespace FileJuggler.ViewModels.Conditions
{
    using FileJugglerCore.Conditions;

    /// <summary>
    /// Compares the size of the file (larger than / smaller than) with a size and unit, i.e. 10Kb
    /// </summary>

    public class FileSizeVariableConditionViewModel : ConditionViewModel
    {
        /// <summary>
        /// The condition being edited; every setter writes into it.
        /// </summary>
        private readonly FileSizeVariableCondition fileSize;
      

        /// <summary>
        /// Selected entry; stays null when the condition's stored expression equals neither added
        /// item.
        /// </summary>
        private SizeExpressionTypeItem sizeExpressionTypeItem;
        private readonly BindingList<SizeExpressionTypeItem> sizeExpressionTypeItems = new BindingList<SizeExpressionTypeItem>();
       
        private FileSizeUnitItem sizeUnitItem;
        private readonly BindingList<FileSizeUnitItem> sizeUnitItems = new BindingList<FileSizeUnitItem>();

        public FileSizeVariableConditionViewModel(FileSizeVariableCondition condition, ConditionSwitcherViewModel parentConditionSwitcherViewModel)
                                                                                               : base(condition, parentConditionSwitcherViewModel)
        {
            fileSize = condition;
            // Both enumerations compare against fileSize, so they must run after it is assigned.
            EnumSizeExpressionTypes();
            EnumSizeUnits();
          
        }


        /// <summary>
        /// Adds the two choices, then selects the one equal to fileSize.ExpressionType. A loop is
        /// used instead of First, so an unmatched value leaves the selection null rather than
        /// throwing.
        /// </summary>
        private void EnumSizeExpressionTypes()
        {
          
            sizeExpressionTypeItems.Add(new SizeExpressionTypeItem { FileSizeExpression = FileSizeExpression.LargerThan, Name = "Larger than" });
            sizeExpressionTypeItems.Add(new SizeExpressionTypeItem { FileSizeExpression = FileSizeExpression.SmallerThan, Name = "Smaller than" });
            foreach (var item in sizeExpressionTypeItems)
            {
                if (item.FileSizeExpression == fileSize.ExpressionType)
                {
                    sizeExpressionTypeItem = item;
                }
            }
        }
        
        public BindingList<SizeExpressionTypeItem> SizeExpressionTypeItems
        {
            get { return sizeExpressionTypeItems; }
        }

        public SizeExpressionTypeItem SizeExpressionTypeItem
        {
            get
            {
                return sizeExpressionTypeItem;
            }
            set
            {
                sizeExpressionTypeItem = value;
                // The condition keeps only the enum; the item itself is held for the view's
                // selection.
                fileSize.ExpressionType = value.FileSizeExpression;
                OnPropertyChanged("SizeExpressionTypeItem");
            }
        }
        /// <summary>
        /// Adds four units in ascending order and selects the match; e.g. a condition stored with
        /// Megabytes selects the third item, labelled "Mb", and an unmatched unit leaves the
        /// selection null.
        /// </summary>
        private void EnumSizeUnits()
        {
            sizeUnitItems.Add(new FileSizeUnitItem { FileSizeUnit = FileJugglerCore.Conditions.FileSizeUnit.Bytes, Name = "Bytes"  });
            sizeUnitItems.Add(new FileSizeUnitItem { FileSizeUnit = FileJugglerCore.Conditions.FileSizeUnit.Kilobytes, Name = "Kb"  } );
            sizeUnitItems.Add(new FileSizeUnitItem { FileSizeUnit = FileJugglerCore.Conditions.FileSizeUnit.Megabytes, Name = "Mb"  } ); 
            sizeUnitItems.Add(new FileSizeUnitItem { FileSizeUnit = FileJugglerCore.Conditions.FileSizeUnit.Gigabytes, Name = "Gb" } ); 
            foreach (var item in sizeUnitItems)
            {
                if (item.FileSizeUnit == fileSize.Unit)
                {
                    sizeUnitItem = item;
                }
            }
        }
        
        public BindingList<FileSizeUnitItem> FileSizeUnitItems
        {
            get { return sizeUnitItems; }
        }

        public FileSizeUnitItem FileSizeUnitItem
        {
            get
            {
                return sizeUnitItem;
            }
            set
            {
                sizeUnitItem = value;
                // The unit is stored apart from Size, so changing it rescales nothing; 10 with
                // "Kb" becomes 10 with "Mb".
                fileSize.Unit = value.FileSizeUnit;
                OnPropertyChanged("FileSizeUnitItem");
            }
        }

        /// <summary>
        /// Number paired with the selected unit, e.g. 10 with "Kb"; it is stored on the condition
        /// as entered.
        /// </summary>
        public int Size
        {
            get
            {
                return (fileSize.Size);
            }

            set
            {
                fileSize.Size = value;
                OnPropertyChanged("Size");
            }
        }

    }

    /// <summary>
    /// Compares the filetype of the current file i.e. is/is not image|video|document..etc
    /// </summary>

    public class FileTypeVariableConditionViewModel : ConditionViewModel
    {

        /// <summary>
        /// The condition being edited; the two selection setters write into it.
        /// </summary>
        private readonly FileJugglerCore.Conditions.FileTypeVariableCondition fileType;
        

        private BindingList<FileTypeExpressionsItems> fileTypeExpressionsItems = new BindingList<FileTypeExpressionsItems>();
        private FileTypeExpressionsItems fileTypeExpressionsItem;

       
        private BindingList<FileTypeItem> fileTypeItems = new BindingList<FileTypeItem>();
        private FileTypeItem fileFileTypeItem;

        public FileTypeVariableConditionViewModel(FileJugglerCore.Conditions.FileTypeVariableCondition condition, ConditionSwitcherViewModel parentConditionSwitcherViewModel)
                                                                                                      : base(condition, parentConditionSwitcherViewModel)
        {
            fileType = condition;

            fileTypeExpressionsItems.Add(new FileTypeExpressionsItems { Expression = FileTypeExpressions.Is, Name = "Is"});
            fileTypeExpressionsItems.Add(new FileTypeExpressionsItems { Expression = FileTypeExpressions.IsNot, Name = "Is not" });
            // First throws when no item matches, so the condition must already hold Is or IsNot
            // when this view model is built.
            fileTypeExpressionsItem = fileTypeExpressionsItems.First(x => x.Expression == fileType.FileTypeExpression);
            
            
            fileTypeItems.Add(new FileTypeItem { Type = FileJugglerCore.FileSystem.FileTypes.Audio, Name = "Audio" });
            fileTypeItems.Add(new FileTypeItem { Type = FileJugglerCore.FileSystem.FileTypes.Compressed, Name = "Compressed"  });
            fileTypeItems.Add(new FileTypeItem { Type = FileJugglerCore.FileSystem.FileTypes.Document, Name = "Document"  });
            fileTypeItems.Add(new FileTypeItem { Type = FileJugglerCore.FileSystem.FileTypes.Image, Name = "Image"  });
            fileTypeItems.Add(new FileTypeItem { Type = FileJugglerCore.FileSystem.FileTypes.Video, Name = "Video" }); 

            // Likewise the stored type must be one of the five added above; e.g. a stored Image
            // selects the fourth item.
            fileFileTypeItem = fileTypeItems.First(x => x.Type == fileType.FileTypeSelected);
            
        }

        public BindingList<FileTypeExpressionsItems> FileTypeExpressionsItems
        {
            get { return fileTypeExpressionsItems; }
        }

        public FileTypeExpressionsItems FileTypeExpressionsItem
        {
            get
            {
                return fileTypeExpressionsItem;
            }
            set
            {
                fileTypeExpressionsItem = value;
                // Only the enum reaches the condition; the item is kept for the view.
                fileType.FileTypeExpression = value.Expression;
                OnPropertyChanged("FileTypeExpressionsItem");
            }
        }
        public BindingList<FileTypeItem> FileTypeItems
        {
            get { return fileTypeItems; }
        }

        public FileTypeItem FileTypeSelected
        {
            get
            {
                return fileFileTypeItem;
            }
            set
            {
                fileFileTypeItem = value;
                // Copies the chosen type onto the condition, which is what the condition compares
                // against.
                fileType.FileTypeSelected = value.Type;
                OnPropertyChanged("FileTypeSelected");
            }
        }
    }
}
