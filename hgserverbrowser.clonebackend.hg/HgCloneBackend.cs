/*
 * Clones by running hg's clone command on the address, capturing standard error, and throwing
 * CloningException with that trimmed text when hg exits nonzero.
 */
using System;
using System.Diagnostics;
using hgserverbrowser.contracts;
using Mono.Addins;

[assembly: Addin]
[assembly: AddinDependency(Plugin.Name, Plugin.Version)]

namespace hgserverbrowser.clonebackend.hg
{
	/// <summary>
	/// Clones with Mercurial's "hg clone" into the current directory.
	/// </summary>
	[Extension]
	public class HgCloneBackend : ICloneBackend
	{
		public void Clone(Uri source)
		{
			var startInfo = new ProcessStartInfo("hg", string.Format("clone \"{0}\"", source.AbsoluteUri));
			startInfo.UseShellExecute = false;
			startInfo.RedirectStandardError = true;
			using (var hg = Process.Start(startInfo))
			{
				// Standard error is read to the end before WaitForExit so that hg cannot block on
				// a full error pipe.
				var error = hg.StandardError.ReadToEnd();
				hg.WaitForExit();
				if (hg.ExitCode != 0)
					throw new CloningException(error.Trim());
			}
		}
	}
}
