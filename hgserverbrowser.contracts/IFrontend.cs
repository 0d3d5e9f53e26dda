/*
 * Contract for a frontend opened with a set of repository providers and a clone backend.
 */
using System.Collections.Generic;
using hgserverbrowser.contracts.exceptions;

namespace hgserverbrowser.contracts
{
	public interface IFrontend
	{
		void Open(IEnumerable<IRepositoryProvider> providers, ICloneBackend backend);
	}
}
