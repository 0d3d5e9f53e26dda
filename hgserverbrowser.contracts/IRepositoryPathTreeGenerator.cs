/*
 * Contract that builds a repository path tree from a flat sequence of Uris.
 */
using System;
using System.Collections.Generic;
using hgserverbrowser.contracts.exceptions;

namespace hgserverbrowser.contracts
{
	public interface IRepositoryPathTreeGenerator
	{
		IRepositoryPathTree Generate(IEnumerable<Uri> uris);
	}
}
