/*
 * Exercises the jobs whose results outlive a Chain: project files, user and project details,
 * custom families, tables and loads, translations, copied data files and versions. Tests write to
 * a store and then read back through a new repository, manager or project load, so a pass shows
 * the data reached the store. Temporary paths and custom data names carry a GUID so that repeated
 * runs do not collide. Several tests delete or restore what they created at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataManager.Concrete;
using FileReader;
using SelectBusiness.Concrete;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using Xunit;

namespace Select.Tests
{
    /// <summary>
    /// The jobs that end in files or stores: projects, user and project details, custom data,
    /// languages, data files and versions.
    /// </summary>
    public class StoreTests
    {
        readonly Chain chain = new Chain();

        /// <summary>
        /// The GUID prefix makes each path unique in the temp directory, and name adds the
        /// extension or suffix.
        /// </summary>
        static string TempFile(string name) => Path.Combine(Path.GetTempPath(), Guid.NewGuid() + name);

        [Fact]
        public void SavedProjectOpensWithItsValues()
        {
            // Sets the low preset, two compressor families and model 2 so that the saved file
            // differs from a new project.
            chain.ProjectManager.SetOpCondsToPreset(DefaultOperatingConditions.EnLowTemp, chain.UserId, MeasurementUnits.SI);
            chain.ProjectManager.SetCompressorFamilies(chain.UserId, new List<int> { 1, 2 });
            chain.ProjectManager.SetSelectedBaseModel(chain.UserId, 2);
            var project = chain.ProjectRepository.GetCurrentProject(chain.UserId);
            // These two values are set on the repository's project object directly, not through
            // the manager.
            project.ShowSemiHermeticValrerix = true;
            project.DisplayTabId = "Tables";
            string file = TempFile(".sel8");

            chain.ProjectFileStoreManager.SaveProject(chain.UserId, file);
            // The check that evaporating is no longer -35 shows that the later load, and not
            // leftover state, brings the values back.
            chain.ProjectFileStoreManager.NewProject(chain.UserId);
            Assert.NotEqual(-35, chain.ProjectRepository.GetCurrentProject(chain.UserId).EvaporatingTemp);
            chain.ProjectFileStoreManager.LoadProject(chain.UserId, file);
            // The file is removed before the asserts, so a failing assert does not leave it
            // behind.
            File.Delete(file);

            var opened = chain.ProjectRepository.GetCurrentProject(chain.UserId);
            Assert.Equal(-35, opened.EvaporatingTemp);
            Assert.Equal(20, opened.SGR);
            // Family indexes come back as one comma-joined string.
            Assert.Equal("1,2", opened.CompressorFamilyIndexes);
            Assert.Equal(2, opened.CompressorIndex);
            Assert.True(opened.ShowSemiHermeticValrerix);
            Assert.Equal("Tables", opened.DisplayTabId);
        }

        [Fact]
        public void UserAndProjectDetailsAreKept()
        {
            // The details are read under Guid.Empty and saved under the id they carry.
            var user = chain.UserManager.GetUserDetails(Guid.Empty);
            string company = user.Company;
            user.Company = "Cold Stores Ltd";
            user.Country = "United Kingdom";
            chain.UserManager.SaveUserDetails(user, user.UserId);

            // A new manager on a new DesktopUserRepository reads from the store rather than from
            // the Chain's objects.
            var again = new UserManager(new DesktopUserRepository()).GetUserDetails(Guid.Empty);

            Assert.Equal(user.UserId, again.UserId);
            Assert.Equal("Cold Stores Ltd", again.Company);
            // an English country name is read back as its two-letter code
            Assert.Equal("GB", again.Country);
            // Only the company is put back.
            again.Company = company;
            chain.UserManager.SaveUserDetails(again, again.UserId);

            var details = chain.ProjectManager.GetProjectDetails(chain.UserId);
            details.Title = "Cold store";
            details.Country = "DE";
            chain.ProjectManager.SaveProjectDetails(details, chain.UserId);
            Assert.Equal("Cold store", chain.ProjectManager.GetProjectDetails(chain.UserId).Title);
            // Saving project details also sets the country on the current project.
            Assert.Equal("DE", chain.ProjectRepository.GetCurrentProject(chain.UserId).Country);

            var countries = chain.ViewModelFactory.GetListOfCountries();
            Assert.Equal(14, countries.Count);
            // Each country entry pairs a two-letter code with a display-name key that goes through
            // the translator.
            Assert.Contains(countries, c => c.ISOTwoLetterCode == "GB" && chain.LanguageTranslator.GetTranslatedText("en", c.DisplayName) == "United Kingdom");
        }

        [Fact]
        public void CustomDataSurvivesANewRepository()
        {
            // The GUID keeps names apart between runs, since the custom data store persists.
            var family = new CustomFamilyViewModel { UserId = chain.UserId, Name = "Family " + Guid.NewGuid() };
            family.AddModel(chain.ViewModelFactory.GetBaseModel(1, false));
            chain.CustomDataManager.CreateCustomFamilyForUser(chain.UserId, family);
            // Adding model 2 and then removing model 1 leaves the family with model 2 alone.
            chain.CustomDataManager.AddModelsToCustomFamily(chain.UserId, family.ID, new[] { 2 });
            chain.CustomDataManager.RemoveModelsFromCustomFamily(chain.UserId, family.ID, new[] { 1 });
            var table = new CustomTableViewModel { UserId = chain.UserId, Name = "Table " + Guid.NewGuid(), Units = MeasurementUnits.SI };
            chain.CustomDataManager.CreateCustomTableForUser(chain.UserId, table);

            chain.ProjectRepository.GetCurrentProject(chain.UserId).Location = "London";
            var loads = chain.ViewModelFactory.GetCustomLoadsForCurrentProject(chain.UserId, 5, 50);
            loads.UserId = chain.UserId;
            loads.Location = "London";
            // Removing any stored loads for the location first means the create below adds the
            // only set for it.
            chain.CustomDataManager.DeleteCustomLoadsForLocation(chain.UserId, loads.Location);
            // A day load of 7 lets the reread tell stored values from defaults.
            loads.Intervals[0].DayLoad = 7;
            chain.CustomDataManager.CreateCustomLoadsForUser(chain.UserId, loads);

            // A new CustomDataFileRepository reads from the store, not from the manager's objects.
            var reopened = new CustomDataFileRepository();
            Assert.Equal(7, reopened.GetCustomLoadsForLocation(chain.UserId, loads.Location).DayLoads[0]);
            Assert.Equal(new[] { 2 }, reopened.GetCustomFamily(chain.UserId, family.ID).BaseModelIndexes);
            var storedTable = reopened.GetCustomTablesForUser(chain.UserId, MeasurementUnits.SI, false).Single(t => t.Name == table.Name);

            chain.CustomDataManager.DeleteCustomFamily(chain.UserId, family.ID);
            chain.CustomDataManager.DeleteCustomTable(chain.UserId, storedTable.ID);
            // The store is read again after the deletes to show that both items are gone.
            reopened = new CustomDataFileRepository();
            Assert.Null(reopened.GetCustomFamily(chain.UserId, family.ID));
            Assert.False(reopened.CustomTableNameExistsForUser(chain.UserId, table.Name, MeasurementUnits.SI, false));
        }

        [Fact]
        public void LanguagesSwitchTheTranslation()
        {
            Assert.Equal("Evaporating temperature", chain.LanguageTranslator.GetTranslatedText("en", "[key.EvaporatingTemperature]"));
            Assert.Equal("Verdampfungs Temperatur", chain.LanguageTranslator.GetTranslatedText("de-DE", "[key.EvaporatingTemperature]"));
            // a language without a file falls back to English
            Assert.Equal("Evaporating temperature", chain.LanguageTranslator.GetTranslatedText("fr", "[key.EvaporatingTemperature]"));
            // each currency offered has its name, and the Website button's word is an address
            Assert.All(chain.ViewModelFactory.GetAvailableCurrencies(), c => Assert.DoesNotContain("Currency_", chain.LanguageTranslator.GetTranslatedText("de", c.DisplayName)));
            Assert.True(Uri.IsWellFormedUriString(chain.LanguageTranslator.GetTranslatedWord("de", "VelledexLogoLink"), UriKind.Absolute));
        }

        [Fact]
        public void DataFilesAreCopiedWhenNewerAndHashed()
        {
            // Each path ends in a separator because file names are appended by plain
            // concatenation.
            string source = TempFile("src") + Path.DirectorySeparatorChar, destination = TempFile("dst") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(source);
            File.WriteAllText(source + "a.dat", "abc");
            try
            {
                // With the flag true, the destination, which does not exist yet, receives a copy
                // of a.dat.
                FileValidator.EnsureDataFilesExist(source, destination, true);
                Assert.Equal("abc", File.ReadAllText(destination + "a.dat"));

                // Rewriting the destination makes it newer than the source, so a call with false
                // leaves it alone.
                File.WriteAllText(destination + "a.dat", "newer");
                FileValidator.EnsureDataFilesExist(source, destination, false);
                Assert.Equal("newer", File.ReadAllText(destination + "a.dat"));

                // Moving the source's write time a minute ahead makes it newer again, so it is
                // copied back over.
                File.SetLastWriteTimeUtc(source + "a.dat", DateTime.UtcNow.AddMinutes(1));
                FileValidator.EnsureDataFilesExist(source, destination, false);
                Assert.Equal("abc", File.ReadAllText(destination + "a.dat"));

                // The hash is SHA-1 of the file's bytes, written as 40 upper-case hex digits.
                Assert.Equal("A9993E364706816ABA3E25717850C26C9CD0D89D", FileValidator.GetSHA1Hash(source + "a.dat"));
            }
            finally
            {
                // Both directories and their files are removed even when an assert has failed.
                Directory.Delete(source, true);
                Directory.Delete(destination, true);
            }
        }

        [Fact]
        public void VersionsOfDataAndSoftware()
        {
            // The data version joins a version number with the database revision, and the report
            // header shows the same string.
            Assert.Equal("8.50 / 12", chain.VersionManager.GetDataVersion());
            Assert.Equal("12", chain.VersionManager.GetDatabaseRevisionVersion());
            // The software version is the version of the assembly that holds
            // SelectConfiguration.Config.
            Assert.Equal(typeof(SelectConfiguration.Config).Assembly.GetName().Version.ToString(), chain.VersionManager.GetSoftwareVersion());
        }
    }
}
