/*
 * Tests HgCloneBackend against the real hg executable. One test builds a one-commit repository in
 * a random temporary folder and clones it from inside a target directory. The other clones an
 * address holding no repository and checks that hg's abort text becomes the CloningException
 * message.
 */
using System;
using System.Diagnostics;
using System.IO;
using hgserverbrowser.clonebackend.hg;
using hgserverbrowser.contracts;
using Xunit;

namespace hgserverbrowser.tests
{
	public class HgCloneBackendTests
	{
		/// <summary>
		/// xUnit creates a new instance for each test, so each test gets its own random folder name
		/// under the temp path.
		/// </summary>
		private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

		/// <summary>
		/// Runs hg with the folder as working directory and fails the test on any nonzero exit
		/// code.
		/// </summary>
		private void Hg(string arguments)
		{
			var startInfo = new ProcessStartInfo("hg", arguments);
			startInfo.UseShellExecute = false;
			startInfo.WorkingDirectory = folder;
			using (var hg = Process.Start(startInfo))
			{
				hg.WaitForExit();
				Assert.Equal(0, hg.ExitCode);
			}
		}

		[Fact]
		public void ClonesTheRepositoryIntoTheCurrentDirectory()
		{
			Directory.CreateDirectory(Path.Combine(folder, "source"));
			File.WriteAllText(Path.Combine(folder, "source", "readme"), "hello");
			Hg("init source");
			Hg("commit -R source -A -u test -m first");
			var target = Directory.CreateDirectory(Path.Combine(folder, "target")).FullName;
			// Clone writes into the process's current directory, so it is switched to target and
			// restored in finally even when Clone throws.
			var current = Environment.CurrentDirectory;
			try
			{
				Environment.CurrentDirectory = target;
				new HgCloneBackend().Clone(new Uri(Path.Combine(folder, "source")));
			}
			finally
			{
				Environment.CurrentDirectory = current;
			}

			Assert.Equal("hello", File.ReadAllText(Path.Combine(target, "source", "readme")));
		}

		[Fact]
		public void AddressWithoutRepositoryGivesHgsMessage()
		{
			var missing = new Uri(Path.Combine(folder, "missing"));

			var ex = Assert.Throws<CloningException>(() => new HgCloneBackend().Clone(missing));

			Assert.Contains("abort: repository", ex.Message);
			Assert.Contains("not found", ex.Message);
		}
	}
}
