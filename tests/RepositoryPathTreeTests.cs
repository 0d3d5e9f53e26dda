/*
 * Tests RepositoryPathTreeGenerator. Addresses become a tree whose top nodes are hosts and whose
 * deeper nodes are path segments, and a node holding a single address is a leaf. MergeWith
 * combines two generated trees and keeps both address lists in order.
 */
using System;
using System.Linq;
using hgserverbrowser.contracts;
using hgserverbrowser.repotreegenerator;
using Xunit;

namespace hgserverbrowser.tests
{
	public class RepositoryPathTreeTests
	{
		private static readonly Uri[] HostA = { new Uri("http://a/x/one/"), new Uri("http://a/x/two/"), new Uri("http://a/y/") };
		private static readonly Uri[] HostB = { new Uri("http://b/z/") };

		/// <summary>
		/// Single fails the test when no child, or more than one child, has that head.
		/// </summary>
		private static IRepositoryPathNode Child(IRepositoryPathNode node, string head)
		{
			return node.Childs.Single(child => child.Head == head);
		}

		[Fact]
		public void NodesPerHostThenPathSegmentWithLeavesForSingleAddresses()
		{
			var nodes = new RepositoryPathTreeGenerator().Generate(HostA.Concat(HostB)).Nodes.ToList();

			Assert.Equal(new[] { "a", "b" }, nodes.Select(node => node.Head));
			var a = nodes[0];
			// Host a holds three addresses, so it branches into x and y, while b holds only one
			// and is a leaf.
			Assert.False(a.IsLeaf);
			Assert.Equal(new[] { "x", "y" }, a.Childs.Select(child => child.Head));
			Assert.Equal(new[] { "one", "two" }, Child(a, "x").Childs.Select(child => child.Head));
			Assert.Equal(HostA[1], Child(Child(a, "x"), "two").Uris.Single());
			Assert.True(Child(a, "y").IsLeaf);
			Assert.True(nodes[1].IsLeaf);
		}

		[Fact]
		public void MergeWithHoldsBothSetsOfAddresses()
		{
			var generator = new RepositoryPathTreeGenerator();

			var merged = generator.Generate(HostA).MergeWith(generator.Generate(HostB));

			Assert.Equal(HostA.Concat(HostB), merged.Uris);
			Assert.Equal(new[] { "a", "b" }, merged.Nodes.Select(node => node.Head));
		}
	}
}
