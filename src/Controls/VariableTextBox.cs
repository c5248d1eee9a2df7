using System.Windows.Controls;

namespace FileJuggler.Controls
{
    /// <summary>
    /// A text box that takes variable placeholders from an InsertVariables menu.
    /// </summary>
    public class VariableTextBox : TextBox
    {
        /// <summary>
        /// Puts "*name*" at the caret, in place of any selected text.
        /// </summary>
        public void InsertVariable(string name)
        {
            int caret = SelectionStart;
            string placeholder = "*" + name + "*";
            Text = Text.Remove(caret, SelectionLength).Insert(caret, placeholder);
            CaretIndex = caret + placeholder.Length;
            Focus();
        }
    }
}
