/*
 * Edits a FileName condition the same way the extension editor edits its condition: five labelled
 * text-search types, with the one equal to the condition's type preselected. The expression text
 * and the selection are written straight back with change notifications.
 */
using System;
using System.Linq;
using FileJugglerCore.Conditions;
using System.ComponentModel;

namespace FileJuggler.ViewModels.Conditions
{
    /// <summary>
    /// Holds the condition typed as FileName, so the setters can reach its members without casting.
    /// </summary>
    public class FileNameViewModel : DescendantConditionViewModel
    {
        FileName fileName;
        TextSearchExpressionTypeItem textSearchExpressionTypeItem;

        /// <summary>
        /// Created with the instance and filled in the constructor; entries appear in the order
        /// they are added.
        /// </summary>
        BindingList<TextSearchExpressionTypeItem> expressionTypeItems = new BindingList<TextSearchExpressionTypeItem>();

        public FileNameViewModel(FileName condition, BaseConditionViewModel parentViewModel)
            : base(condition, parentViewModel)
        {
            fileName = condition;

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

            // The first matching choice becomes the selection and the constructor returns. A
            // condition type not among the five leaves the selection null until the user picks
            // one.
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
            // Null throws when read on the next line.
            set
            {
                textSearchExpressionTypeItem = value;
                // Copies the chosen type into the condition before notifying, so listeners see the
                // condition already updated.
                fileName.ExpressionType = textSearchExpressionTypeItem.ExpressionType;
                this.OnPropertyChanged("TextSearchExpressionTypeItem");
            }
        }

        public string Expression
        {
            get
            {
                return fileName.Expression;
            }
            // There is no check on the text; an empty or null value is passed on as given.
            set
            {
                fileName.Expression = value;
                this.OnPropertyChanged("Expression");
            }
        }
    }
}
