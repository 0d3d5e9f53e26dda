/*
 * Starts the program by loading Mono.Addins plugins from a per-user folder and wiring them
 * together: one clone backend, the repository providers from every provider generator, and each
 * UI, which is opened with both.
 */
using System;
using Mono.Addins;
using hgserverbrowser.contracts;
using System.Collections.Generic;
using System.Linq;

namespace hgserverbrowser.start
{
	public class MainClass
	{
		[STAThread]
		public static void Main(string[] args)
		{
			var appdatafolder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "hgserverexplorer");
			var pluginsfolder = System.IO.Path.Combine(appdatafolder, "plugins");
			// Creates the folder on first run; an existing folder is left as it is.
			System.IO.Directory.CreateDirectory(pluginsfolder);
			AddinManager.Initialize(pluginsfolder);
			AddinManager.Registry.Update(new ConsoleProgressStatus(true));

			// First throws if no plugin supplies a clone backend.
			var clonebackend = AddinManager.GetExtensionObjects<ICloneBackend>().First();
			IRepositoryPathTreeGenerator treegenerator = new repotreegenerator.RepositoryPathTreeGenerator();
			var providers = new List<IRepositoryProvider>();
			// Every generator gets the same tree generator instance.
			foreach (var provgen in AddinManager.GetExtensionObjects<IRepositoryProviderGenerator>())
				providers.AddRange(provgen.GetRepositoryProviders(treegenerator));

			foreach (var ui in AddinManager.GetExtensionObjects<IUi>())
				ui.Open(clonebackend, providers);
		}
	}
}
