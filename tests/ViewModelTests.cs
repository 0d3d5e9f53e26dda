/*
 * Tests ViewModel's repository reload with stubbed HgWebProviders and no clone backend. Reload
 * wires the failure callback and the start and finish events into fields, executes ReloadRepos,
 * and waits up to ten seconds for the finish event. The tests then check the merged host nodes and
 * which failures were reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using hgserverbrowser.contracts;
using hgserverbrowser.contracts.exceptions;
using hgserverbrowser.winfrontend;
using Xunit;

namespace hgserverbrowser.tests
{
	public class ViewModelTests
	{
		/// <summary>
		/// Guarded by a lock, since RepoLookupFailed may be called from a worker thread.
		/// </summary>
		private readonly List<Exception> failures = new List<Exception>();
		private readonly ManualResetEventSlim failed = new ManualResetEventSlim();
		private readonly ManualResetEventSlim finished = new ManualResetEventSlim();
		private bool started;

		private ViewModel Reload(params IRepositoryProvider[] providers)
		{
			var viewModel = new ViewModel(providers, null);
			viewModel.RepoLookupFailed = ex => { lock (failures) failures.Add(ex); failed.Set(); };
			viewModel.StartReloadingRepoEvent += () => started = true;
			viewModel.FinishedReloadingRepoEvent += () => finished.Set();
			viewModel.ReloadRepos.Execute(null);
			Assert.True(finished.Wait(TimeSpan.FromSeconds(10)));
			return viewModel;
		}

		[Fact]
		public void ReloadFillsRepositoriesWithTheMergedHostNodes()
		{
			// Both providers return the same two-repository index, so each host node gets the two
			// children alpha and group.
			var viewModel = Reload(
				HgWebProviderTests.Provider("http://127.0.0.1:8000/", url => HgWebProviderTests.SpartanIndex),
				HgWebProviderTests.Provider("http://localhost:8001/", url => HgWebProviderTests.SpartanIndex));

			Assert.True(started);
			Assert.Empty(failures);
			Assert.Equal(new[] { "127.0.0.1", "localhost" }, viewModel.Repositories.Select(node => node.Head));
			Assert.Equal(2, viewModel.Repositories[1].Childs.Count());
		}

		[Fact]
		public void FailedLookupIsReportedAndTheOtherProviderStillArrives()
		{
			var lookupFailure = new RepositoryLookupFailedException("unreachable");

			var viewModel = Reload(
				HgWebProviderTests.Provider("http://127.0.0.1:8000/", url => { throw lookupFailure; }),
				HgWebProviderTests.Provider("http://localhost:8001/", url => HgWebProviderTests.SpartanIndex));

			Assert.Equal(new Exception[] { lookupFailure }, failures);
			Assert.Equal("localhost", viewModel.Repositories.Single().Head);
		}

		[Fact]
		public void OtherExceptionReachesRepoLookupFailedThroughTheWorkersError()
		{
			var otherFailure = new InvalidOperationException("broken page");

			var viewModel = Reload(HgWebProviderTests.Provider("http://127.0.0.1:8000/", url => { throw otherFailure; }));

			// Waits for failed as well as finished, so the assertion does not depend on which of
			// the two is signalled first.
			Assert.True(failed.Wait(TimeSpan.FromSeconds(10)));
			Assert.Same(otherFailure, failures.Single());
			Assert.Empty(viewModel.Repositories);
		}
	}
}
