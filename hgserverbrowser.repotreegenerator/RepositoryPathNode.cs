/*
 * Turns repository URIs into one level of a lazily expanded tree. Each node holds the URIs that
 * share its head. Its children are built on the first read of Childs by grouping those URIs on the
 * path segment at the node's position. Each child gets position plus one, so walking down the tree
 * steps through the path one segment at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using hgserverbrowser.contracts;

namespace hgserverbrowser.repotreegenerator
{
    public class RepositoryPathNode : IRepositoryPathNode
    {
        /// <summary>
        /// Zero-based index into the path segments from AsParts that this node's children are keyed
        /// on.
        /// </summary>
        private readonly int position;
        private IEnumerable<IRepositoryPathNode> childs;

        public RepositoryPathNode(string head, IEnumerable<Uri> uris, int position)
        {
            this.position = position;
            Head = head;
            Uris = new List<Uri>(uris);
        }

        public bool IsLeaf
        {
            get
            {
                // A node with one URI counts as a leaf even if that URI has further path segments.
                return Uris.Count == 1;
            }
        }

        #region IRepositoryPathNode Members

        public IEnumerable<IRepositoryPathNode> Childs
        {
            get
            {
                // Children are built once and cached, so URIs added to Uris later do not appear in
                // Childs.
                if (childs == null)
                {
                    FillChilds();
                }
                return childs;
            }
        }

        public string Head { get; set; }
        IEnumerable<Uri> IRepositoryPathNode.Uris
        {
            get { return this.Uris; }
        }

        public List<Uri> Uris { get; set; }

        #endregion

        private void FillChilds()
        {
            var childsByHead = new Dictionary<string, RepositoryPathNode>();
            foreach (var repositoryPath in Uris)
            {
                var pathParts = repositoryPath.AsParts();
                // URIs whose path ends above this level get no child; at position 1, "/a" is
                // dropped while "/a/b" goes under "b".
                if (pathParts.Length > position)
                {
                    var head = pathParts[position];
                    if (!childsByHead.ContainsKey(head))
                    {
                        childsByHead.Add(head, new RepositoryPathNode(head, new List<Uri>(), position + 1));
                    }
                    childsByHead[head].Uris.Add(repositoryPath);
                }
            }
            this.childs = childsByHead.Values.Cast<IRepositoryPathNode>();
        }
    }
}
