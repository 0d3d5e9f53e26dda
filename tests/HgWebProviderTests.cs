/*
 * Tests HgWebProvider with a stubbed page fetcher and with a real closed port. Repository links in
 * the spartan index, resolved against the base address, become the provider's repository
 * addresses. A base address without a scheme fails at construction, and a server refusing the
 * connection fails GetRepositories, both with RepositoryLookupFailedException.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using hgserverbrowser.contracts.exceptions;
using hgserverbrowser.repoprovider.hgwebprovider;
using hgserverbrowser.repotreegenerator;
using Xunit;

namespace hgserverbrowser.tests
{
	public class HgWebProviderTests
	{
		/// <summary>
		/// The index table of "hg serve --web-conf" with ?style=spartan, as Mercurial 6.3 gives it.
		/// </summary>
		internal const string SpartanIndex = @"<table>
    <tr>
        <td><a href=""?sort=name"">Name</a></td>
        <td><a href=""?sort=description"">Description</a></td>
        <td><a href=""?sort=contact"">Contact</a></td>
        <td><a href=""?sort=lastchange"">Last modified</a></td>
        <td>&nbsp;</td>
    </tr>
<tr class=""parity0"">
<td><a href=""/alpha/?style=spartan"">alpha</a></td>
<td>unknown</td>
<td>&#117;&#110;&#107;&#110;&#111;&#119;&#110;</td>
<td class=""age"">Mon, 14 Dec 2026 00:01:43 +0000</td>
<td class=""indexlinks"">
<a href=""/alpha/rss-log"">RSS</a>
<a href=""/alpha/atom-log"">Atom</a>
</td>
</tr>
<tr class=""parity1"">
<td><a href=""/group/beta/?style=spartan"">group/beta</a></td>
<td>unknown</td>
<td>&#117;&#110;&#107;&#110;&#111;&#119;&#110;</td>
<td class=""age"">Mon, 14 Dec 2026 00:01:43 +0000</td>
<td class=""indexlinks"">
<a href=""/group/beta/rss-log"">RSS</a>
<a href=""/group/beta/atom-log"">Atom</a>
</td>
</tr>
</table>";

		/// <summary>
		/// Replaces the provider's page download with getWebPage, so tests feed fixed HTML and can
		/// see the requested URL; ViewModelTests reuses this.
		/// </summary>
		internal static HgWebProvider Provider(string baseUrl, Func<string, string> getWebPage)
		{
			var provider = new HgWebProvider(baseUrl, new RepositoryPathTreeGenerator());
			provider.GetWebPage = getWebPage;
			return provider;
		}

		[Fact]
		public void SpartanIndexGivesRepositoryAddressesOnTheBaseAddress()
		{
			string requested = null;
			var provider = Provider("http://127.0.0.1:8000/", url => { requested = url; return SpartanIndex; });

			var uris = provider.GetRepositories().Uris.Select(uri => uri.AbsoluteUri);

			Assert.Equal("http://127.0.0.1:8000/?style=spartan", requested);
			Assert.Equal(new[] { "http://127.0.0.1:8000/alpha/", "http://127.0.0.1:8000/group/beta/" }, uris);
		}

		[Fact]
		public void MalformedBaseAddressOrUnreachableServerFailsTheLookup()
		{
			Assert.Throws<RepositoryLookupFailedException>(() => new HgWebProvider("hg.example/repos", new RepositoryPathTreeGenerator()));

			// Port 0 lets the operating system pick a free port, and stopping the listener leaves
			// nothing listening there, so the connection is refused.
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			var closedPort = ((IPEndPoint) listener.LocalEndpoint).Port;
			listener.Stop();
			var provider = new HgWebProvider("http://127.0.0.1:" + closedPort + "/", new RepositoryPathTreeGenerator());
			Assert.Throws<RepositoryLookupFailedException>(() => provider.GetRepositories());
		}
	}
}
