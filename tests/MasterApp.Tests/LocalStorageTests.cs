/*
 * Round-trips app data through FileHelpers in the local folder given by the platform's ISpecific
 * service. The data covers survey lists, file lists, per-user results, module properties, a single
 * survey and the nav-item tree, plus zip extraction, deletion by prefix, folder copy and MIME
 * lookup. Each save is read back by its matching load. A file that was never saved gives a fixed
 * default: null, a model with a null result list, or an empty dictionary. Files are keyed by the
 * number or path passed in, and results also by AppProperties.UserID, so the user ID must be set
 * before saving.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using MasterApp.@static.Models;
using Xamarin.Forms;
using Xunit;

namespace MasterApp.Tests
{
    /// <summary>
    /// FileHelpers over the app's local folder, through the head's ISpecific.
    /// </summary>
    public class LocalStorageTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so every test gets its own FileHelpers
        /// over the same folder.
        /// </summary>
        readonly FileHelpers files = new FileHelpers();

        public LocalStorageTests()
        {
            Assert.NotNull(AppHost.Origin);
        }

        [Fact]
        public void SavedDataComesBackAndMissingFilesGiveTheirDefaults()
        {
            // Key 2 finds the saved list. Key 3 was never saved and gives null rather than an
            // empty list.
            files.saveSurveysToFile(new List<SurveyModel> { new SurveyModel { id = 4, title = "Umfrage" } }, 2);
            Assert.Equal("Umfrage", files.loadSurveysFromFile(2).Single().title);
            Assert.Null(files.loadSurveysFromFile(3));

            // A key that is a path with a slash still round-trips.
            files.saveListViewFilesToFile(new List<FileModel> { new FileModel { filename = "a.pdf" } }, "docs/2024");
            Assert.Equal("a.pdf", files.loadListViewFilesFromFile("docs/2024").Single().filename);

            AppProperties.UserID = "12";
            // Results are stored per user. The same sid read under another user ID gives a model
            // whose result list is null.
            files.saveResultToFile(new ResultModel { sid = 4, result = new List<ResultElementModel> { new ResultElementModel { mid = 9, value = "ja" } } }, 4);
            Assert.Equal("ja", files.getResultModelWithMID(9, files.loadResultFromFile(4).result).value);
            AppProperties.UserID = "13";
            Assert.Null(files.loadResultFromFile(4).result);

            // A sid with no saved module properties gives an empty dictionary, not null.
            files.SaveModulePropsToFile(new Dictionary<int, ModuleProps> { [9] = new ModuleProps { viewed = true } }, 4);
            Assert.True(files.LoadModulePropsFromFile(4)[9].viewed);
            Assert.Empty(files.LoadModulePropsFromFile(5));
        }

        [Fact]
        public void SurveyModulesComeBackOneListPerPageAfterAnEmptyOne()
        {
            // modules holds one list per page, with an extra empty list in front. pages_array puts
            // page 0 in section 0 and pages 1 and 2 in section 1, as the section assertions read
            // it.
            var survey = new SurveyModel
            {
                id = 77,
                num_sections = 2,
                pages_array = new[] { new PageModel(0, 0, ""), new PageModel(1, 1, ""), new PageModel(2, 1, "") },
                modules = new List<List<ModuleModel>>
                {
                    new List<ModuleModel>(),
                    new List<ModuleModel> { new ModuleModel { id = 1, page = 0 } },
                    new List<ModuleModel>(),
                    new List<ModuleModel> { new ModuleModel { id = 2, page = 2 }, new ModuleModel { id = 3, page = 2 } }
                }
            };
            files.saveSurveyToFile(survey);
            var loaded = files.loadSurveyFromFile(77);
            // The loaded lists keep the leading empty one (0, 1, 0, 2). getModulesArray drops it,
            // leaving one array per page: 1, 0, 2.
            Assert.Equal(new[] { 0, 1, 0, 2 }, loaded.modules.Select(page => page.Count));
            Assert.Equal(new[] { 1, 0, 2 }, loaded.getModulesArray().Cast<ModuleModel[]>().Select(page => page.Length));

            // createSectionPageModelArray groups the page arrays by section. Section 1 holds the
            // empty page 1 first, then page 2 with modules 2 and 3.
            var sections = loaded.createSectionPageModelArray();
            Assert.Equal(new[] { 1 }, sections[0][0].Select(m => m.id));
            Assert.Empty(sections[1][0]);
            Assert.Equal(new[] { 2, 3 }, sections[1][1].Select(m => m.id));
            Assert.Null(files.loadSurveyFromFile(78));
        }

        [Fact]
        public void NavItemsComeBackWithoutTheirRuntimeLinks()
        {
            // parent and hview are runtime links. After the reload, children and URLs are kept but
            // both links come back null, so the child-to-parent cycle is not restored.
            var games = new NavItemModel("Spiele", "https://www.portal.example/spiele", "spiele.png") { ID = 1, hview = new Label() };
            var quiz = new NavItemModel("Quiz", "https://www.portal.example/quiz", "quiz.png") { ID = 2, parent = games, hview = new Label() };
            games.children = new List<NavItemModel> { quiz };
            files.saveNavItemsToFile(new List<NavItemModel> { games });

            var loaded = files.loadNavItemsFromFile();
            Assert.True(loaded[0].hasChildren);
            // getNavItemFromID finds the child by its ID through the nested children lists.
            Assert.Equal("https://www.portal.example/quiz", Tools.getNavItemFromID(loaded, 2).url);
            Assert.Null(loaded[0].children[0].parent);
            Assert.Null(loaded[0].hview);
        }

        [Fact]
        public async Task UnzipSkipsTheMacFolderAndEntriesThatLeaveTheFolder()
        {
            // The archive mixes normal entries, a __MACOSX entry and two entries whose paths climb
            // above the target with "..". Only the first two entries may be written.
            var root = Directory.CreateTempSubdirectory().FullName;
            var zipPath = Path.Combine(root, "paket.zip");
            using (var zip = ZipFile.Open(zipPath, ZipArchiveMode.Create))
            {
                foreach (var name in new[] { "index.html", "css/site.css", "__MACOSX/._index.html", "../evil.txt", "img/../../x.js" })
                {
                    using (var writer = new StreamWriter(zip.CreateEntry(name).Open()))
                        writer.Write("Inhalt " + name);
                }
            }

            // UnCompressFile returns the path of index.html relative to root, under the folder
            // name it was given.
            Assert.Equal("paket/index.html", await files.UnCompressFile(zipPath, root, "paket"));
            Assert.Equal("Inhalt index.html", File.ReadAllText(Path.Combine(root, "paket", "index.html")));
            Assert.Equal("Inhalt css/site.css", File.ReadAllText(Path.Combine(root, "paket", "css", "site.css")));
            Assert.False(Directory.Exists(Path.Combine(root, "paket", "__MACOSX")));
            Assert.False(File.Exists(Path.Combine(root, "evil.txt")));
            Assert.False(File.Exists(Path.Combine(root, "x.js")));
        }

        [Fact]
        public async Task SurveyFilesAreDeletedByTheirPrefixCopiedAndTyped()
        {
            var folder = DependencyService.Get<ISpecific>().GetLocalDirectoryPath("files");
            foreach (var name in new[] { "3_file_7.pdf", "3-result.txt", "13_file_1.pdf" })
                File.WriteAllText(Path.Combine(folder, name), "Inhalt " + name);

            // Survey 3's files are those whose names start with "3_" or "3-". "13_file_1.pdf"
            // survives, so the prefix is matched at the start of the name only.
            await files.deleteSurveyFiles(3);
            var left = Directory.GetFiles(folder).Select(Path.GetFileName).ToList();
            Assert.Contains("13_file_1.pdf", left);
            Assert.DoesNotContain("3_file_7.pdf", left);
            Assert.DoesNotContain("3-result.txt", left);

            // copyFolderToShared returns the path of a file in the copy, and that file's folder
            // holds the surviving file.
            var index = await files.copyFolderToShared(folder, "kopie");
            Assert.Equal("Inhalt 13_file_1.pdf", File.ReadAllText(Path.Combine(Path.GetDirectoryName(index), "13_file_1.pdf")));

            Assert.Equal("application/pdf", files.getMimeType("Regeln.PDF"));
            Assert.Equal("image/png", files.getMimeType("logo.png"));
            Assert.Equal("*/*", files.getMimeType("daten"));
        }
    }
}
