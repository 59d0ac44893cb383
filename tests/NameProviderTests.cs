/*
 * Builds a two-level category, Logs under System, and checks that both name providers walk from
 * the root group down through the data source to an optional file name.
 */
using System.Linq;
using Alvario.Infrastructure.MyComputer.FlashScanner.MetaData;
using Alvario.Modules.MyComputer.Core.ModelsUtilities;
using Xunit;

namespace Alvario.Modules.MyComputer.Tests
{
    public class NameProviderTests
    {
        [Fact]
        public void NestedCategoryGivesRootFirstNames()
        {
            var logs = new TrashGroup { Name = "Logs", NameLocalizationKey = "Logs_Key", Parent = new TrashGroup { Name = "System", NameLocalizationKey = "System_Key" } };
            var trashDataSource = new TrashDataSource { Name = "App", NameLocalizationKey = "App_Key" };

            // Plain names join with dots. Leaving out the file name ends the name at the data
            // source.
            Assert.Equal("System.Logs.App.file.log", new ScannerModelsNameProvider().GetFullName(logs, trashDataSource, "file.log"));
            Assert.Equal("System.Logs.App", new ScannerModelsNameProvider().GetFullName(logs, trashDataSource));

            var tokens = new ScannerModelsNameLocalizationProvider().GetFullName(logs, trashDataSource, "file.log").ToList();
            Assert.Equal(new[] { "System", "Logs", "App", "file.log" }, tokens.Select(token => token.Value));
            // The file name token has a null localization key, while the others take the keys of
            // their definitions.
            Assert.Equal(new[] { "System_Key", "Logs_Key", "App_Key", null }, tokens.Select(token => token.LocalizationKey));
        }
    }
}
