/*
 * Creates, caches and tears down the cached service clients, keyed by a Guid and, within a Guid,
 * by contract type. CreateCachedClient finds or creates the client for a contract under a lock. It
 * then runs the client's Build on a task that can be cancelled through a per-Guid token.
 * ClearCache cancels that token, removes the client from the cache, disposes it and forgets the
 * token. Each Guid keeps at most one client per contract type. A cancelled token blocks new
 * clients for that Guid until ClearCache removes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using qualelia.Logging;

namespace qualelia.CaptureCAM
{
    public static class CachedClientFactory
    {
        /// <summary>
        /// For each id, a list holding at most one client per FactoryType; an id is removed when
        /// its list becomes empty.
        /// </summary>
        static private Dictionary<Guid, List<IBaseCachedClient>> factoryCache = new Dictionary<Guid, List<IBaseCachedClient>>();
        /// <summary>
        /// One cancellation source per id, shared by all contract types under that id.
        /// </summary>
        static private Dictionary<Guid, System.Threading.CancellationTokenSource> factoryCancellationTokens = new Dictionary<Guid, System.Threading.CancellationTokenSource>();
        static private object cacheLock = new object();
        static private object tokenLock = new object();

        /// <summary>
        /// Returns null for an empty id, a cancelled id, an unknown contract type, a disposed
        /// cached client, or a failed or cancelled build. On success, the same cached client is
        /// returned to every caller, and each successful call adds one user to its channel count.
        /// </summary>
        public static IBaseCachedClient CreateCachedClient<TFactory>(Guid id, string address)
        {
            if (id == Guid.Empty)
            {
                return null;
            }

            System.Threading.CancellationTokenSource cancelTokenSource = null;
            lock (tokenLock)
            {
                if (!factoryCancellationTokens.TryGetValue(id, out cancelTokenSource))
                {
                    factoryCancellationTokens.Add(id, cancelTokenSource = new System.Threading.CancellationTokenSource());
                }
            }
            // A token that ClearCache cancelled but has not yet removed blocks creation for this
            // id.
            if (cancelTokenSource != null && cancelTokenSource.IsCancellationRequested)
            {
                return null;
            }

            if (string.IsNullOrEmpty(address))
            {
                address = "localhost";
            }
            List<IBaseCachedClient> cache = null;
            IBaseCachedClient factory = null;
            lock (cacheLock)
            {
                if (!factoryCache.TryGetValue(id, out cache))
                {
                    qualeliaLogger.DebugFormat("BaseCachedClient Create new cache for type {2}, cache id: {0} and address <<{1}>>", id, address, typeof(TFactory));
                    factory = CreateFactory<TFactory>(id, address);
                    cache = new List<IBaseCachedClient>() { factory };
                    factoryCache.Add(id, cache);
                }
                else
                {
                    // Looks up the client for the requested contract type among the clients
                    // already cached for this id.
                    factory = cache.FirstOrDefault(f => f.FactoryType == typeof(TFactory));
                    if (factory == null)
                    {
                        qualeliaLogger.DebugFormat("BaseCachedClient Create new cache for type {2}, cache id: {0} and address <<{1}>>", id, address, typeof(TFactory));
                        factory = CreateFactory<TFactory>(id, address);
                        cache.Add(factory);
                    }
                }
                // A disposed client is removed so that the next call for the same id and type
                // creates a new one; this call still returns null.
                if (factory != null && factory.IsDisposed)
                {
                    qualeliaLogger.Log(Level.Warning, "BaseCachedClient factory is disposed");
                    cache.Remove(factory);
                    if (cache.Count == 0)
                        factoryCache.Remove(id);
                    return null;
                }
            }
            if (factory == null)
            {
                qualeliaLogger.DebugFormat("BaseCachedClient FAILED creating factory for type {2}, cache id: {0} and address <<{1}>>", id, address, typeof(TFactory));
                return null;
            }

            Task<bool> build = null;
            try
            {
                // The build runs on a task so that ClearCache can cancel the wait through the id's
                // token. Cancelling stops only the wait, not a build that is already running.
                build = Task<bool>.Factory.StartNew(InitFactory, factory, cancelTokenSource.Token);
                build.Wait(cancelTokenSource.Token);
                // A failed build still raised the client's user count, so CloseChannel is called
                // to release that use.
                if (!build.Result)
                {
                    factory.CloseChannel();
                    qualeliaLogger.DebugFormat("BaseCachedClient Failed building and setting up factory for type {2}, cache id: {0} and address <<{1}>>", id, address, typeof(TFactory));
                    return null;
                }
            }
            catch (AggregateException)
            {
                // Task.Wait surfaces a failure or cancellation of the task as an
                // AggregateException; the use is released just as for a failed build.
                factory.CloseChannel();
                qualeliaLogger.DebugFormat("BaseCachedClient Canceled building and setting up factory for type {2}, cache id: {0} and address <<{1}>>", id, address, typeof(TFactory));
                return null;
            }
            catch (OperationCanceledException)
            {
                // Thrown when the token is cancelled while Wait is blocking.
                factory.CloseChannel();
                qualeliaLogger.DebugFormat("BaseCachedClient Canceled building and setting up factory for type {2}, cache id: {0} and address <<{1}>>", id, address, typeof(TFactory));
                return null;
            }
            return factory;
        }

        static bool InitFactory(object state)
        {
            return ((IBaseCachedClient)state).Build();
        }

        /// <summary>
        /// Maps the requested contract interface to its concrete cached client. Any other type
        /// yields null, which the caller reports as a failed creation.
        /// </summary>
        static IBaseCachedClient CreateFactory<TFactory>(Guid id, string address)
        {
            if (typeof(TFactory) == typeof(ICCDiagnostics))
            {
                return new CCDiagnosticsClientCached(id, address);
            }
            if (typeof(TFactory) == typeof(ICCServerBrowse))
            {
                return new ServerBrowseClient(id, address);
            }
            if (typeof(TFactory) == typeof(ICCFileRetrieve))
            {
                return new FileRetrieveClient(id, address);
            }
            if (typeof(TFactory) == typeof(ICCDiagnoseProvider))
            {
                return new CCDiagnoseProviderCached(id, address);
            }
            return null;
        }

        /// <summary>
        /// The token is cancelled first, so that a concurrent CreateCachedClient for this id stops
        /// waiting and new ones return null. Then the client of this contract type is removed and
        /// disposed outside the cache lock. The token is removed last, which allows new clients for
        /// the id again. Because the token is shared, clearing one contract type also cancels
        /// builds of the other types under the same id.
        /// </summary>
        public static void ClearCache<TFactory>(Guid id)
        {
            if (id == Guid.Empty)
            {
                return;
            }

            System.Threading.CancellationTokenSource cancelTokenSource = null;
            lock (tokenLock)
            {
                factoryCancellationTokens.TryGetValue(id, out cancelTokenSource);
            }
            if (cancelTokenSource != null)
            {
                cancelTokenSource.Cancel();
            }

            IBaseCachedClient factory = null;
            lock (cacheLock)
            {
                List<IBaseCachedClient> cache = null;
                if (factoryCache.TryGetValue(id, out cache))
                {
                    int index = -1;
                    for (int i = 0; i < cache.Count; i++)
                    {
                        if (cache[i].FactoryType == typeof(TFactory))
                        {
                            index = i;
                            break;
                        }
                    }
                    if (index > -1)
                    {
                        factory = cache[index];
                        cache.RemoveAt(index);
                    }
                    if (cache.Count == 0)
                    {
                        factoryCache.Remove(id);
                    }
                }
            }
            if (factory != null)
            {
                factory.Dispose();
            }

            if (cancelTokenSource != null)
            {
                lock (tokenLock)
                {
                    factoryCancellationTokens.Remove(id);
                }
            }
        }
    }
}
