/*
 * Gives the tests direct SQL access to the site's database through DatabaseEntities. It also turns
 * off parallel runs, since every test class clears and reseeds the same shared tables in its
 * constructor.
 */
#region

using Model;

using Xunit;

#endregion

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Managers.Tests
{
    /// <summary>
    /// Rows written with parameters, straight into the tables that the managers read
    /// </summary>
    internal static class TestDatabase
    {
        #region Public Methods

        /// <summary>
        /// Deletes child rows before the rows they point to: images, then products, then
        /// categories. ParentCategoryID is nulled first, so no category still references another
        /// while categories are deleted. GeneralSettings is left as it is.
        /// </summary>
        public static void Clear()
        {
            Execute("DELETE FROM Images");
            Execute("DELETE FROM Products");
            Execute("UPDATE Categories SET ParentCategoryID = NULL");
            Execute("DELETE FROM Categories");
            Execute("DELETE FROM EmailLists");
            Execute("DELETE FROM Pages");
            Execute("DELETE FROM Projects");
            Execute("DELETE FROM Users");
        }

        /// <summary>
        /// Placeholders such as {0} are sent as store parameters with the given values. Each call
        /// opens and disposes its own context, so no state carries between calls.
        /// </summary>
        public static void Execute(string sql, params object[] values)
        {
            using (var context = new DatabaseEntities())
            {
                context.ExecuteStoreCommand(sql, values);
            }
        }

        #endregion Public Methods
    }
}
