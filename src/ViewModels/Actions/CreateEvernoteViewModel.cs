/*
 * Binds a CreateEvernote action to the view so the user can authorize, choose a target notebook
 * and set tags. At construction it reads a stored protected token, then fills its notebook list
 * from notebooks cached in the controller's shared Evernote state and preselects the one whose
 * guid matches the action. The refresh command runs UpdateNotebooks on a BackgroundWorker. That
 * method fetches the list with the token, rewrites the shared cache and picks a selection. Closing
 * the authorization window saves a new token and runs the same refresh directly. SelectedNotebook
 * writes the chosen guid back to the action, so action and list stay in step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using FileJuggler.Controls;
using FileJugglerCore;
using FileJugglerCore.Actions;
using FileJugglerCore.Actions.Evernote;
using FileJugglerCore.State;

namespace FileJuggler.ViewModels.Actions
{
    public class CreateEvernoteViewModel : DescendantActionViewModel
    {
        private readonly CreateEvernote createEvernote;
        /// <summary>
        /// Non-null only while an authorization window exists; ShowAuthWindow creates it and the
        /// window's Closing handler sets it back to null.
        /// </summary>
        private EvernoteAuthorization evernoteAuthorization;
        /// <summary>
        /// Read from protected storage at construction and replaced when authorization returns a
        /// token; UpdateNotebooks does nothing while it is null or empty.
        /// </summary>
        private string authToken;

        /// <summary>
        /// Cache of notebook guids, names and the default guid, reached through the controller and
        /// shared by every view model under it; read here without a network call and rewritten by
        /// UpdateNotebooks.
        /// </summary>
        private readonly EvernoteState evernoteState;
        private bool hasAuthToken;

        private readonly BackgroundWorker updateNotebooksWorker;
        /// <summary>
        /// Replaced with a new list on each refresh rather than cleared, which is why
        /// UpdateNotebooks raises a change for Notebooks afterwards.
        /// </summary>
        private List<NotebookIdentifier> notebookList = new List<NotebookIdentifier>();
        private NotebookIdentifier selectedNotebook;

        private readonly ProtectedUserData protectedUserData = new ProtectedUserData();


        public CreateEvernoteViewModel(CreateEvernote createEvernote, BaseActionViewModel parentActionSwitcherViewModel) 
                                                    : base(createEvernote, parentActionSwitcherViewModel)
        {
            evernoteState = parentActionSwitcherViewModel.OwnerRule.ControllerViewModel.ControllerState.Evernote;
            this.createEvernote = createEvernote;

            ShowAuthWindowCommand = new RelayCommand(ShowAuthWindow) { IsEnabled = true };
            UpdateNotebooksCommand = new RelayCommand(UpdateNotebooksThreaded) { IsEnabled = true };
            
            authToken = protectedUserData.GetProtectedString("EvernoteAuthToken");
            HasAuthToken = !(string.IsNullOrEmpty(authToken));

            updateNotebooksWorker = new BackgroundWorker();
            updateNotebooksWorker.DoWork += (sender, args) =>
            {
                UpdateNotebooks();
            };

            // Each cached key/value pair becomes an item, marked Default only when the cached
            // default guid is non-null and equals its key. The match is written to the field
            // rather than the property, so no notification fires and the action's guid is not
            // rewritten.
            if (evernoteState.NoteBookCount > 0)
            {
                foreach (var notebook in evernoteState.EvernoteNoteNotebooks)
                {
                    var item = new NotebookIdentifier { Guid = notebook.Key,
                                                        Name = notebook.Value, 
                                                        Default = evernoteState.EvernoteDefaultNotebookGuid != null &&
                                                        evernoteState.EvernoteDefaultNotebookGuid == notebook.Key};
                    notebookList.Add(item);
                    if (createEvernote.NotebookGuid == item.Guid)
                    {
                        selectedNotebook = item;
                    }
                }

            }
        }

        public bool HasAuthToken 
        {
            get
            {
                return hasAuthToken;
            }
            private set
            {
                hasAuthToken = value;
                OnPropertyChanged("HasAuthToken");
            }
        }

        public string Tags
        {
            get
            {
                return createEvernote.Tags;
            }

            set
            {
                createEvernote.Tags = value;
                OnPropertyChanged("Tags");
            }
        }

        public IEnumerable<NotebookIdentifier> Notebooks
        {
            get { return notebookList; }
        }
        
        public NotebookIdentifier SelectedNotebook
        {
            get { return selectedNotebook; }
            set
            {
                selectedNotebook = value;
                // The null-conditional lets a cleared selection pass, leaving the action's
                // NotebookGuid null.
                createEvernote.NotebookGuid = value?.Guid;
                OnPropertyChanged("SelectedNotebook");
            }
        }

        /// <summary>
        /// Returns the first item marked Default, else the first item, else null when the list is
        /// empty; e.g. items A and B with B marked default gives B, while A and B with neither
        /// marked gives A.
        /// </summary>
        private NotebookIdentifier GetDefaultNotebook()
        {
            foreach (var notebook in notebookList)
            {
                if (notebook.Default)
                {
                    return notebook;
                }
            }

            if (notebookList.Count > 0)
            {
                return notebookList[0];
            }
            
            return null;
        }

        public System.Windows.Input.ICommand UpdateNotebooksCommand { get; private set; }

        /// <summary>
        /// RunWorkerAsync throws while the worker is busy, so a second request during a running
        /// refresh is dropped rather than queued.
        /// </summary>
        private void UpdateNotebooksThreaded()
        {
            if (!updateNotebooksWorker.IsBusy)
            {
                updateNotebooksWorker.RunWorkerAsync();
            }
        }

        private void UpdateNotebooks()
        {
            if (string.IsNullOrEmpty(authToken))
            {
                return;
            }

            var evernoteNotebookList = new EvernoteNotebookList(authToken);
            // On a failed fetch the cached state and current list are left untouched.
            if (evernoteNotebookList.Error)
            {
                MessageBox.Show("Could not get list of notebooks from " + EvernoteConfiguration.EvernoteHost);
                return;
            }

            // The cache is emptied and the default guid reset to an empty string before refilling,
            // so only notebooks in this fetch remain cached.
            evernoteState.ClearNotebooks();
            evernoteState.EvernoteDefaultNotebookGuid = "";
            
            this.notebookList = new List<NotebookIdentifier>();
            NotebookIdentifier preSelectedNoteBook = null;
            foreach (var notebook in evernoteNotebookList.Notebooks)
            {
                this.notebookList.Add(notebook);

                evernoteState.AddNoteBook(notebook.Guid, notebook.Name);
                if (notebook.Default)
                {
                    evernoteState.EvernoteDefaultNotebookGuid = notebook.Guid;
                }
                // The notebook the action already targets takes precedence; without one, selection
                // falls back to the default or the first item.
                if (createEvernote.NotebookGuid != null && createEvernote.NotebookGuid == notebook.Guid)
                {
                    preSelectedNoteBook =  notebook;
                }
            }

            // Selection goes through the property so the action's NotebookGuid is rewritten and a
            // change is raised; with an empty fetch GetDefaultNotebook returns null, and the
            // action's guid is cleared.
            if (preSelectedNoteBook != null)
            {
                SelectedNotebook = preSelectedNoteBook;
            }
            else
            {
                SelectedNotebook = GetDefaultNotebook();
            }
            OnPropertyChanged("Notebooks");
        }

        public System.Windows.Input.ICommand ShowAuthWindowCommand { get; private set; }

        private void ShowAuthWindow()
        {
            // The window and its Closing handler are created together; because the handler resets
            // the field, each later call builds a fresh window.
            if (evernoteAuthorization == null)
            {
                evernoteAuthorization = new EvernoteAuthorization();
                evernoteAuthorization.Closing += (c, e) =>
                {
                    // A null token leaves the stored token, HasAuthToken and the notebook list
                    // unchanged.
                    if (evernoteAuthorization.AuthToken != null)
                    {
                        protectedUserData.SaveProtectedString(
                            new KeyValuePair<string, string>("EvernoteAuthToken", evernoteAuthorization.AuthToken));
                        authToken = evernoteAuthorization.AuthToken;
                        HasAuthToken = true;
                        // Called directly rather than through the worker, so this refresh runs on
                        // the thread raising Closing.
                        UpdateNotebooks();
                    }
                    evernoteAuthorization = null;
                };
            }

            // ShowDialog blocks until the window closes, so Closing has already run and cleared
            // the field when it returns.
            evernoteAuthorization.ShowDialog();
        }

        /// <summary>
        /// View state for the options panel only; it is not stored on the action.
        /// </summary>
        private bool optionsExpanded;
        public bool OptionsExpanded
        {
            get
            {
                return optionsExpanded;
            }
            set
            {
                optionsExpanded = value;
                OnPropertyChanged("OptionsExpanded");
            }

        }
    }
}
