/*
 * Checks the category reads against a fixed three-row tree. Each test's constructor clears the
 * tables and refills them, so every test starts from the same rows.
 */
#region

using System.Linq;

using Xunit;

#endregion

namespace Managers.Tests
{
    public class CategoryManagerTests
    {
        /// <summary>
        /// Rows: 1 "Makine" is top level with ItemOrder 3; 2 "Pompa" sits under 1 with ItemOrder 1;
        /// 3 "Ahşap" is top level with ItemOrder 2.
        /// </summary>
        public CategoryManagerTests()
        {
            TestDatabase.Clear();
            TestDatabase.Execute("INSERT INTO Categories (ID, Name, ParentCategoryID, ItemOrder) VALUES ({0}, {1}, NULL, {2})", 1, "Makine", 3);
            TestDatabase.Execute("INSERT INTO Categories (ID, Name, ParentCategoryID, ItemOrder) VALUES ({0}, {1}, {2}, {3})", 2, "Pompa", 1, 1);
            TestDatabase.Execute("INSERT INTO Categories (ID, Name, ParentCategoryID, ItemOrder) VALUES ({0}, {1}, NULL, {2})", 3, "Ahşap", 2);
        }

        [Fact]
        public void Categories_AreReadByIdOrderAndLevel()
        {
            Assert.Equal("Pompa", CategoryManager.GetCategory(2).Name);
            Assert.Null(CategoryManager.GetCategory(99));
            // The full list follows ItemOrder: Pompa (1), Ahşap (2), Makine (3), which gives the
            // IDs 2, 3, 1.
            Assert.Equal(new[] { 2, 3, 1 }, CategoryManager.GetCategoryList().Select(category => category.ID));
            // Only rows with a null parent count as main categories, which here are 1 and 3.
            Assert.Equal(new[] { 1, 3 }, CategoryManager.GetMainCategoryList().Select(category => category.ID));
        }

        [Fact]
        public void GetCategories_NamesChildrenAfterTheirParent()
        {
            // When the second flag is true, a child's name is prefixed with its parent's name and
            // " -- ". With it false the plain names come back. The third flag set to true keeps ID
            // order in both calls.
            Assert.Equal(new[] { "Makine", "Makine -- Pompa", "Ahşap" }, CategoryManager.GetCategories(false, true, true).Select(category => category.Name));
            Assert.Equal(new[] { "Makine", "Pompa", "Ahşap" }, CategoryManager.GetCategories(false, false, true).Select(category => category.Name));
        }

        [Fact]
        public void GetCategories_OrdersByIdOrByName()
        {
            Assert.Equal(new[] { 1, 2, 3 }, CategoryManager.GetCategories(false, false, true).Select(category => category.ID));
            // With the third flag false the rows come back in name order: Ahşap, Makine, Pompa,
            // which gives the IDs 3, 1, 2.
            Assert.Equal(new[] { 3, 1, 2 }, CategoryManager.GetCategories(false, false, false).Select(category => category.ID));
        }

        [Fact]
        public void PleaseText_IsTheFirstRow()
        {
            // A true first flag puts the "Üst Kategori yok" row ahead of the real ones. The parent
            // list holds only the top-level rows, Makine then Ahşap.
            Assert.Equal(new[] { "Üst Kategori yok", "Ahşap", "Makine", "Pompa" }, CategoryManager.GetCategories(true, false, false).Select(category => category.Name));
            Assert.Equal(new[] { "Üst Kategori yok", "Makine", "Ahşap" }, CategoryManager.GetParentCategories(true).Select(category => category.Name));
        }

        [Fact]
        public void GetParentCategories_KeepsOnlyTopLevelRows()
        {
            // The IDs are sorted here, so this test checks which rows come back and not their
            // order.
            Assert.Equal(new[] { 1, 3 }, CategoryManager.GetParentCategories(false).Select(category => category.ID).OrderBy(id => id));
        }
    }
}
