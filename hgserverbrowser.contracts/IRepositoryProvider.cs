/*
 * Contract for a source that returns its repositories as a path tree.
 */
using hgserverbrowser.contracts.exceptions;
using Mono.Addins;

namespace hgserverbrowser.contracts
{
	public interface IRepositoryProvider
	{
		IRepositoryPathTree GetRepositories();
	}
}
