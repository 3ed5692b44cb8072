/*
 * Returns a disposer for a given name, typed only as Object.
 */
using System;

namespace TorvaRio.Debug.Internal
{
    public interface IProfilerDisposerFactory
    {
        Object GetDisposer(String name);
    }
}
