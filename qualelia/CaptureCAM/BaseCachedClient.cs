/*
 * Keeps one WCF channel factory and one channel over a net.tcp binding, and rebuilds them when
 * they are missing or not open. Derived classes supply the storage for Factory and Channel plus
 * the binding, the endpoint format and the host. InternalBuild counts one user in and makes sure
 * both objects are open, while InternalCloseChannel counts one user out and closes the channel
 * when the count drops to zero. Dispose closes both objects once, regardless of the count. Build
 * and close failures are logged or swallowed and reported as false rather than thrown.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using qualelia.Logging;
using System.Threading;
using qualelia.CaptureCAM.Utility;
using System.ServiceModel.Description;

namespace qualelia.CaptureCAM
{
    public abstract class BaseCachedClient<T> : IDisposable
    {
        protected abstract IChannelFactory<T> Factory { get; set; }
        protected abstract T Channel {get; set; }
        protected abstract Guid Id { get;  }
        protected abstract string Address { get; }
        protected abstract string Endpoint { get; }
        protected abstract NetTcpBinding Binding { get; }

        protected abstract void ClearChannel();

        /// <summary>
        /// The channel is closed when the shared count reaches zero or lower, so one more release
        /// than acquire still closes it.
        /// </summary>
        protected void InternalCloseChannel()
        {
            if (Interlocked.Decrement(ref channelrefcount) <= 0)
            {
                CloseChannel();
            }
        }
        /// <summary>
        /// The count is raised before the build runs and stays raised even when the build fails, so
        /// a caller that gets false still has to call InternalCloseChannel once to balance it.
        /// </summary>
        protected bool InternalBuild()
        {
            Interlocked.Increment(ref channelrefcount);
            return InternalBuild(0);
        }

        /// <summary>
        /// retry counts rebuilds after a channel could not be reopened. Passes run for retry 0
        /// through 5, so at most six attempts; the seventh call throws, and the catch below turns
        /// that into false.
        /// </summary>
        private bool InternalBuild(int retry)
        {
            try
            {
                if (retry > 5)
                {
                    throw new Exception("InternalBuild retry exceed");
                }
                if (Factory == null)
                {
                    if (!BuildFactory())
                    {
                        throw new Exception("Creating factory failed.");
                    }
                }
                // A factory that exists but is faulted or closed is replaced. BuildFactory also
                // drops the current channel, because that channel came from the old factory.
                if (Factory.State != CommunicationState.Opened)
                {//Reopen factory
                    qualeliaLogger.DebugFormat("BaseCachedClient REBUILD factory for type {2}, cache id {0} and address <<{1}>>", Id, Address, typeof(T));
                    if (!BuildFactory())
                    {
                        throw new Exception("Reopening factory failed.");
                    }
                }
                ICommunicationObject proxy = null;
                // An existing channel proxy is reused as it is; only when there is none is a new
                // channel created and opened here.
                if (Channel is ICommunicationObject)
                {
                    proxy = Channel as ICommunicationObject;
                }
                else if (!BuildChannel(out proxy))
                {
                    throw new Exception("Creating channel failed.");
                }
                if (proxy.State != CommunicationState.Opened)
                {
                    qualeliaLogger.DebugFormat("BaseCachedClient REBUILD channel for type {2}, cache id {0} and address <<{1}>>", Id, Address, typeof(T));
                    // A failed reopen has already closed the factory inside BuildChannel. Clearing
                    // both here makes the next pass build a new factory before it builds a new
                    // channel.
                    if (!BuildChannel(proxy))
                    {
                        CloseChannel();
                        CloseFactory();
                        return InternalBuild(++retry);
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                qualeliaLogger.Log(e, "BaseCachedClient Build");
                return false;
            }
        }

        private bool BuildFactory()
        {
            try
            {
                if (Factory != null)
                {
                    Factory.Close();
                }
            }
            catch (Exception)
            {
            }
            try
            {
                qualeliaLogger.DebugFormat("BaseCachedClient Creating ChannelFactory for type {2}, cache id {0} and address <<{1}>>", Id, Address, typeof(T));
                Factory = new ChannelFactory<T>(Binding, new EndpointAddress(String.Format(Endpoint, Address)));
                Factory.Open();
                if (Channel != null)
                {
                    CloseChannel();
                }
                return true;
            }
            catch (Exception e)
            {
                qualeliaLogger.Log(e, "BaseCachedClient BuildFactory");
                Factory = null;
                return false;
            }
        }

        private bool BuildChannel(out ICommunicationObject proxy)
        {
            if (BuildChannel(null))
            {
                proxy = Channel as ICommunicationObject;
                return proxy != null;
            }
            else
            {
                proxy = null;
                return false;
            }
        }

        /// <summary>
        /// The given proxy is closed first and any error is ignored. A new channel is then created
        /// from the current factory and opened. If that fails, the factory is closed as well, so
        /// the caller's next attempt starts over with a new factory.
        /// </summary>
        private bool BuildChannel(ICommunicationObject proxy)
        {
            try
            {
                if (proxy != null)
                {
                    proxy.Close();
                }
            }
            catch (Exception) { }
            try
            {
                Channel = Factory.CreateChannel(new EndpointAddress(String.Format(Endpoint, Address)));
                (Channel as ICommunicationObject).Open();
                return true;
            }
            catch (Exception e)
            {
                qualeliaLogger.Log(e, "BaseCachedClient BuildFactory");
                CloseFactory();
                return false;
            }
        }

        /// <summary>
        /// Closing errors are ignored. ClearChannel lets the derived class reset its own Channel
        /// storage afterwards.
        /// </summary>
        private void CloseChannel()
        {
            var proxy = Channel as ICommunicationObject;
            if (proxy != null)
            {
                try
                {
                    proxy.Close();
                }
                catch (Exception) { }
            }
            ClearChannel();
        }

        private void CloseFactory()
        {
            if (Factory != null)
            {
                try
                {
                    Factory.Close();
                }
                catch (Exception) { }
            }
            Factory = null;
        }

        #region IDispose
        private bool isDisposed = false;

        /// <summary>
        /// Runs only once. It ignores the user count, so users still holding the client lose the
        /// channel too.
        /// </summary>
        public void Dispose()
        {
            if (isDisposed)
            {
                return;
            }
            isDisposed = true;
            CloseChannel();
            CloseFactory();
            qualeliaLogger.DebugFormat("Dispose cache id {0} and address <<{1}>>", Id, Address);
        }

        protected bool Disposed
        {
            get
            {
                return isDisposed;
            }
        }

        /// <summary>
        /// Has an effect only when Factory is a ChannelFactory&lt;T&gt;. It sets the object-graph
        /// limit on the serializer behavior of every contract operation, so it needs a built
        /// factory. Build calls it only after InternalBuild succeeded.
        /// </summary>
        protected void SetMaxItemsInObjectGraph(int maxItems)
        {
            DataContractSerializerOperationBehavior behavior = null;
            ChannelFactory<T> factory = Factory as ChannelFactory<T>;
            if (factory != null)
            {
                //increase max items in grpah
                try
                {
                    foreach (OperationDescription op in factory.Endpoint.Contract.Operations)
                    {
                        behavior = op.Behaviors.Find<DataContractSerializerOperationBehavior>();
                        if (behavior != null)
                        {
                            behavior.MaxItemsInObjectGraph = maxItems;
                        }
                    }
                }
                catch (Exception e)
                {
                    Utility.Logging.HandleSilent(e, "BaseCachedClient<T> SetMaxItemsInObjectGraph");
                }
            }
        }

        /// <summary>
        /// The number of open InternalBuild calls not yet matched by InternalCloseChannel; it is
        /// changed only through Interlocked.
        /// </summary>
        private int channelrefcount = 0;
        #endregion
    }
}
