/*
 * Wraps the given URIs in a RepositoryPathTree; no grouping happens until that tree's Nodes are
 * read.
 */
using System;
using hgserverbrowser.contracts;

namespace hgserverbrowser.repotreegenerator
{
    public class RepositoryPathTreeGenerator : IRepositoryPathTreeGenerator
    {
        public IRepositoryPathTree Generate(System.Collections.Generic.IEnumerable<Uri> uris)
        {
            return new RepositoryPathTree(uris);
        }
    }
}
