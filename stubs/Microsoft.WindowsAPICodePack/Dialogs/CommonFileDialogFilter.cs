// Stand-in for CommonFileDialogFilter of the Windows API Code Pack (own code, not the vendor's).

using System;
using System.Collections.Generic;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public class CommonFileDialogFilter
    {
        /// <param name="displayName">The name shown in the dialog.</param>
        /// <param name="extensionList">Extensions separated by commas or semicolons, with or
        /// without a leading dot, e.g. "key" or ".pdf, .docx, .txt".</param>
        public CommonFileDialogFilter(string displayName, string extensionList)
        {
            DisplayName = displayName;
            Extensions = new List<string>();
            if (extensionList == null)
                return;
            foreach (string part in extensionList.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string extension = part.Trim().TrimStart('*').TrimStart('.');
                if (extension.Length > 0)
                    Extensions.Add(extension);
            }
        }

        public string DisplayName { get; set; }

        /// <summary>
        /// The extensions without the leading dot.
        /// </summary>
        public List<string> Extensions { get; }

        /// <summary>
        /// The filter in the form of OpenFileDialog.Filter, e.g. "Compatible files|*.pdf;*.txt".
        /// </summary>
        internal string ToFilterString()
        {
            string patterns = Extensions.Count == 0 ? "*.*" : "*." + string.Join(";*.", Extensions);
            return (DisplayName ?? patterns) + "|" + patterns;
        }
    }
}
