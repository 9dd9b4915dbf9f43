/*
 * A category that can sit under one parent category (ParentCategoryID, Category1) and hold child
 * categories (Categories1), so the tree can be walked up or down. ItemOrder gives its position
 * among categories.
 */
#region

using System.Collections.Generic;

#endregion

namespace Model
{
    public class Category
    {
        #region Properties

        public int ID { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Null marks a top-level category; the tests expect only such rows from the main and
        /// parent category lists.
        /// </summary>
        public int? ParentCategoryID { get; set; }

        public int ItemOrder { get; set; }

        /// <summary>
        /// The parent category
        /// </summary>
        public Category Category1 { get; set; }

        /// <summary>
        /// The child categories
        /// </summary>
        public ICollection<Category> Categories1 { get; set; } = new List<Category>();

        #endregion Properties
    }
}
