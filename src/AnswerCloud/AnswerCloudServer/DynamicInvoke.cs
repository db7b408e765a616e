/*
 * Picks the most recently written logic file in the service folder and runs a named static method
 * from it. Each loaded assembly is cached by its file path.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;

namespace AnswerCloudServer.DynamicUpdate
{
    /// <summary>
    /// Calls the newest LogicAssemblyPattern file of the service's folder, loaded from its bytes to stay replaceable.
    /// </summary>
    public static class DynamicInvoke
    {
        private static readonly Dictionary<string, Assembly> loadedAssemblies = new Dictionary<string, Assembly>();

        public static string LastLoadedAssemblyName
        {
            get
            {
                // Despite the name, this scans the folder on every read and returns the full path
                // of the matching file with the latest write time.
                return new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory)
                    .GetFiles(ConfigurationManager.AppSettings["LogicAssemblyPattern"])
                    .OrderByDescending(file => file.LastWriteTimeUtc)
                    .First().FullName;
            }
        }

        public static object InvokeMethod(string assemblyName, string typeName, string methodName, object[] parameters)
        {
            Assembly assembly;
            lock (loadedAssemblies)
            {
                // The cache is keyed by path alone, so a file rewritten under the same name keeps
                // being served from the assembly that was cached first.
                if (!loadedAssemblies.TryGetValue(assemblyName, out assembly))
                {
                    assembly = Assembly.Load(File.ReadAllBytes(assemblyName));
                    loadedAssemblies[assemblyName] = assembly;
                }
            }
            var type = assembly.GetTypes().First(t => t.Name == typeName);
            // The target is null, so the method must be static; the type is matched by simple
            // name, and the first match found is used.
            return type.GetMethod(methodName).Invoke(null, parameters);
        }
    }
}
