/*
 * Provides create, read, update and delete access to EmailList rows, each call using its own
 * DatabaseEntities context. Lookups go by EmailID and listings are sorted by ItemOrder.
 * UpdateEmailList writes changes without first reading the existing row.
 */
#region

using System.Collections.Generic;
using System.Linq;

using Model;

#endregion

namespace Managers
{
    public static class EmailListManager
    {
        #region Public Methods

        public static EmailList GetDepartman(int id)
        {
            using (DatabaseEntities context = new DatabaseEntities())
            {
                // Returns null when no row has this EmailID; SingleOrDefault throws if several do.
                return context.EmailLists.Where(entity => entity.EmailID == id).SingleOrDefault();
            }
        }

        public static int GetDepartmanCount()
        {
            using (DatabaseEntities context = new DatabaseEntities())
            {
                return context.EmailLists.Count();
            }
        }

        public static List<EmailList> GetEmailList()
        {
            using (var context = new DatabaseEntities())
            {
                return context.EmailLists.OrderBy(entity => entity.ItemOrder).ToList();
            }
        }

        public static void AddEmailList(EmailList emailList)
        {
            using (var context = new DatabaseEntities())
            {
                // The entity is only queued by AddToEmailLists; it reaches the database on
                // SaveChanges.
                context.AddToEmailLists(emailList);
                context.SaveChanges();
            }
        }

        public static void DeleteEmailList(int emailId)
        {
            using (DatabaseEntities context = new DatabaseEntities())
            {
                // A missing ID is a silent no-op: nothing is deleted and SaveChanges is not
                // called.
                EmailList emailList = context.EmailLists.Where(entity => entity.EmailID == emailId).SingleOrDefault();
                if (emailList != null)
                {
                    context.EmailLists.DeleteObject(emailList);
                    context.SaveChanges();
                }
            }
        }

        public static void UpdateEmailList(EmailList emailList)
        {
            using (var context = new DatabaseEntities())
            {
                // A stub carrying only the key is attached as unchanged. The assignments after
                // Attach are what mark those columns modified; assigning them before Attach would
                // make them look original, and nothing would be saved. Only the five copied
                // columns are written.
                var temp = new EmailList();
                temp.EmailID = emailList.EmailID;
                context.EmailLists.Attach(temp);
                temp.Text = emailList.Text;
                temp.TextEn = emailList.TextEn;
                temp.TextAr = emailList.TextAr;
                temp.Email = emailList.Email;
                temp.ItemOrder = emailList.ItemOrder;
                context.SaveChanges();
            }
        }

        #endregion Public Methods
    }
}
