/*
 * Checks single and full reads of pages and projects against two rows of each, which are reseeded
 * before every test.
 */
#region

using System.Linq;

using Xunit;

#endregion

namespace Managers.Tests
{
    public class PageAndProjectManagerTests
    {
        public PageAndProjectManagerTests()
        {
            TestDatabase.Clear();
            TestDatabase.Execute("INSERT INTO Pages (ID) VALUES ({0}), ({1})", 4, 5);
            TestDatabase.Execute("INSERT INTO Projects (ID) VALUES ({0}), ({1})", 7, 8);
        }

        [Fact]
        public void Pages_AreReadByIdAndAll()
        {
            Assert.Equal(5, PageManager.GetPage(5).ID);
            // The IDs are sorted before comparing, so the order of the list itself is not checked.
            Assert.Equal(new[] { 4, 5 }, PageManager.GetPageList().Select(page => page.ID).OrderBy(id => id));
        }

        [Fact]
        public void GetPage_OfAMissingId_IsNull()
        {
            Assert.Null(PageManager.GetPage(99));
        }

        [Fact]
        public void Projects_AreReadByIdAndAll()
        {
            Assert.Equal(8, ProjectManager.GetProject(8).ID);
            Assert.Null(ProjectManager.GetProject(99));
            Assert.Equal(new[] { 7, 8 }, ProjectManager.GetProjects().Select(project => project.ID).OrderBy(id => id));
        }
    }
}
