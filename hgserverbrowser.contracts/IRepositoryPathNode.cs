/*
 * Tree node contract: a Head label, child nodes, a Uris sequence, and a leaf flag.
 */
using System;
using System.Collections.Generic;

namespace hgserverbrowser.contracts
{
	public interface IRepositoryPathNode
	{
		bool IsLeaf { get; }
		string Head { get; }
		IEnumerable<IRepositoryPathNode> Childs { get; }
		IEnumerable<Uri> Uris { get; }
	}
}
