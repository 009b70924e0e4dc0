/*
 * Builds an Autofac container over the given assemblies that registers, under their implemented
 * interfaces, every type assignable to IZebraExtendable or IFileSaveable, and answers lookups from
 * it. Each lookup resolves all registered implementations, which creates instances of them, and
 * passes them through DistinctBy on the assembly-qualified type name. It then returns the
 * instances or their types. The static Instance must be assigned before ZebraFileTypeRegistry is
 * first used, because that class reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autofac;
using AutofacSerilogIntegration;
using Serilog;
using ZebraUtilities.LinqExtensions;

namespace ZebraUtilities.DISerialization
{
    public class ZebraDI
    {
        public static ZebraDI Instance;
        private readonly IContainer _container;

        public ZebraDI(List<Assembly> assemblies = null)
        {
            _container = BuildContainer(assemblies);
        }

        public List<Type> AllExtensionPoints()
        {
            // Resolving creates an instance of each implementation just so its type can be read.
            return _container.Resolve<IEnumerable<IZebraExtendable>>().DistinctBy(t => t.GetType().AssemblyQualifiedName).Select(o => o.GetType()).ToList();
        }

        public List<Type> AllSaveAbleTypes()
        {
            return _container.Resolve<IEnumerable<IFileSaveable>>().DistinctBy(t => t.GetType().AssemblyQualifiedName).Select(o => o.GetType()).ToList();
        }

        public List<T> FindAll<T>() where T : IZebraExtendable
        {
            return _container.Resolve<IEnumerable<T>>().DistinctBy(t => t.GetType().AssemblyQualifiedName).ToList();
        }

        private static IContainer BuildContainer(List<Assembly> assemblies)
        {
            //always include this assembly first so that it's not overwritten
            assemblies = assemblies ?? new List<Assembly>();
            // The caller's list is changed in place, and this assembly is scanned before any
            // other.
            assemblies.Insert(0, Assembly.GetAssembly(typeof(ZebraDI)));

            var builder = new ContainerBuilder();

            // RegisterLogger from AutofacSerilogIntegration lets registered types take a Serilog
            // ILogger.
            builder.RegisterLogger();

            foreach (var assembly in assemblies)
            {
                builder.RegisterAssemblyTypes(assembly)
                    .AssignableTo<IZebraExtendable>()
                    .AsImplementedInterfaces();
                builder.RegisterAssemblyTypes(assembly)
                    .AssignableTo<IFileSaveable>()
                    .AsImplementedInterfaces();
            }

            return builder.Build();
        }
    }
}
