/*
 * Supplies Quartz with a remoting proxy to the scheduler at Address. The first call to GetProxy
 * registers one TCP client channel, built from CreateConfiguration's options and held in a static
 * field shared by every instance; later calls reuse it. Each proxy then gets its impersonation
 * level set when Secured is true. The latest proxy is kept statically so other code can reach it
 * through SchedulerExtensions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Timers;

using Common.Logging;

using Quartz;
using Quartz.Impl.Matchers;
using Quartz.Util;
using DataView = System.Data.DataView;
using DataRow = System.Data.DataRow;
using System.Threading;

using System.Net.Security;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using ICSharpCode.SharpZipLib.Zip;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting;
using RoboLibrary.Receipt;
using RoboLibrary.Expressions;


namespace RoboLibrary.Schedule
{
    public class RoboSchedulerProxyFactory : Quartz.Spi.IRemotableSchedulerProxyFactory
    {
        /// <summary>
        /// These settings are write-only from outside and are read only inside GetProxy and
        /// CreateConfiguration.
        /// </summary>
        public string Address { private get; set; }
        public int Timeout { private get; set; }
        public bool Secured { private get; set; }
        public bool Impersonate { private get; set; }
        private ILog logger = LogManager.GetLogger<RoboSchedulerProxyFactory>();

        private static IRoboSchedulerExtensions storage;

        public static IRoboSchedulerExtensions SchedulerExtensions { get { return storage; } }
        private static TcpClientChannel channel;

        public RoboSchedulerProxyFactory()
        {
        }

        public Quartz.Simpl.IRemotableQuartzScheduler GetProxy()
        {
            // Registration happens once per process, because ChannelServices rejects a second
            // channel with the same name, "tcp".
            if (channel == null)
            {
                var prop = CreateConfiguration();
                var sinkProvider = new BinaryClientFormatterSinkProvider();
                var tcpChannel = new TcpClientChannel(prop, sinkProvider);
                // Secured is passed as ensureSecurity, so changing it after the first call has no
                // effect on the channel.
                ChannelServices.RegisterChannel(tcpChannel, Secured);
                channel = tcpChannel;
            }

            var proxy = (Quartz.Simpl.IRemotableQuartzScheduler)Activator.GetObject(typeof(Quartz.Simpl.IRemotableQuartzScheduler), this.Address);
            var sec_dic = System.Runtime.Remoting.Channels.ChannelServices.GetChannelSinkProperties(proxy);

            // Without impersonation the channel properties set no level, so identification is
            // applied here on the proxy's own sink.
            if (Secured)
            {
                if (Impersonate)
                {
                    logger.Info("setting token authentication to impersonate");
                    sec_dic["tokenImpersonationLevel"] = "impersonation";
                }
                else
                {
                    logger.Info("setting token authentication to identify");
                    sec_dic["tokenImpersonationLevel"] = "identification";
                }
            }
            else
            {
                logger.Info("leaving remoting unsecured");
            }

            // Each call overwrites this shared value, so SchedulerExtensions reflects the most
            // recent proxy.
            storage = (IRoboSchedulerExtensions)proxy;

            return proxy;
        }

        /// <summary>
        /// All values are strings; for example, a Timeout of 30000 becomes "30000".
        /// </summary>
        protected virtual IDictionary CreateConfiguration()
        {
            IDictionary properties = new Hashtable();
            properties["name"] = "tcp";
            properties["priority"] = "10";
            properties["timeout"] = Timeout.ToString();
            if (Secured)
            {
                properties["secure"] = "true";
                if (Impersonate)
                {
                    logger.Info("creating token authentication setting for impersonate");
                    properties["tokenImpersonationLevel"] = "impersonation";
                }
            }
            else
            {
                logger.Info("creating remoting unsecured");
            }

            return properties;
        }
    }
}
