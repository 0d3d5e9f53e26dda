/*
 * Mono.Addins extension point for add-ins that clone a repository from a source Uri.
 */
using System;
using Mono.Addins;

namespace hgserverbrowser.contracts
{
    [TypeExtensionPoint]
    public interface ICloneBackend
    {
        void Clone(Uri source);
    }
}
