/*
 * Reads Category rows through short-lived DatabaseEntities contexts and shapes them into lists for
 * selection controls. GetCategories loads every category with its Category1 and Categories1
 * navigations. It can prefix names with the parent's name, sorts the list, and can add a prompt
 * entry at the top. GetParentCategories offers the same prompt over root categories only. Each
 * method opens and disposes its own context, so returned entities are detached and nothing changed
 * here is saved.
 */
#region

using System.Collections.Generic;
using System.Linq;

using Model;

#endregion

namespace Managers
{
    public static class CategoryManager
    {
        #region Public Methods

        public static List<Category> GetCategories(bool hasPleaseText, bool hasDescription, bool orderById)
        {
            using (var context = new DatabaseEntities())
            {
                // Both includes are loaded because the loop below reads
                // list[i].Category1.Categories1 for each item.
                List<Category> list = context.Categories.Include("Category1").Include("Categories1").ToList();
                if (hasDescription)
                    for (int i = 0; i < list.Count; i++)
                    {
                        // Renaming happens in memory only; no SaveChanges runs. A child "Boots"
                        // whose parent "Shoes" has a non-empty Categories1 becomes "Shoes --
                        // Boots", so sorting by Name afterwards places it among names starting
                        // with its parent's name.
                        if (list[i].ParentCategoryID.HasValue && list[i].Category1.Categories1.Count != 0)
                            list[i].Name = list[i].Category1.Name + " -- " + list[i].Name;
                    }
                if (orderById)
                {
                    list = list.OrderBy(entity => entity.ID).ToList();
                }
                else
                {
                    list = list.OrderBy(entity => entity.Name).ToList();
                }
                // The prompt is inserted after sorting so it stays at index 0 whatever orderById
                // is. It is a new, unsaved Category with only Name set.
                if (hasPleaseText)
                {
                    var op = new Category();
                    op.Name = "Üst Kategori yok";
                    list.Insert(0, op);
                }
                return list;
            }
        }

        public static Category GetCategory(int id)
        {
            using (DatabaseEntities context = new DatabaseEntities())
            {
                // Returns null when no row matches; SingleOrDefault throws if more than one row
                // has this ID.
                return context.Categories.Where(entity => entity.ID == id).SingleOrDefault();
            }
        }

        public static List<Category> GetCategoryList()
        {
            using (DatabaseEntities context = new DatabaseEntities())
            {
                return context.Categories.OrderBy(entity => entity.ItemOrder).ToList();
            }
        }

        public static List<Category> GetMainCategoryList()
        {
            using (DatabaseEntities context = new DatabaseEntities())
            {
                // Root categories are those with no ParentCategoryID, returned in ID order.
                return context.Categories.Where(entity => entity.ParentCategoryID == null).OrderBy(entity => entity.ID).ToList();
            }
        }

        public static List<Category> GetParentCategories(bool hasPleaseText)
        {
            using (var context = new DatabaseEntities())
            {
                // Unlike GetMainCategoryList, no ordering is applied, so row order is whatever the
                // database returns.
                List<Category> list = context.Categories.Where(entity => entity.ParentCategoryID == null).ToList();
                if (hasPleaseText)
                {
                    var op = new Category();
                    op.Name = "Üst Kategori yok";
                    list.Insert(0, op);
                }
                return list;
            }
        }

        #endregion Public Methods
    }
}
