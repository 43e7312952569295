/*
 * Builds the business objects in dependency order and opens a new project, so tests get ready-made
 * managers. Field initializers run before the constructor body, so SelectData and the three
 * repositories already exist when the constructor uses them. Each object is built after everything
 * it takes. SelectDataManager comes first because ProjectManager, ViewModelFactory and
 * VersionManager need it. ViewModelFactory comes before both bitmap generators.
 */
using System;
using SelectBusiness.Abstract;
using SelectBusiness.Concrete;

namespace Select.Tests
{
    /// <summary>
    /// The business objects joined as MainViewModel's constructor joins them, with the project's
    /// desktop repositories, and a new project as MainWindow starts one.
    /// </summary>
    public class Chain
    {
        public readonly ISelectData SelectData = FileReader.Concrete.SelectData.Instance;
        public readonly ISelectDataManager SelectDataManager;
        public readonly IProjectRepository ProjectRepository = new DataManager.Concrete.DesktopProjectRepository();
        public readonly IUserRepository UserRepository = new DataManager.Concrete.DesktopUserRepository();
        public readonly ICustomDataRepository CustomDataRepository = new DataManager.Concrete.CustomDataFileRepository();
        public readonly ProjectManager ProjectManager;
        public readonly UserManager UserManager;
        public readonly ILanguageProvider LanguageTranslator;
        public readonly ViewModelFactory ViewModelFactory;
        public readonly ProjectFileStoreManager ProjectFileStoreManager;
        public readonly EnvelopeBitmapGenerator EnvelopeBitmapGenerator;
        public readonly AnnualRunningCostBitmapGenerator AnnualRunningCostBitmapGenerator;
        public readonly VersionManager VersionManager;
        public readonly CustomDataManager CustomDataManager;
        public readonly Guid UserId;

        /// <summary>A number as the view models show it (invariant, "." separator).</summary>
        public static double Number(string text) => double.Parse(text, System.Globalization.CultureInfo.InvariantCulture);

        public Chain()
        {
            SelectDataManager = new SelectDataManager(SelectData);
            ProjectManager = new ProjectManager(ProjectRepository, SelectDataManager, CustomDataRepository);
            UserManager = new UserManager(UserRepository);
            LanguageTranslator = LanguageProvider.GetInstance(LanguageDataProvider.Instance);
            // Language data is loaded before any view model factory exists.
            LanguageTranslator.ReloadLanguageData();
            ViewModelFactory = new ViewModelFactory(ProjectRepository, SelectDataManager, UserRepository, ProjectManager, CustomDataRepository, ".");
            ProjectFileStoreManager = new ProjectFileStoreManager(new DataManager.Concrete.ProjectFileStore(), ProjectRepository, ProjectManager);
            EnvelopeBitmapGenerator = new EnvelopeBitmapGenerator(ViewModelFactory);
            AnnualRunningCostBitmapGenerator = new AnnualRunningCostBitmapGenerator(ViewModelFactory);
            VersionManager = new VersionManager(SelectDataManager);
            CustomDataManager = new CustomDataManager(CustomDataRepository);

            // The user id comes from the details the user repository returns for Guid.Empty.
            UserId = UserManager.GetUserDetails(Guid.Empty).UserId;
            // Needs UserId, so it runs last.
            ProjectFileStoreManager.NewProject(UserId);
        }
    }
}
