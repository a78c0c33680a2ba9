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
            var types = assembly.GetTypes().Where(t => typeof(ADXAddinModule).IsAssignableFrom(t) && !t.IsAbstract).ToList();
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
