/*
 * Mono.Addins extension point for a user interface; its Open takes backend and providers in
 * reverse order to IFrontend.Open.
 */
using System.Collections.Generic;
using Mono.Addins;

namespace hgserverbrowser.contracts
{
    [TypeExtensionPoint]
    public interface IUi
    {
        void Open(ICloneBackend backend, IEnumerable<IRepositoryProvider> providers);
    }
}
