/*
 * An ObjectContext over the site's tables that exposes one object set per entity type.
 */
#region

using System.Data.Entity.Core.Objects;

#endregion

namespace Model
{
    /// <summary>
    /// The site's data, mapped by Model.csdl, Model.ssdl and Model.msl
    /// </summary>
    public class DatabaseEntities : ObjectContext
    {
        #region Constructors

        /// <summary>
        /// Connects through the connection string named DatabaseEntities in the application's
        /// config. It uses DatabaseEntities as the default container name for entity-set names.
        /// </summary>
        public DatabaseEntities()
            : base("name=DatabaseEntities", "DatabaseEntities")
        {
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Each get calls CreateObjectSet again, so every access returns a fresh set bound to this
        /// context rather than one stored field.
        /// </summary>
        public ObjectSet<Category> Categories
        {
            get { return CreateObjectSet<Category>(); }
        }

        public ObjectSet<Product> Products
        {
            get { return CreateObjectSet<Product>(); }
        }

        public ObjectSet<Image> Images
        {
            get { return CreateObjectSet<Image>(); }
        }

        public ObjectSet<Project> Projects
        {
            get { return CreateObjectSet<Project>(); }
        }

        public ObjectSet<Page> Pages
        {
            get { return CreateObjectSet<Page>(); }
        }

        public ObjectSet<EmailList> EmailLists
        {
            get { return CreateObjectSet<EmailList>(); }
        }

        public ObjectSet<GeneralSetting> GeneralSettings
        {
            get { return CreateObjectSet<GeneralSetting>(); }
        }

        public ObjectSet<User> Users
        {
            get { return CreateObjectSet<User>(); }
        }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// AddObject queues the row under the EmailLists entity set. Nothing is written until
        /// SaveChanges is called on this same context.
        /// </summary>
        public void AddToEmailLists(EmailList emailList)
        {
            AddObject("EmailLists", emailList);
        }

        #endregion Public Methods
    }
}
