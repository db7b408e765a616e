/*
 * End-to-end tests. One starts the built service under mono-service and calls it over net.tcp. It
 * then pauses, continues and stops the service with Unix signals and checks its event log. The
 * other test checks in-process that a newer logic file serves the calls. Classify retries until
 * the service answers, and Signal sends signals to the process id that mono-service keeps in the
 * lock file.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using AnswerCloudKnownObjects.enums;
using AnswerCloudKnownObjects.Interfaces;
using AnswerCloudKnownObjects.SearchIndex;
using AnswerCloudServer.DynamicUpdate;
using Xunit;

namespace AnswerCloudService.Tests
{
    public class AnswerCloudServiceTests
    {
        [Fact]
        public void ServiceStartsServesPausesContinuesAndStops()
        {
            // Finds the service's output folder by replacing the test project's name in the test
            // output path.
            var exeFolder = AppDomain.CurrentDomain.BaseDirectory.Replace("AnswerCloudService.Tests", "AnswerCloudService");
            var logFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            var lockFile = Path.Combine(logFolder, "service.lock");
            Directory.CreateDirectory(logFolder);
            var start = new ProcessStartInfo("mono-service", "--debug -l:" + lockFile + " AnswerCloudService.exe")
            {
                WorkingDirectory = exeFolder,
                UseShellExecute = false
            };
            // Sends the service's event log entries to the temp folder, where they are read back
            // as *.log files after the service stops.
            start.EnvironmentVariables["MONO_EVENTLOG_TYPE"] = "local:" + logFolder;
            var service = Process.Start(start);
            var factory = new ChannelFactory<IAnswerCloudServer>(new NetTcpBinding(SecurityMode.None), ConfigurationManager.AppSettings["TCPLogicURIBase"]);
            try
            {
                // This first call goes through Classify because the service may still be starting;
                // the later calls use one channel directly.
                Assert.Equal("weather", Classify(factory, "Rain and wind, then SNOW"));
                var channel = factory.CreateChannel();
                Assert.Equal("music", channel.GetServiceData(RequestType.Classifier, "a band plays a song at the concert"));
                Assert.Null(channel.GetServiceData(RequestType.Classifier, ""));
                // USR1 pauses the service and USR2 continues it; the call after them shows the
                // service answers again.
                Signal("USR1", lockFile);
                Signal("USR2", lockFile);
                Assert.Equal("sport", channel.GetServiceData(RequestType.Classifier, "the team scored a goal"));
            }
            finally
            {
                // Abort drops the channels without a graceful close, and TERM then stops the
                // service, which is given up to 20 seconds to exit.
                factory.Abort();
                Signal("TERM", lockFile);
                service.WaitForExit(20000);
            }
            var log = string.Concat(Directory.GetFiles(logFolder, "*.log", SearchOption.AllDirectories).Select(File.ReadAllText));
            Assert.Contains("ok AnswerCloud starting", log);
            Assert.Contains("Init Classifier", log);
            Assert.Contains("AnswerCloud continue", log);
            Assert.Contains("AnswerCloud stopping", log);
        }

        [Fact]
        public void NewerLogicFileServesTheCalls()
        {
            // The logic runs inside this process here, so the word index has to be loaded first.
            Indexes.Init();
            var folder = AppDomain.CurrentDomain.BaseDirectory;
            var newer = Path.Combine(folder, "AnswerCloudLogic.2.dll");
            File.Copy(Path.Combine(folder, "AnswerCloudLogic.dll"), newer, true);
            // Set one minute ahead so the copy sorts before the original by last write time.
            File.SetLastWriteTimeUtc(newer, DateTime.UtcNow.AddMinutes(1));
            try
            {
                Assert.Equal(newer, DynamicInvoke.LastLoadedAssemblyName);
                Assert.Equal("sport", DynamicInvoke.InvokeMethod(newer, "AnswerCloudService", "GetServiceData", new object[] { RequestType.Classifier, "Tennis match" }));
            }
            finally
            {
                File.Delete(newer);
            }
        }

        private static string Classify(ChannelFactory<IAnswerCloudServer> factory, string text)
        {
            // Up to 60 tries, 500 ms apart, which is about 30 seconds; exceptions and null answers
            // both count as not ready yet.
            for (var attempt = 0; attempt < 60; attempt++)
            {
                try
                {
                    var category = factory.CreateChannel().GetServiceData(RequestType.Classifier, text);
                    if (category != null)
                    {
                        return category;
                    }
                }
                catch (Exception)
                {
                }
                Thread.Sleep(500);
            }
            return null;
        }

        private static void Signal(string signal, string lockFile)
        {
            Process.Start("kill", "-" + signal + " " + File.ReadAllText(lockFile).Trim()).WaitForExit();
            // Gives the service a second to act on the signal before the next step.
            Thread.Sleep(1000);
        }
    }
}
