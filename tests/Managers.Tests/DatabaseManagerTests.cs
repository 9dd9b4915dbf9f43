/*
 * Checks product reads in DatabaseManager and ProductManager against one category, one product and
 * its two images, which are reloaded before each test.
 */
#region

using System.Linq;

using Xunit;

#endregion

namespace Managers.Tests
{
    public class DatabaseManagerTests
    {
        /// <summary>
        /// Category 1 holds product 10, and product 10 owns images 100 and 101.
        /// </summary>
        public DatabaseManagerTests()
        {
            TestDatabase.Clear();
            TestDatabase.Execute("INSERT INTO Categories (ID, Name) VALUES ({0}, {1})", 1, "Pompalar");
            TestDatabase.Execute("INSERT INTO Products (ProductID, CatID) VALUES ({0}, {1})", 10, 1);
            TestDatabase.Execute("INSERT INTO Images (ImageID, ProductID) VALUES ({0}, {1}), ({2}, {3})", 100, 10, 101, 10);
        }

        [Fact]
        public void Products_ComeWithTheirImagesAndCategory()
        {
            Assert.Equal(new[] { 100, 101 }, DatabaseManager.GetProduct(10).Images.Select(image => image.ImageID).OrderBy(id => id));
            // The second argument decides whether the category is loaded. When it is false,
            // Category stays null even though the row exists.
            Assert.Null(DatabaseManager.GetProduct(10, false).Category);
            Assert.Equal("Pompalar", DatabaseManager.GetProduct(10, true).Category.Name);
            // The argument here is a category ID, not a product ID. It returns a product of
            // category 1 with both images loaded.
            Assert.Equal(2, DatabaseManager.GetProductWithCategory(1).Images.Count);
            // ProductManager.GetProduct also takes a category ID: category 1 gives product 10.
            Assert.Equal(10, ProductManager.GetProduct(1).ProductID);
            Assert.Equal(2, ProductManager.GetProductImages(10).Count);
        }

        [Fact]
        public void CategoryWithTwoProducts_GivesOneOfThem()
        {
            TestDatabase.Execute("INSERT INTO Products (ProductID, CatID) VALUES ({0}, {1})", 11, 1);
            // With products 10 and 11 both in category 1, only the category is asserted, not which
            // of the two products comes back.
            Assert.Equal(1, DatabaseManager.GetProductWithCategory(1).CatID);
            Assert.Equal(1, ProductManager.GetProduct(1).CatID);
        }

        [Fact]
        public void MissingProduct_IsNull()
        {
            Assert.Null(DatabaseManager.GetProduct(99));
            Assert.Null(DatabaseManager.GetProduct(99, true));
            Assert.Null(DatabaseManager.GetProductWithCategory(99));
            Assert.Null(ProductManager.GetProduct(99));
            Assert.Empty(ProductManager.GetProductImages(99));
        }

        [Fact]
        public void GetDefaultSettings_ReadsTheOneRow()
        {
            // Clear never touches GeneralSettings, so a settings row with ID 1 must already exist
            // in the database.
            Assert.Equal(1, DatabaseManager.GetDefaultSettings().ID);
        }
    }
}
