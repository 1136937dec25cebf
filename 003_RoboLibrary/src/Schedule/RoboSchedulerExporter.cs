/*
 * Exposes a Quartz scheduler to remote clients over .NET Remoting. Bind wraps the scheduler in a
 * RoboSchedulerWrapper, registers a TCP or HTTP channel for the configured port, and marshals the
 * wrapper under BindName. UnBind later disconnects that same wrapper. Channel settings are read
 * from the properties only when the channel is registered, so they must be set before Bind. A
 * static table shared by every instance remembers which type and port pairs are already
 * registered, and failures during marshal or disconnect are logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;

using Common.Logging;
using Quartz;
using Quartz.Spi;
using Quartz.Simpl;

namespace RoboLibrary.Schedule
{
    /// <summary>
    /// A utility class used on server-side to export remoting-enabled Scheduler
    /// to the client-side.
    /// </summary>
    /// <remarks>
    /// A server application creates native scheduler instance and uses this class to
    /// make it remotable. Clients than use <see cref="RemoteScheduler" /> to obtain
    /// an instance of <see cref="IScheduler" />.
    /// </remarks>
    public class RoboSchedulerExporter : ISchedulerExporter
    {
        public const string ChannelTypeTcp = "tcp";
        public const string ChannelTypeHttp = "http";
        private const string DefaultBindName = "QuartzScheduler";
        private const string DefaultChannelName = "tcp";
        /// <summary>
        /// Keys have the form type_port, for example "tcp_555". The values are placeholder objects,
        /// because only the presence of a key is checked.
        /// </summary>
        private static readonly Dictionary<string, object> registeredChannels = new Dictionary<string, object>();

        private readonly ILog log;

        /// <summary>
        /// Set by Bind and read by UnBind. The scheduler passed to UnBind is only validated, while
        /// this wrapper is what gets disconnected.
        /// </summary>
        private RoboSchedulerWrapper m_wrapper;
        
        /// <summary>
        /// Port keeps its default of 0, so no channel is registered until Port is set to a positive
        /// value.
        /// </summary>
        public RoboSchedulerExporter()
        {
            ChannelType = ChannelTypeTcp;
            TypeFilterLevel = TypeFilterLevel.Full;
            RejectRemoteRequests = true;
            ChannelName = DefaultChannelName;
            BindName = DefaultBindName;
            log = LogManager.GetLogger(GetType());
        }

        /// <summary>
        /// Binds provided scheduler using remoting to current host.
        /// </summary>
        /// <param name="scheduler"></param>
        public virtual void Bind(IRemotableQuartzScheduler scheduler)
        {
            if (scheduler == null)
            {
                throw new ArgumentNullException("scheduler");
            }

            // Each call replaces any earlier wrapper, so UnBind affects only the most recent Bind.
            m_wrapper = new RoboSchedulerWrapper(scheduler);

            // Runs outside the try block, so an unknown ChannelType escapes Bind as an
            // ArgumentException. A zero Port only logs an error, and marshalling still goes ahead.
            RegisterRemotingChannelIfNeeded();

            try
            {
                // Publishes the wrapper at the URI BindName on every channel registered in the
                // process.
                RemotingServices.Marshal(m_wrapper, BindName);
                Log.Info(string.Format(CultureInfo.InvariantCulture, "Successfully marshalled remotable scheduler under name '{0}'", BindName));
            }
            catch (RemotingException e)
            {
                Log.Error("RemotingException during Bind", e);
            }
            catch (System.Security.SecurityException e)
            {
                Log.Error("SecurityException during Bind", e);
            }
            catch (Exception e)
            {
                Log.Error("Exception during Bind", e);
            }
        }

        protected virtual void RegisterRemotingChannelIfNeeded()
        {
            // When either value is missing, an error is logged and nothing is registered. No
            // exception is thrown.
            if (Port > 0 && ChannelType != null)
            {
                // make sure we allow serialized objects to be remoted to client.
                IDictionary properties = CreateConfiguration();
                // The formatter's TypeFilterLevel controls which serialized types it will
                // deserialize. The default here is Full.
                BinaryServerFormatterSinkProvider binSinkProvider = new BinaryServerFormatterSinkProvider();
                binSinkProvider.TypeFilterLevel = TypeFilterLevel;

                string registrationKey = ChannelType + "_" + Port;

                // A second exporter using the same type and port returns at this point and relies
                // on the channel that is already registered.
                if (registeredChannels.ContainsKey(registrationKey))
                {
                    Log.Warn(string.Format("Channel '{0}' already registered for port {1}, not registering again", ChannelType, Port));
                    return;
                }
                
                IChannel channel;
                // This is a case-sensitive comparison, so "TCP" falls through to the exception.
                if (ChannelType == ChannelTypeHttp)
                {
                    channel = new HttpChannel(properties, null, binSinkProvider);

                }
                else if (ChannelType == ChannelTypeTcp)
                {
                    channel = new TcpChannel(properties, null, binSinkProvider);
                }
                else
                {
                    throw new ArgumentException("Unknown remoting channel type '" + ChannelType + "'");
                }

                if (RejectRemoteRequests)
                {
                    Log.Info("Remoting is NOT accepting remote calls");
                }
                else
                {
                    Log.Info("Remoting is allowing remote calls");
                }
                Log.Info(string.Format(CultureInfo.InvariantCulture, "Registering remoting channel of type '{0}' to port ({1}) with name ({2})", channel.GetType(), Port, channel.ChannelName));
                // Secured is passed here as the ensureSecurity flag and also written as the
                // "secure" property.
                ChannelServices.RegisterChannel(channel, Secured);

                // The key is recorded only after RegisterChannel returns. If registration throws,
                // a later Bind will try again.
                registeredChannels.Add(registrationKey, new object());
                
                Log.Info("Remoting channel registered successfully");
            }
            else
            {
                log.Error("Cannot register remoting if port or channel type not specified");
            }
        }

        protected virtual IDictionary CreateConfiguration()
        {
            IDictionary properties = new Hashtable();
            properties["port"] = Port;
            properties["name"] = ChannelName;
            // Flags are added as the string "true" when enabled and left out entirely when
            // disabled.
            if (RejectRemoteRequests)
            {
                properties["rejectRemoteRequests"] = "true";
            }
            if (Secured)
            {
                properties["secure"] = "true";
                // Impersonation is considered only on a secured channel.
                if (Impersonate)
                {
                    properties["impersonate"] = "true";
                }
            }
            return properties;
        }

        /// <summary>
        /// Unbinds remotable scheduler from current host.
        /// </summary>
        /// <param name="scheduler"></param>
        public virtual void UnBind(IRemotableQuartzScheduler scheduler)
        {
            if (scheduler == null)
            {
                throw new ArgumentNullException("scheduler");
            }

            // The argument must be a MarshalByRefObject, yet Disconnect acts on the stored wrapper
            // instead.
            if(!(scheduler is MarshalByRefObject))
            {
                throw new ArgumentException("Exported scheduler must be of type MarshallByRefObject", "scheduler");
            }

            try
            {
                RemotingServices.Disconnect(m_wrapper);
                Log.Info("Successfully disconnected remotable scheduler");
            }
            catch (ArgumentException e)
            {
                Log.Error("ArgumentException during Unbind", e);
            }
            catch (System.Security.SecurityException e)
            {
                Log.Error("SecurityException during Unbind", e);
            }
            catch (Exception e)
            {
                Log.Error("Exception during Unbind", e);
            }
        }

        protected virtual ILog Log
        {
            get { return log; }
        }

        /// <summary>
        /// Must be greater than 0 for a channel to be registered.
        /// </summary>
        public virtual int Port { get; set; }

        public virtual string BindName { get; set; }

        public virtual string ChannelName { get; set; }

        public virtual string ChannelType { get; set; }

        public virtual TypeFilterLevel TypeFilterLevel { get; set; }

        public virtual bool RejectRemoteRequests { get; set; }

        public virtual bool Secured { get; set; }

        public virtual bool Impersonate { get; set; }
    }
}
