using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.IO;

namespace TrayPanels
{
    public class GenericMEFPluginLoader<T> : IDisposable
    {
        [ImportMany]
        public IEnumerable<T> Plugins { get; set; }

        private CompositionContainer container;

        private AggregateCatalog catalog;

        public GenericMEFPluginLoader(string path)
        {
            catalog = new AggregateCatalog();
            // Only immediate subfolders are scanned, each as its own catalog; assemblies placed
            // directly in path or nested deeper are never loaded.
            foreach (string s in Directory.GetDirectories(path))
            {
                var dirCat = new DirectoryCatalog(s);
                catalog.Catalogs.Add(dirCat);
            }

            container = new CompositionContainer(catalog);
            // Composition fills Plugins; it throws if an export fails to compose.
            container.ComposeParts(this);
        }

        /// <summary>
        /// Releases the catalogs only: disposing the container would dispose the plug-ins it made,
        /// which the caller keeps and disposes itself.
        /// </summary>
        public void Dispose()
        {
            catalog.Dispose();
        }
    }
}
