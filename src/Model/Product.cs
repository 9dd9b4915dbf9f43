#region

using System.Collections.Generic;

#endregion

namespace Model
{
    /// <summary>
    /// A product row tied to one category by CatID, carrying its category and image rows when those
    /// are loaded.
    /// </summary>
    public class Product
    {
        #region Properties

        public int ProductID { get; set; }

        public int CatID { get; set; }

        public Category Category { get; set; }

        public ICollection<Image> Images { get; set; } = new List<Image>();

        #endregion Properties
    }
}
