using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;

namespace AnswerCloudServer.DynamicUpdate
{
    /// <summary>
    /// Calls the logic in the newest assembly of the service's folder that matches LogicAssemblyPattern,
    /// loaded from its bytes so that a newer file can be dropped in while the service runs.
    /// </summary>
    public static class DynamicInvoke
    {
        private static readonly Dictionary<string, Assembly> loadedAssemblies = new Dictionary<string, Assembly>();

        public static string LastLoadedAssemblyName
        {
            get
            {
                return new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory)
                    .GetFiles(ConfigurationManager.AppSettings["LogicAssemblyPattern"])
                    .OrderByDescending(file => file.LastWriteTimeUtc)
                    .First().FullName;
            }
        }

        public static object InvokeMethod(string assemblyName, string typeName, string methodName, object[] parameters)
        {
            Assembly assembly;
            var key = assemblyName + File.GetLastWriteTimeUtc(assemblyName).Ticks;
            lock (loadedAssemblies)
            {
                if (!loadedAssemblies.TryGetValue(key, out assembly))
                {
                    assembly = Assembly.Load(File.ReadAllBytes(assemblyName));
                    loadedAssemblies[key] = assembly;
                }
            }
            var type = assembly.GetTypes().First(t => t.Name == typeName);
            return type.GetMethod(methodName).Invoke(null, parameters);
        }
    }
}
