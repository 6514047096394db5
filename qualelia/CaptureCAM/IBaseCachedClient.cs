/*
 * Lifecycle shared by cached service clients: build, close the channel, dispose, and report the
 * contract type.
 */
using System;

namespace qualelia.CaptureCAM
{
    public interface IBaseCachedClient : IDisposable
    {
        bool IsDisposed { get; }

        bool Build();
        void CloseChannel();
        Type FactoryType { get; }
    }
}
