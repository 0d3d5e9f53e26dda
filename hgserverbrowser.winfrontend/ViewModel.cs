/*
 * Holds the repository tree that the window shows and the command that reloads it. ReloadRepos
 * starts a BackgroundWorker that asks each provider for its tree in turn and merges the results.
 * It then replaces Repositories, which raises PropertyChanged so bindings pick up the new
 * collection. Start and finish events bracket the reload. Lookup failures go to the
 * RepoLookupFailed delegate, which has to be set before a reload because it is invoked without a
 * null check.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.ComponentModel;
using System.Collections.ObjectModel;
using hgserverbrowser.contracts;
using hgserverbrowser.contracts.exceptions;

namespace hgserverbrowser.winfrontend
{
	public class ViewModel: INotifyPropertyChanged
	{
		public Action<Exception> RepoLookupFailed;
		
		private readonly ICloneBackend backend;
		
		private readonly IEnumerable<IRepositoryProvider> providers;

		public event PropertyChangedEventHandler PropertyChanged;
		
		private ObservableCollection<IRepositoryPathNode> repositories;

		public ViewModel(IEnumerable<IRepositoryProvider> providers, ICloneBackend backend)
		{
			this.providers = providers;
			this.backend = backend;
			this.Repositories = new ObservableCollection<IRepositoryPathNode>();
			this.ReloadRepos = new RelayCommand(DoReloadRepos, (o) => true);
		}
		
		public ObservableCollection<IRepositoryPathNode> Repositories
		{
			get
			{
				return repositories;
			}
			set
			{
				this.repositories = value;
				InvokePropertyChanged("Repositories");
			}
		}

		public void Clone(Uri uri)
		{
			this.backend.Clone(uri);
		}
		
		public event Action StartReloadingRepoEvent;
		public event Action FinishedReloadingRepoEvent;
		
		private void InvokeStartReloadingRepoEvent()
		{
			var handler = this.StartReloadingRepoEvent;
			
			if (handler != null) {
				handler();
			}
		}

		private void InvokeFinishedReloadingRepoEvent()
		{
			var handler = this.FinishedReloadingRepoEvent;
			
			if (handler != null) {
				handler();
			}
		}
		
		#region ReloadRepos

		private ICommand reloadRepos;

		public ICommand ReloadRepos
		{
			get
			{
				return reloadRepos;
			}
			set
			{
				this.reloadRepos = value;
				InvokePropertyChanged("ReloadRepos");
			}
		}

		private void DoReloadRepos(object argument)
		{
			var worker = new BackgroundWorker();
			// DoWork runs on a thread-pool thread, so the start event and the Repositories
			// assignment with its PropertyChanged are raised off the UI thread.
			worker.DoWork += (o, a) => this.ReloadReposRunWorker();
			// When RunWorkerAsync is called from the UI thread, this handler runs back on that
			// thread.
			worker.RunWorkerCompleted += ReloadReposRunWorkerCompleted;
			worker.RunWorkerAsync();
		}

		private void ReloadReposRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			this.InvokeFinishedReloadingRepoEvent();
			
			// e.Error holds any exception other than RepositoryLookupFailedException escaping the
			// loop, since those are caught per provider.
			if (e.Error != null) {
				this.RepoLookupFailed(e.Error);
			}
		}

		private void ReloadReposRunWorker()
		{
			this.InvokeStartReloadingRepoEvent();
			IRepositoryPathTree root = null;

			foreach (var p in this.providers) {
				try {
					// The first provider that succeeds supplies the root, and later ones merge
					// into it. For example, with A, B, C where A fails, root becomes B, then
					// B.MergeWith(C).
					root = root == null ? p.GetRepositories() : root.MergeWith(p.GetRepositories());
				} catch (RepositoryLookupFailedException e) {
					this.RepoLookupFailed(e);
				}
			}
			
			// If there are no providers or every one failed, the previous collection is kept.
			if (root != null) {
				this.Repositories = new ObservableCollection<IRepositoryPathNode>(root.Nodes);
			}
		}

		#endregion


		#region Infrastructure

		private void InvokePropertyChanged(string prop)
		{
			PropertyChangedEventHandler handler = this.PropertyChanged;
			
			if (handler != null) {
				handler(this, new PropertyChangedEventArgs(prop));
			}
		}

		#endregion
		
	}

}
