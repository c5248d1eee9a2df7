/*
 * This edits a FileSize condition through three bound values: comparison, unit and size. The
 * constructor fills the choice lists and preselects the entries that match the condition's current
 * values. Each setter writes into the condition before raising change, so the owning tree node is
 * notified through the base class.
 */
using System.ComponentModel;
using FileJugglerCore.Conditions;

namespace FileJuggler.ViewModels.Conditions
{
    public class FileSizeViewModel : DescendantConditionViewModel
    {
        private FileSize fileSize;

        private SizeExpressionTypeItem sizeExpressionTypeItem;
        private FileSizeUnitItem sizeUnitItem;

        /// <summary>
        /// These are fixed display pairs of enum value and label, filled once in the constructor.
        /// </summary>
        private BindingList<SizeExpressionTypeItem> sizeExpressionTypeItems = new BindingList<SizeExpressionTypeItem>();
        private BindingList<FileSizeUnitItem> sizeUnitItems = new BindingList<FileSizeUnitItem>();

        public FileSizeViewModel(FileSize condition, BaseConditionViewModel parentViewModel)
            : base(condition, parentViewModel)
        {
            this.fileSize = condition;

            EnumSizeExpressionTypes();
            EnumSizeUnits();
        }

        private void EnumSizeExpressionTypes()
        {
            sizeExpressionTypeItems.Add(new SizeExpressionTypeItem() { FileSizeExpression = FileSizeExpression.Larger, Name = "Larger than" });
            sizeExpressionTypeItems.Add(new SizeExpressionTypeItem() { FileSizeExpression = FileSizeExpression.Smaller, Name = "Smaller than" });

            // The last match wins. If the condition's value matches no entry, the selection stays
            // null.
            foreach (SizeExpressionTypeItem size in sizeExpressionTypeItems)
            {
                if (size.FileSizeExpression == this.fileSize.ExpressionType)
                {
                    this.sizeExpressionTypeItem = size;
                }
            }
        }

        public BindingList<SizeExpressionTypeItem> SizeExpressionTypeItems
        {
            get
            {
                return sizeExpressionTypeItems;
            }
        }

        public SizeExpressionTypeItem SizeExpressionTypeItem
        {
            get
            {
                return sizeExpressionTypeItem;
            }

            set
            {
                this.sizeExpressionTypeItem = value;
                // The setter reads value.FileSizeExpression without a null check, so it expects a
                // non-null item.
                this.fileSize.ExpressionType = value.FileSizeExpression;
                OnPropertyChanged("SizeExpressionTypeItem");
            }
        }

        private void EnumSizeUnits()
        {
            sizeUnitItems.Add(new FileSizeUnitItem() { FileSizeUnit = FileSizeUnit.Bytes, Name = "Bytes" });
            sizeUnitItems.Add(new FileSizeUnitItem() { FileSizeUnit = FileSizeUnit.Kb, Name = "Kb" });
            sizeUnitItems.Add(new FileSizeUnitItem() { FileSizeUnit = FileSizeUnit.Mb, Name = "Mb" });
            sizeUnitItems.Add(new FileSizeUnitItem() { FileSizeUnit = FileSizeUnit.Gb, Name = "Gb" });

            // This uses the same matching as for the comparison: a value with no entry leaves
            // sizeUnitItem null.
            foreach (FileSizeUnitItem size in sizeUnitItems)
            {
                if (size.FileSizeUnit == this.fileSize.Unit)
                {
                    this.sizeUnitItem = size;
                }
            }
        }

        public BindingList<FileSizeUnitItem> FileSizeUnitItems
        {
            get
            {
                return sizeUnitItems;
            }
        }

        public FileSizeUnitItem FileSizeUnitItem
        {
            get
            {
                return sizeUnitItem;
            }

            set
            {
                this.sizeUnitItem = value;
                // Only the unit is stored here; the number stays in Size, so changing the unit
                // keeps the same number.
                this.fileSize.Unit = value.FileSizeUnit;
                OnPropertyChanged("FileSizeUnitItem");
            }
        }

        public int Size
        {
            get
            {
                return fileSize.Size;
            }

            set
            {
                // The number goes straight to the condition without range checks, so zero or
                // negative values pass through.
                fileSize.Size = value;
                OnPropertyChanged("Size");
            }
        }
    }
}
