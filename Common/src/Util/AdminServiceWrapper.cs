/*
 * Runs a caller's code block against a WCF channel, keeping one ChannelFactory per endpoint
 * configuration name for each T. Use gets a factory from CreateChannelFactory, which reuses the
 * cached one unless it has faulted, in which case it drops it and builds a new one. Use then
 * creates and opens a channel, hands it to the delegate and always ends the channel afterwards.
 * Errors from the channel or the delegate are logged, not rethrown, so a failed call gives the
 * caller neither a result nor an exception.
 */
using System;
using System.Collections.Concurrent;
using System.ServiceModel;
using com.bravarex.piwis.Common.Logging;
using System.Diagnostics.CodeAnalysis;
using com.bravarex.piwis.Common.Util;

namespace com.bravarex.piwis.Common.Util
{
    /// <summary>
    /// Used to create ChannelFactory and Channels for the service client 
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class AdminServiceWrapper<T>
    {
        /// <summary>
        /// Static per closed generic type, so each T has its own cache, shared by every instance
        /// and thread and keyed by endpoint configuration name.
        /// </summary>
        private static readonly ConcurrentDictionary<string, ChannelFactory<T>> ChannelFactories;

        static AdminServiceWrapper()
        { 
            ChannelFactories = new ConcurrentDictionary<string, ChannelFactory<T>>();
        }

        /// <summary>
        /// Returns a new wrapper on each access; all state lives in the static cache, so any
        /// instance behaves the same.
        /// </summary>
        public static AdminServiceWrapper<T> Instance
        {
            get { return new AdminServiceWrapper<T>(); }
        }

        public void Use(UseServiceDelegate<T> codeBlock, string endpointConfigurationName = "AdminServiceEndpoint")
        {
            object proxy = null;
            // Set only after the delegate returns, so the finally block can tell a clean run from
            // a failure in creating, opening or the delegate.
            bool success = false;
            try
             {
                 ChannelFactory<T> channelFactory = CreateChannelFactory(endpointConfigurationName);

                Logger.LogDebug("AdminServiceWrapper.Use() going to create a new channel...");
                proxy = (IClientChannel)channelFactory.CreateChannel();

                 ((IClientChannel)proxy).Open();
                 codeBlock((T)proxy);
                 success = true;
             }
            catch (ProtocolException protocolException)
            {
                Logger.LogWarning("AdminServiceWrapper.Use() protocolException: {0}", protocolException.Message);
            }
            catch (EndpointNotFoundException endpointNotFoundException)
            {
                Logger.LogWarning("AdminServiceWrapper.Use() endpointNotFoundException: {0}", endpointNotFoundException.Message);
            }
            catch (System.Exception exception)
            {
                Logger.LogError("AdminServiceWrapper.Use() error:", exception);
            }
            finally
            {
                // A failed channel is aborted rather than closed, since Close on a faulted channel
                // throws; if the failure came before CreateChannel, proxy is null and nothing is
                // aborted.
                if (!success)
                {
                    Logger.LogWarning("AdminServiceWrapper.Use() going to Abort");
                    IClientChannel channel = proxy as IClientChannel;
                    if (channel != null)
                    {
                        channel.Abort();
                    }
                }
                else
                {
                    // Close errors are swallowed so that a call that succeeded is not turned into
                    // a failure.
                    try
                    {
                        ((IClientChannel)proxy).Close();
                    }
                    catch
                    {
                        // igore
                    }
                }

                IDisposable disposable = proxy as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        } 

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope"
        )]
        private ChannelFactory<T> CreateChannelFactory(string endpointConfigurationName)
        {
            ChannelFactory<T> serviceClientFactory;
            if (ChannelFactories.TryGetValue(endpointConfigurationName, out serviceClientFactory))
            {
                // A faulted factory cannot make channels again, so it is removed here and a new
                // one is built below.
                if (serviceClientFactory.State == CommunicationState.Faulted)
                {
                    Logger.LogWarning("AdminServiceWrapper.CreateChannelFactory() going to remove factory: {0} because of it's state: {1}", endpointConfigurationName, serviceClientFactory.State);
                    ChannelFactory<T> channelFactory;
                    ChannelFactories.TryRemove(endpointConfigurationName, out channelFactory);
                    
                }
                else
                {
                    return serviceClientFactory;
                }
            }

            Logger.LogDebug("AdminServiceWrapper.CreateChannelFactory() going to create a new channel factory endpointConfigurationName: {0} ...", endpointConfigurationName);
            // Takes the binding and address from the client endpoint element of this name in the
            // application configuration.
            serviceClientFactory = new ChannelFactory<T>(endpointConfigurationName);
            ChannelFactories.TryAdd(endpointConfigurationName, serviceClientFactory);
            return serviceClientFactory; 
        }
    }
}
