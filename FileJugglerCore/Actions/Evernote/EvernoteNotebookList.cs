using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NoteService;

namespace FileJugglerCore.Actions.Evernote
{
    public static class EvernoteConfiguration
    {
        private static string evernoteHost;

        /// <summary>
        /// Where the note service is: the folder "NoteService" in the configuration folder unless
        /// set otherwise.
        /// </summary>
        public static string EvernoteHost
        {
            get { return evernoteHost ?? Path.Combine(Configuration.ConfigurationPath, "NoteService"); }
            set { evernoteHost = value; }
        }
    }

    /// <summary>
    /// The notebooks of the account that the token signs in to, read when created. Error is set
    /// when they could not be read.
    /// </summary>
    public class EvernoteNotebookList
    {
        public EvernoteNotebookList(string authToken)
        {
            try
            {
                Notebooks = new NoteStore(EvernoteConfiguration.EvernoteHost, authToken).ListNotebooks()
                    .Select(n => new NotebookIdentifier { Guid = n.Guid, Name = n.Name, Default = n.DefaultNotebook })
                    .ToList();
            }
            catch (Exception e) when (e is NoteServiceException || e is IOException || e is UnauthorizedAccessException || e is InvalidOperationException)
            {
                Error = true;
            }
        }

        public bool Error { get; }

        public List<NotebookIdentifier> Notebooks { get; } = new List<NotebookIdentifier>();
    }

    public class NotebookIdentifier
    {
        public string Guid { get; set; }

        public string Name { get; set; }

        public bool Default { get; set; }
    }
}
