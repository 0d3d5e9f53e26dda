/*
 * Lists the Mercurial repositories served by hgweb. It fetches the index page in its "spartan"
 * style, pulls each repository link out of the HTML table rows with a regex, and resolves those
 * links against the base URL. The resulting URIs go to an injected path-tree generator. A
 * generator class, registered as a Mono.Addins extension, creates one provider per configured
 * server. Page fetching goes through a replaceable delegate, and web or URI format errors are
 * rethrown as RepositoryLookupFailedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using hgserverbrowser.contracts;
using Mono.Addins;

[assembly: Addin]
[assembly: AddinDependency(Plugin.Name, Plugin.Version)]

namespace hgserverbrowser.repoprovider.hgwebprovider
{
    public class HgWebProvider : IRepositoryProvider
    {
        /// <summary>
        /// Matches one listing row with class parity0 or parity1 and five leading cells: link,
        /// description, contact and age; only the "url" group is read. Lazy quantifiers keep each
        /// match inside one row, and "." does not cross newlines by default, so the page must be
        /// flattened to one line first.
        /// </summary>
        private const string TableRowListingRegex = "<tr\\s+class=\"parity[01]\"><td><a\\s+href=\"(?<url>.*?)\">(?<name>.*?)</a></td><td>(?<decsription>.*?)</td><td>(?<contact>.*?)</td><td\\s+class=\"age\">(?<modified>.*?)</td>.*?</tr>";

        private readonly IRepositoryPathTreeGenerator repoPathTreeGenerator;

        /// <summary>
        /// Fetch function taking a URL and returning the page body; it defaults to an HTTP request
        /// and can be replaced with any other page source.
        /// </summary>
        internal Func<string, string> GetWebPage;

        internal HgWebProvider(string baseUrl, IRepositoryPathTreeGenerator repoPathTreeGenerator)
        {
            // An unparsable base URL fails here, at construction, rather than on the first lookup.
            BaseUrl = GetUri(baseUrl);
            GetWebPage = GetWebPageByWebRequest;
            this.repoPathTreeGenerator = repoPathTreeGenerator;
        }

        private Uri BaseUrl { get; set; }

        internal IEnumerable<Uri> GetRepositoryUris()
        {
            var uris = new List<Uri>();

            var webPage = GetWebPage(BaseUrl.AbsoluteUri + "?style=spartan").Replace("\r\n", string.Empty).Replace("\n", string.Empty);
            var regex = new Regex(TableRowListingRegex);
            var results = regex.Matches(webPage);
            uris.AddRange(
                results
                    .Cast<Match>()
                    .Where(match => match.Success)
                    .Select(match => match.Groups["url"].Value.Trim().Replace("?style=spartan", string.Empty))
                    .Select(url => new Uri(BaseUrl, url)));

            return uris;
        }

        public IRepositoryPathTree GetRepositories()
        {
            var paths = GetRepositoryUris();
            return repoPathTreeGenerator.Generate(paths);
        }

        internal bool IsRepo(string name)
        {
            // True only for a non-empty name that is not one of the listing's column headers or
            // feed and archive link captions.
            return !string.IsNullOrEmpty(name) &&
                   name != "Description" &&
                   name != "Name" &&
                   name != "Contact" &&
                   name != "Last modified" &&
                   name != "zip" &&
                   name != "RSS" &&
                   name != "Atom";
        }

        private Uri GetUri(string baseUrl)
        {
            try
            {
                return new Uri(baseUrl);
            }
            catch (UriFormatException ex)
            {
                throw new contracts.exceptions.RepositoryLookupFailedException(
                    string.Format("\"{0}\" is not a known uri. Did you forgot to prefix with \"http://\"?", baseUrl), ex);
            }
        }

        private string GetWebPageByWebRequest(string url)
        {
            try
            {
                var request = (HttpWebRequest) WebRequest.Create(url);
                using (var response = (HttpWebResponse) request.GetResponse())
                {
                    var responseStream = response.GetResponseStream();
                    if (responseStream == null)
                    {
                        // A missing stream yields an empty page, so no rows match and no URIs are
                        // returned.
                        return string.Empty;
                    }
                    using (var readStream = new System.IO.StreamReader(responseStream))
                    {
                        return readStream.ReadToEnd();
                    }
                }
            }
            catch (WebException ex)
            {
                throw new contracts.exceptions.RepositoryLookupFailedException(string.Format("Unable to access hgweb: {0}", url),
                                                                     ex);
            }
            catch (UriFormatException ex)
            {
                throw new contracts.exceptions.RepositoryLookupFailedException(
                    string.Format("\"{0}\" is not a known uri. Try prefixing http://", url), ex);
            }
        }
    }

    [Extension]
    public class HgWebProviderGenerator : IRepositoryProviderGenerator
    {
        public IEnumerable<IRepositoryProvider> GetRepositoryProviders(IRepositoryPathTreeGenerator repositoryPathTreeGenerator)
        {
            // Providers are created lazily, one per configured server entry, as the sequence is
            // enumerated.
            foreach (string server in Properties.Settings.Default.Servers)
            {
                yield return new HgWebProvider(server, repositoryPathTreeGenerator);
            }
        }
    }
}
