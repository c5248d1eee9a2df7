using System;
using System.IO;
using System.Linq;
using FileJugglerCore.Actions.Evernote;
using NoteService;

namespace FileJugglerCore.Actions
{
    /// <summary>
    /// Uploads the file as a note, titled with the file's name, into the notebook NotebookGuid
    /// (the default notebook when none is set) with the comma-separated Tags, signed in with the
    /// user's stored token.
    /// </summary>
    public class CreateEvernote : BaseAction
    {
        private const string AuthTokenKey = "EvernoteAuthToken";

        public string NotebookGuid { get; set; }

        public string Tags { get; set; }

        public override void Execute(RuleFileInformation file)
        {
            string authToken = new ProtectedUserData().GetProtectedString(AuthTokenKey);
            if (string.IsNullOrEmpty(authToken))
            {
                throw new InvalidOperationException("Not signed in to Evernote.");
            }

            var note = new Note
            {
                Title = Path.GetFileName(file.FullName),
                NotebookGuid = NotebookGuid,
                AttachmentPath = file.FullName,
                TagNames = (Tags ?? "").Split(',').Select(t => t.Trim()).Where(t => t.Length > 0).ToList()
            };
            new NoteStore(EvernoteConfiguration.EvernoteHost, authToken).CreateNote(note);
        }
    }
}
