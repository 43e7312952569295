using System.Resources;
using Xunit;

namespace Accounting.Tests
{
    /// <summary>
    /// What the start needs beside WPF and a database: the program's resources, with the demo
    /// limits in force.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void ResourcesAreFoundWhereTheProgramReadsThemAndKeepTheDemoLimits()
        {
            var resources = new ResourceManager("AccountingProject.Properties.Resources", typeof(AccountingProject.DataAccess.IniFile).Assembly);

            Assert.Equal("1", resources.GetString("IsDemoProg"));
            Assert.Equal("1", resources.GetString("IsLocal"));
        }
    }
}
