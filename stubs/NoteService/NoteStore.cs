// Stand-in for the note service's client (own code, not the vendor's). Its "server" is a local
// folder: each notebook is a subfolder named by its guid with a notebook.xml holding its name, and
// each note is a subfolder of its notebook holding the uploaded file and a note.xml with its title
// and tags. Any non-empty token signs in; sign-in itself is not rebuilt.

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace NoteService
{
    public class NoteStore
    {
        private const string NotebookFile = "notebook.xml";
        private const string NoteFile = "note.xml";
        private const string DefaultNotebookName = "My Notebook";

        private readonly string host;

        /// <summary>
        /// Signs in to the service at host, a folder that is created when missing.
        /// </summary>
        public NoteStore(string host, string authToken)
        {
            if (string.IsNullOrEmpty(authToken))
            {
                throw new NoteServiceException("Not signed in: the authentication token is empty.");
            }
            if (string.IsNullOrEmpty(host))
            {
                throw new NoteServiceException("No note service host is set.");
            }
            this.host = host;
            Directory.CreateDirectory(host);
        }

        /// <summary>
        /// The notebooks of the account; a new account gets its default notebook here.
        /// </summary>
        public List<Notebook> ListNotebooks()
        {
            var notebooks = Directory.GetDirectories(host)
                .Where(d => File.Exists(Path.Combine(d, NotebookFile)))
                .Select(d => Read<Notebook>(Path.Combine(d, NotebookFile)))
                .OrderBy(n => n.Name, StringComparer.CurrentCultureIgnoreCase)
                .ToList();
            if (notebooks.Count == 0)
            {
                var notebook = new Notebook { Guid = System.Guid.NewGuid().ToString(), Name = DefaultNotebookName, DefaultNotebook = true };
                Directory.CreateDirectory(Path.Combine(host, notebook.Guid));
                Write(Path.Combine(host, notebook.Guid, NotebookFile), notebook);
                notebooks.Add(notebook);
            }
            return notebooks;
        }

        /// <summary>
        /// Uploads the note with its attached file into its notebook, or into the default notebook
        /// when it names none. Returns the note with its new guid.
        /// </summary>
        public Note CreateNote(Note note)
        {
            if (string.IsNullOrEmpty(note.Title))
            {
                throw new NoteServiceException("A note needs a title.");
            }
            if (!File.Exists(note.AttachmentPath))
            {
                throw new NoteServiceException("The file to attach was not found: " + note.AttachmentPath);
            }

            var notebooks = ListNotebooks();
            var notebook = string.IsNullOrEmpty(note.NotebookGuid)
                ? notebooks.FirstOrDefault(n => n.DefaultNotebook) ?? notebooks[0]
                : notebooks.FirstOrDefault(n => n.Guid == note.NotebookGuid);
            if (notebook == null)
            {
                throw new NoteServiceException("The notebook " + note.NotebookGuid + " does not exist.");
            }

            note.Guid = System.Guid.NewGuid().ToString();
            note.NotebookGuid = notebook.Guid;
            string folder = Path.Combine(host, notebook.Guid, note.Guid);
            Directory.CreateDirectory(folder);
            File.Copy(note.AttachmentPath, Path.Combine(folder, Path.GetFileName(note.AttachmentPath)));
            Write(Path.Combine(folder, NoteFile), note);
            return note;
        }

        private static T Read<T>(string file)
        {
            using (var stream = File.OpenRead(file))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        private static void Write<T>(string file, T value)
        {
            using (var stream = File.Create(file))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, value);
            }
        }
    }

    public class Notebook
    {
        public string Guid { get; set; }

        public string Name { get; set; }

        public bool DefaultNotebook { get; set; }
    }

    public class Note
    {
        /// <summary>
        /// Set by the service when the note is created.
        /// </summary>
        public string Guid { get; set; }

        public string Title { get; set; }

        public string NotebookGuid { get; set; }

        public List<string> TagNames { get; set; } = new List<string>();

        /// <summary>
        /// The file uploaded with the note; the service keeps a copy under the file's name.
        /// </summary>
        public string AttachmentPath { get; set; }
    }

    public class NoteServiceException : Exception
    {
        public NoteServiceException(string message)
            : base(message)
        {
        }
    }
}
