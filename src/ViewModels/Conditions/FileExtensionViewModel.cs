/*
 * Edits a FileExtension condition. It offers five text-search types with display labels and
 * preselects the one matching the condition's current type. The selection and the expression text
 * are written back to the condition, each with a change notification.
 */
using System;
using System.Linq;
using FileJugglerCore.Conditions;
using System.ComponentModel;

namespace FileJuggler.ViewModels.Conditions
{
    class FileExtensionViewModel : DescendantConditionViewModel
    {
        FileExtension fileExtension;
        TextSearchExpressionTypeItem textSearchExpressionTypeItem;

        /// <summary>
        /// Filled once in the constructor; its order sets the order of the choices.
        /// </summary>
        BindingList<TextSearchExpressionTypeItem> expressionTypeItems = new BindingList<TextSearchExpressionTypeItem>();

        public FileExtensionViewModel(FileExtension condition, BaseConditionViewModel parentViewModel)
            : base(condition, parentViewModel)
        {
            fileExtension = condition;

            expressionTypeItems.Add(
                new TextSearchExpressionTypeItem()
                {
                    ExpressionType = TextSearchExpressionType.Is,
                    Name = "Is",
                });

            expressionTypeItems.Add(
                new TextSearchExpressionTypeItem()
                {
                    ExpressionType = TextSearchExpressionType.IsNot,
                    Name = "Is not",
                });

            expressionTypeItems.Add(
                new TextSearchExpressionTypeItem()
                {
                    ExpressionType = TextSearchExpressionType.Contains,
                    Name = "Contains",
                });

            expressionTypeItems.Add(
                new TextSearchExpressionTypeItem()
                {
                    ExpressionType = TextSearchExpressionType.NotContains,
                    Name = "Does not contain",
                });

            expressionTypeItems.Add(
                new TextSearchExpressionTypeItem()
                {
                    ExpressionType = TextSearchExpressionType.MatchesRegEx,
                    Name = "Matches regular expression",
                });

            // Picks the first choice matching the condition's current type. The return ends the
            // constructor, so code placed after this loop would run only when nothing matched,
            // which leaves the selection null.
            foreach (TextSearchExpressionTypeItem item in expressionTypeItems)
            {
                if (item.ExpressionType == condition.ExpressionType)
                {
                    textSearchExpressionTypeItem = item;
                    return;
                }
            }
        }

        public BindingList<TextSearchExpressionTypeItem> ExpressionTypeItems
        {
            get
            {
                return expressionTypeItems;
            }
        }

        public TextSearchExpressionTypeItem TextSearchExpressionTypeItem
        {
            get
            {
                return textSearchExpressionTypeItem;
            }
            // Setting this to null throws on the next line.
            set
            {
                textSearchExpressionTypeItem = value;
                // The condition takes its type from the chosen item, so the selection and the
                // condition stay in step.
                fileExtension.ExpressionType = textSearchExpressionTypeItem.ExpressionType;
                this.OnPropertyChanged("TextSearchExpressionTypeItem");
            }
        }

        /// <summary>
        /// The text goes straight to the condition with no validation; with MatchesRegEx, nothing
        /// here checks the pattern.
        /// </summary>
        public string Expression
        {
            get
            {
                return fileExtension.Expression;
            }
            set
            {
                fileExtension.Expression = value;
                this.OnPropertyChanged("Expression");
            }
        }
    }
}
