/*
 * Groups repository URIs by host into the top level of the path tree. The grouping is built on the
 * first read of Nodes and then cached. Each host node starts at position 0, so its children split
 * on the first path segment. MergeWith builds a new tree from both URI lists instead of changing
 * either tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using hgserverbrowser.contracts;

namespace hgserverbrowser.repotreegenerator
{
    public class RepositoryPathTree : IRepositoryPathTree
    {
        private IEnumerable<IRepositoryPathNode> nodes;

        public RepositoryPathTree(IEnumerable<Uri> repositoryPaths)
        {
            Uris = repositoryPaths;
        }

        public IEnumerable<IRepositoryPathNode> Nodes
        {
            get
            {
                if (nodes == null)
                {
                    FillRepositories();
                }
                return nodes;
            }
        }

        public IEnumerable<Uri> Uris { get; private set; }

        private void FillRepositories()
        {
            var nodesByHost = new Dictionary<string, RepositoryPathNode>();
            foreach (var uri in Uris)
            {
                var head = uri.Host;
                if (!nodesByHost.ContainsKey(head))
                {
                    nodesByHost.Add(head, new RepositoryPathNode(head, new List<Uri>(), 0));
                }
                nodesByHost[head].Uris.Add(uri);
            }
            nodes = nodesByHost.Values.Cast<IRepositoryPathNode>();
        }

        public IRepositoryPathTree MergeWith(IRepositoryPathTree otherTree)
        {
            // Duplicates are kept, so a URI present in both trees is listed twice in the merged
            // tree.
            var uris = new List<Uri>(this.Uris);
            uris.AddRange(otherTree.Uris);
            return new RepositoryPathTree(uris);
        }
    }
}
