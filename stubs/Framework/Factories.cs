// Stand-in for the vendor framework's service operation factory. Classes are found by simple name in the
// loaded assemblies. The business operations themselves live in the vendor's libraries over its database;
// one plain stand-in manager answers every operation name by returning its input entity.
using System;
using System.Linq;
using Personify.DataServices.Common.Interfaces;
using Personify.Persistence;

namespace Personify.DataServices.Common.Factories
{
    public static class PersonifyServiceOperationFactory
    {
        public static bool IsClassDefinedInAnyAssembly(string className)
        {
            return FindClass(className) != null;
        }

        public static object GetServiceOpClassInstance(string className)
        {
            var type = FindClass(className);
            if (type == null)
            {
                throw new InvalidOperationException(string.Format("No class named '{0}' is defined.", className));
            }
            return Activator.CreateInstance(type);
        }

        public static IServiceOperationManager GetServiceOpManagerInstance(string operationName)
        {
            return new EchoServiceOperationManager();
        }

        private static Type FindClass(string className)
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic)
                .SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .FirstOrDefault(t => t.IsClass && !t.IsAbstract && t.Name == className);
        }

        private class EchoServiceOperationManager : IServiceOperationManager
        {
            public BusinessEntity DoProcess(IBocStateProvider state, BusinessEntity input)
            {
                return input;
            }
        }
    }
}
