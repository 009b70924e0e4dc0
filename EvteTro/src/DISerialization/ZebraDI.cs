using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using AutofacSerilogIntegration;
using EvteTro.LinqExtensions;
using EvteTro.Logging;
using Serilog;
using Autofac;

namespace EvteTro.DISerialization {
/// <summary>
/// Everything derived from IZebraExtendable should be an implementation of some interface
/// You can invoke, other Zebra extendables to do stuff
/// You can also invoke Zebra extendable stuff in your constructors, allowing for chaining of extendables
/// Extendables are very powerful things- sometimes too powerful.
/// </summary>
	public class ZebraDI {
		public static ZebraDI Instance;
		private readonly IContainer _container;

		public ZebraDI(List<Assembly> assemblies = null) {
			_container = BuildContainer(assemblies);
		}

		public static IEnumerable<Assembly> LoadPlugins(string rootPluginDirectory) {
			var result = new List<Assembly>();
			var oldCurrent = Directory.GetCurrentDirectory();
		
			if (Directory.Exists(rootPluginDirectory)) {
				foreach (var pluginFile in Directory.EnumerateFiles(rootPluginDirectory, "*.zcp", SearchOption.AllDirectories)) {
					try {
						//The plugin folder is the name of the file, under the selected directory
						var pluginName = Path.GetFileNameWithoutExtension(pluginFile);
						var pluginDirectory = Path.GetDirectoryName(pluginFile) ?? throw new ArgumentNullException();
					
						//To account for Grasshopper, we change the base directory of the absolute 'exe' to be the plugin directory
						Log.Information("Loading ZebraCut Plugin {pluginName}", pluginName);
						Directory.SetCurrentDirectory(rootPluginDirectory);
						result.Add(Assembly.LoadFile(pluginFile));

						//Assembly.LoadFile won't load transitive dependencies, so we load them manually
						foreach (var file in Directory.EnumerateFiles(pluginDirectory, "*.dll", SearchOption.AllDirectories)) {
							try {
								result.Add(Assembly.LoadFile(file));
							}
							catch (Exception e) {
								Log.Logger.Debug(e, "Error attempting to load {dll} in {plugin}", file, pluginDirectory);
							}
						}

						//We need to load assemblies that the main assembly depends on, we use this event
						AppDomain.CurrentDomain.AssemblyResolve += (sender, args) => {
							var assemblyPath = Path.Combine(pluginDirectory, new AssemblyName(args.Name).Name + ".dll");
							if (!File.Exists(assemblyPath)) return null;
							return Assembly.LoadFrom(assemblyPath);
						};
					}
					catch (Exception e) {
						Log.Logger.RError("ZebraDI", e, "Failed to load plugin", $"Ensure {pluginFile} is a valid ZebraCut Plugin");
					}
					finally {
						Directory.SetCurrentDirectory(oldCurrent);
					}
				}
			}
		
			return result;
		}

		public static void InstallPlugin(string filename, string rootPluginDirectory) {
			try {
				Directory.CreateDirectory(rootPluginDirectory);
				var pluginName = Path.GetFileNameWithoutExtension(filename);
				//We don't validate what we are installing, so we expect the plugin file name to be the same
				System.IO.Compression.ZipFile.ExtractToDirectory(filename, rootPluginDirectory + pluginName);
				Log.Logger.RInfo("ZebraDI", "Plugin {PluginName} Installed", "Restart Rhino to start using!", pluginName);
			}
			catch (Exception e) {
				Log.Logger.RError("ZebraDI", e, "Failed to install plugin", "Please Report to developers.");
			}
		}

		/// <summary>
		///     Reflects over all the extension points that can return objects that are extension points.
		/// </summary>
		/// <returns>List of all the types that implement IZebraExtendable</returns>
		public List<Type> AllExtensionPoints() {
			return _container.Resolve<IEnumerable<IZebraExtendable>>()
				.DistinctBy(t => t.GetType().AssemblyQualifiedName).Select(o => o.GetType()).ToList();
		}

		public List<Type> AllSaveAbleTypes() {
			return _container.Resolve<IEnumerable<IFileSaveable>>()
				.DistinctBy(t => t.GetType().AssemblyQualifiedName)
				.Select(o => o.GetType()).ToList();
		}

		public List<T> FindAll<T>() where T : IZebraExtendable {
			return _container.Resolve<IEnumerable<T>>()
				.DistinctBy(t => t.GetType().AssemblyQualifiedName).ToList();
		}

		private static IContainer BuildContainer(List<Assembly> assemblies) {
			assemblies = assemblies ?? new List<Assembly>();
			assemblies.Insert(0, Assembly.GetAssembly(typeof(ZebraDI)));
			var builder = new ContainerBuilder();
			builder.RegisterLogger();

			foreach (var assembly in assemblies) {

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
