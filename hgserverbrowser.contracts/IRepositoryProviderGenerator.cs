/*
 * Mono.Addins extension point for add-ins that produce repository providers, given a path tree
 * generator as input.
 */
using System.Collections.Generic;
using Mono.Addins;

namespace hgserverbrowser.contracts
{
    [TypeExtensionPoint]
    public interface IRepositoryProviderGenerator
    {
        IEnumerable<IRepositoryProvider> GetRepositoryProviders(IRepositoryPathTreeGenerator repositoryPathTreeGenerator);
    }
}
