/*
 * Hosts a WCF service over net.tcp inside a Windows service, with an installer that registers the
 * service to start automatically under the network service account. Main hands the service to the
 * service control manager. OnStart opens a host on an address read from app settings, then starts
 * a background thread that loads the classifier on a further thread and initializes the search
 * indexes, so startup does not wait for either. OnStop closes the same static host that OnStart
 * created.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Configuration.Install;
using System.Diagnostics;
using System.Net.Security;
using System.ServiceModel;
using System.ServiceProcess;
using System.Threading;
using System.Xml;
using AnswerCloudKnownObjects;
using AnswerCloudKnownObjects.Interfaces;
using AnswerCloudKnownObjects.SearchIndex;
using AnswerCloudServer;
using AnswerCloudServer.DynamicUpdate;

namespace AnswerCloudLogicService
{
    [RunInstaller(true)]
    public partial class ProjectInstaller : Installer
    {
        /// <summary>
        /// Designer setup adds the process installer (NetworkService, no username or password) and
        /// the service installer (automatic start) to Installers.
        /// </summary>
        public ProjectInstaller()
        {
            InitializeComponent();
        }
    }

    static class Program
    {
        static void Main()
        {
            var servicesToRun = new ServiceBase[] 
            { 
                new AnswerCloudWindowsServiceLogic() 
            };
            // Blocks for the life of the process while the service control manager dispatches
            // start, stop and continue requests.
            ServiceBase.Run(servicesToRun);
        }
    }

    public class AnswerCloudWindowsServiceLogic : ServiceBase
    {
        /// <summary>
        /// Static shared state: stays null until OnStart assigns it, and OnStop closes it.
        /// </summary>
        public static ServiceHost serviceHost;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        public AnswerCloudWindowsServiceLogic()
        {
            InitializeComponent();

        }

        protected override void OnStart(string[] args)
        {
            EventLog.WriteEntry("Application Error", "ok AnswerCloud starting", EventLogEntryType.Information);
            try
            {
                // TimeSpan(1, 0, 0, 0) is one day, so idle or slow calls stay open that long, and
                // the int.MaxValue size and reader quotas stop large messages or deep XML from
                // being rejected by the default limits.
                var tcpBinding =
                    new NetTcpBinding
                        {
                            Security = {Mode = SecurityMode.None},
                            ReceiveTimeout = new TimeSpan(1, 0, 0, 0),
                            SendTimeout = new TimeSpan(1, 0, 0, 0),
                            MaxReceivedMessageSize = int.MaxValue,
                            ReaderQuotas =
                                new XmlDictionaryReaderQuotas
                                    {
                                        MaxStringContentLength = int.MaxValue,
                                        MaxDepth = int.MaxValue,
                                        MaxBytesPerRead = int.MaxValue,
                                        MaxNameTableCharCount = int.MaxValue,
                                        MaxArrayLength = int.MaxValue,
                                    }
                        };
                tcpBinding.Security.Transport.ProtectionLevel = ProtectionLevel.None;
                serviceHost = new ServiceHost(typeof (AnswerCloudServer.AnswerCloudServer));
                // The endpoint exposes the IAnswerCloudServer contract at the address in the
                // TCPLogicURIBase setting.
                serviceHost.AddServiceEndpoint(typeof(IAnswerCloudServer), tcpBinding, ConfigurationManager.AppSettings["TCPLogicURIBase"]);
                // The host is listening once Open returns, so requests can arrive before the
                // initialization started on the next line has finished.
                serviceHost.Open();
                new Thread(InitServer).Start();
            }
            catch (CommunicationException exc)
            {
                // Only CommunicationException is handled; rethrowing after the abort makes the
                // service fail to start.
                EventLog.WriteEntry("Application Error", "AnswerCloud abort. error: " + exc.Message + "\r\n" + exc.StackTrace, EventLogEntryType.Error);
                serviceHost.Abort();
                throw;
            }
        }

        private void InitServer()
        {
            // The classifier load and Indexes.Init run at the same time on separate threads.
            new Thread(InitClassifier).Start();
            Indexes.Init();
        }

        private void InitClassifier() 
        {
            EventLog.WriteEntry("Application Error", "Init Classifier", EventLogEntryType.Information);
            // Calls GetServiceData on AnswerCloudService in the most recently loaded assembly,
            // passing the Classifier request type and null, and discards the result.
            DynamicInvoke.InvokeMethod(DynamicInvoke.LastLoadedAssemblyName, "AnswerCloudService", "GetServiceData", new object[] { AnswerCloudKnownObjects.enums.RequestType.Classifier, null });
        }

        protected override void OnStop()
        {
            EventLog.WriteEntry("Application Error", "AnswerCloud stopping", EventLogEntryType.Information);
            serviceHost.Close();
        }

        protected override void OnContinue()
        {
            // Resuming only writes a log entry, and there is no matching pause handler.
            EventLog.WriteEntry("Application Error", "AnswerCloud continue", EventLogEntryType.Information);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ServiceName = "Service1";
            this.CanPauseAndContinue = true;
        }

        #endregion
    }
}
