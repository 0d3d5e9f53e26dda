/*
 * Tree contract exposing top-level Nodes and Uris, and merging with another tree to return the
 * combined tree.
 */
using System;
using System.Collections.Generic;

namespace hgserverbrowser.contracts
{
	public interface IRepositoryPathTree
	{
		IEnumerable<IRepositoryPathNode> Nodes { get; }
		IEnumerable<Uri> Uris { get; }

		IRepositoryPathTree MergeWith(IRepositoryPathTree otherTree);
	}
}
