/*
 * Reads the definitions file into trash metadata objects with LINQ to XML. TrashGroup elements
 * become categories, and their Parent attribute is resolved by key. TrashDataSource elements
 * become data sources that hold their Process names and their TrashPath elements grouped by
 * category key. Each load method parses the file on its own on a thread pool thread, and a missing
 * or malformed file faults the returned task.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Alvario.Infrastructure.MyComputer.FlashScanner.MetaData;
using Alvario.Infrastructure.TerminationProcesses.MetaData;
using Alvario.Infrastructure.TerminationProcesses.MetaData.Interface;

namespace Alvario.Modules.MyComputer.Core.DataProvider
{
    /// <summary>
    /// Reads the categories and data sources from a definitions file such as
    /// FlashScannerDefinitions.xml. A data source's TrashPath elements name the category they
    /// belong to in their Group attribute.
    /// </summary>
    public class XmlFlashScannerDataProvider : IFlashScannerDataProvider
    {
        private readonly string definitionsFilePath;

        public XmlFlashScannerDataProvider(string definitionsFilePath)
        {
            this.definitionsFilePath = definitionsFilePath;
        }

        public Task<IEnumerable<TrashGroup>> LoadTrashGroupsAsync()
        {
            return Task.Run<IEnumerable<TrashGroup>>(() =>
            {
                var elements = XDocument.Load(this.definitionsFilePath).Root.Elements("TrashGroup").ToList();
                // Keys must be present and unique: ToDictionary throws for a missing Key, which
                // gives a null key, and for a repeated one.
                var trashGroups = elements.ToDictionary(element => (string)element.Attribute("Key"), element => ReadTrashItem(new TrashGroup(), element));
                foreach (var element in elements.Where(element => element.Attribute("Parent") != null))
                {
                    // Parents are set in a second pass, so a parent element may come after its
                    // child; a Parent naming no category throws KeyNotFoundException.
                    trashGroups[(string)element.Attribute("Key")].Parent = trashGroups[(string)element.Attribute("Parent")];
                }

                return trashGroups.Values.ToList();
            });
        }

        public Task<IEnumerable<TrashDataSource>> LoadTrashDataSourcesAsync()
        {
            return Task.Run<IEnumerable<TrashDataSource>>(() => XDocument.Load(this.definitionsFilePath).Root.Elements("TrashDataSource").Select(element =>
            {
                var trashDataSource = ReadTrashItem(new TrashDataSource(), element);
                trashDataSource.Processes = element.Elements("Process").Select(process => (IProcessItem)new ProcessItem { ProcessName = (string)process.Attribute("Name") }).ToList();
                // Example: paths with Group Cache, Cache and Logs give two entries, holding two
                // paths and one; a TrashPath with no Group attribute gives a null key, which
                // ToDictionary rejects.
                trashDataSource.TrashPaths = element.Elements("TrashPath")
                                                    .GroupBy(trashPath => (string)trashPath.Attribute("Group"))
                                                    .ToDictionary(group => group.Key, group => group.Select(ReadTrashPath).ToList());
                return trashDataSource;
            }).ToList());
        }

        /// <summary>
        /// Fills the four fields shared by categories and data sources and returns the same object,
        /// so the call can be used inline.
        /// </summary>
        private static T ReadTrashItem<T>(T trashItem, XElement element) where T : TrashItem
        {
            trashItem.TrashKey = (string)element.Attribute("Key");
            trashItem.Name = (string)element.Attribute("Name");
            trashItem.Description = (string)element.Attribute("Description");
            trashItem.IconData = (string)element.Attribute("Icon");
            return trashItem;
        }

        private static TrashPath ReadTrashPath(XElement element)
        {
            // Missing attributes leave strings null, the flags false except IsShow, which is true,
            // and UnitsOfTime 0; ExcludePath children are read as TrashPaths by this same method.
            return new TrashPath
            {
                DirectoryPath = (string)element.Attribute("DirectoryPath"),
                FileExtension = (string)element.Attribute("FileExtension"),
                FileNameRegEx = (string)element.Attribute("FileNameRegEx"),
                IsSearchInSubDirectories = (bool?)element.Attribute("IsSearchInSubDirectories") ?? false,
                ActionKey = (string)element.Attribute("ActionKey"),
                ExcludePaths = element.Elements("ExcludePath").Select(ReadTrashPath).ToList(),
                UnitsOfTime = (long?)element.Attribute("UnitsOfTime") ?? 0,
                IsTerminateHolderProcess = (bool?)element.Attribute("IsTerminateHolderProcess") ?? false,
                IsShow = (bool?)element.Attribute("IsShow") ?? true
            };
        }
    }
}
