/*
 * Looks up products and their images by key, each call in its own context.
 */
#region

using System.Collections.Generic;
using System.Linq;

using Model;

#endregion

namespace Managers
{
    public static class ProductManager
    {
        #region Public Methods

        public static Product GetProduct(int catId)
        {
            using (var context = new DatabaseEntities())
            {
                // catId is matched against CatID, so this returns a category's first product or
                // null, not a product by its own ID.
                return context.Products.Where(entity => entity.CatID == catId).FirstOrDefault();
            }
        }

        public static List<Image> GetProductImages(int productID)
        {
            using (DatabaseEntities context = new DatabaseEntities())
            {
                // Images are queried directly by ProductID; an unknown ID gives an empty list.
                return context.Images.Where(entity => entity.ProductID == productID).ToList<Image>();
            }
        }

        #endregion Public Methods
    }
}
