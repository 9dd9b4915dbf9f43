/*
 * Reads Project rows, either one by ID or all of them, each call in its own DatabaseEntities
 * context.
 */
#region

using System.Collections.Generic;
using System.Linq;

using Model;

#endregion

namespace Managers
{
    public static class ProjectManager
    {
        #region Public Methods

        public static Project GetProject(int id)
        {
            using (DatabaseEntities context = new DatabaseEntities())
            {
                // Returns null for an unknown ID; SingleOrDefault throws if more than one row
                // matches.
                return context.Projects.Where(entity => entity.ID == id).SingleOrDefault();
            }
        }

        public static List<Project> GetProjects()
        {
            using (DatabaseEntities context = new DatabaseEntities())
            {
                return context.Projects.ToList<Project>();
            }
        }

        #endregion Public Methods
    }
}
