/*
 * Code-behind for the main window. It binds the view model as data context, shows lookup failures
 * in a warning box, and switches to a wait cursor during reloads. The cursor goes through
 * Dispatcher because the start event is raised on a worker thread. Double-clicking a leaf tree
 * node, or pressing Enter on one, clones its repository.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using hgserverbrowser.contracts;
using hgserverbrowser.contracts.exceptions;

namespace hgserverbrowser.winfrontend
{
	public partial class WinFrontend : Window
	{
		public WinFrontend(ViewModel viewModel) : this()
		{
			this.ViewModel = viewModel;
			// This is an assignment, not +=, so it replaces any failure handler already set.
			this.ViewModel.RepoLookupFailed = RepoLookupFailed;
			this.DataContext = viewModel;
			this.ViewModel.StartReloadingRepoEvent += () => this.Dispatcher.BeginInvoke(new Action(() => this.Cursor = Cursors.Wait));
			this.ViewModel.FinishedReloadingRepoEvent += () => this.Dispatcher.BeginInvoke(new Action(() => this.Cursor = Cursors.Arrow));
		}

		internal WinFrontend()
		{
			InitializeComponent();
		}
		
		public ViewModel ViewModel
		{
			get;
			set;
		}

		private void OnTreeNodeDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (IsClonableRepo(sender)) {
				e.Handled = true;
				// Single throws unless the leaf has exactly one URI.
				this.ViewModel.Clone(AsRepositoryPathNode(sender).Uris.Single());
			}
		}

		private bool IsClonableRepo(object sender)
		{
			var node = AsRepositoryPathNode(sender);
			return node != null && node.IsLeaf;
		}

		/// <summary>
		/// Returns null when the sender isn't a TreeViewItem or its data isn't a repository node.
		/// </summary>
		private IRepositoryPathNode AsRepositoryPathNode(object sender)
		{
			var treeViewItem = sender as TreeViewItem;
			if (treeViewItem == null) return null;
			return treeViewItem.DataContext as IRepositoryPathNode;
		}

		private void RepoLookupFailed(Exception ex)
		{
			MessageBox.Show(ex.Message, "Repository-Lookup faild", MessageBoxButton.OK, MessageBoxImage.Warning);
		}

		private void OnTreeNodeKeyDown(object sender, KeyEventArgs e)
		{
			// Any key other than Enter is left unhandled for normal tree navigation.
			if (e.Key != Key.Enter) return;
			if (IsClonableRepo(sender)) {
				e.Handled = true;
				this.ViewModel.Clone(AsRepositoryPathNode(sender).Uris.Single());
			}
		}
	}
}
