using System.Collections.Generic;
using System.Windows;
using hgserverbrowser.contracts;
using Mono.Addins;

[assembly: Addin]
[assembly: AddinDependency(Plugin.Name, Plugin.Version)]

namespace hgserverbrowser.winfrontend
{
	/// <summary>
	/// Runs WinFrontend over a ViewModel as the WPF application's main window.
	/// </summary>
	[Extension]
	public class WinUi : IUi
	{
		public void Open(ICloneBackend backend, IEnumerable<IRepositoryProvider> providers)
		{
			var application = new Application();
			application.Run(new WinFrontend(new ViewModel(providers, backend)));
		}
	}
}
