/*
 * Declares this assembly as the Mono.Addins root, using the Name and Version constants in Plugin.
 */
[assembly: Mono.Addins.AddinRoot(hgserverbrowser.contracts.Plugin.Name, hgserverbrowser.contracts.Plugin.Version)]

namespace hgserverbrowser.contracts
{
	public static class Plugin
	{
		public const string Name = "hgserverexplorer";
		public const string Version = "1.0";
	}
}
