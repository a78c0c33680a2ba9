// Stands in for Add-in Express's loader (AddinExpress.Loader): what finds the add-in module in the add-in's
// assembly and creates it for the host.
using System;
using System.Linq;
using System.Reflection;
using AddinExpress.MSO;

namespace AddinExpress.Loader
{
    public static class ADXLoader
    {
        /// <summary>Loads the add-in's assembly and creates its module (the one ADXAddinModule subclass it holds).</summary>
        public static ADXAddinModule CreateModule(string assemblyPath)
        {
            var assembly = Assembly.LoadFrom(assemblyPath);
            Type[] all;
            try
            {
                all = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // Types that need an assembly this runtime lacks (WPF under Mono) are passed over.
                all = e.Types.Where(t => t != null).ToArray();
            }
            var types = all.Where(t => typeof(ADXAddinModule).IsAssignableFrom(t) && !t.IsAbstract).ToList();
            if (types.Count != 1)
                throw new InvalidOperationException($"{assemblyPath} holds {types.Count} add-in modules; one is needed.");
            return CreateModule(types[0]);
        }

        public static ADXAddinModule CreateModule(Type moduleType)
        {
            return (ADXAddinModule)Activator.CreateInstance(moduleType);
        }
    }
}
