using System.Linq;
using Xunit;

namespace Select.Tests
{
    public class SelectionTests
    {
        readonly Chain chain = new Chain();

        [Fact]
        public void SelectionListHoldsTheModelsOfTheProjectsFamilies()
        {
            var list = chain.ViewModelFactory.GetSelectionListForCurrentProject(chain.UserId, 0, false);

            Assert.NotNull(list);
            Assert.Equal(2, list.AllCompressors.Count);
            Assert.Equal(2, list.ValidCompressors.Count);
        }
    }
}
