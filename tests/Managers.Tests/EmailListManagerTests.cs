/*
 * Runs add, read, update, delete and count of email-list rows through EmailListManager. Each test
 * starts from a single seeded row.
 */
#region

using System.Linq;

using Model;

using Xunit;

#endregion

namespace Managers.Tests
{
    public class EmailListManagerTests
    {
        public EmailListManagerTests()
        {
            TestDatabase.Clear();
            // The seed row is ID 1, "Satış", with ItemOrder 2. TextEn and TextAr are left unset.
            TestDatabase.Execute("INSERT INTO EmailLists (EmailID, Text, Email, ItemOrder) VALUES ({0}, {1}, {2}, {3})", 1, "Satış", "satis@example.com", 2);
        }

        [Fact]
        public void EmailList_IsAddedReadUpdatedAndDeleted()
        {
            // No EmailID is given, so the database assigns it.
            EmailListManager.AddEmailList(new EmailList { Text = "Destek", TextEn = "Support", TextAr = "الدعم", Email = "destek@example.com", ItemOrder = 1 });

            // The expected order matches ItemOrder: Destek (1) comes before Satış (2), even though
            // it was added after.
            Assert.Equal(new[] { "Destek", "Satış" }, EmailListManager.GetEmailList().Select(emailList => emailList.Text));
            Assert.Equal(2, EmailListManager.GetDepartmanCount());
            Assert.Equal("satis@example.com", EmailListManager.GetDepartman(1).Email);
            Assert.Null(EmailListManager.GetDepartman(99));

            EmailListManager.DeleteEmailList(1);

            Assert.Equal(new[] { "Destek" }, EmailListManager.GetEmailList().Select(emailList => emailList.Text));
        }

        [Fact]
        public void UpdateEmailList_WritesEveryField()
        {
            // The row is found by EmailID 1, and all five other fields are overwritten at once.
            EmailListManager.UpdateEmailList(new EmailList { EmailID = 1, Text = "Satış Bölümü", TextEn = "Sales", TextAr = "المبيعات", Email = "sales@example.com", ItemOrder = 5 });

            EmailList emailList = EmailListManager.GetDepartman(1);
            Assert.Equal(new object[] { "Satış Bölümü", "Sales", "المبيعات", "sales@example.com", 5 },
                new object[] { emailList.Text, emailList.TextEn, emailList.TextAr, emailList.Email, emailList.ItemOrder });
        }

        [Fact]
        public void DeleteEmailList_OfAMissingId_ChangesNothing()
        {
            // Deleting an ID that has no row raises nothing and leaves the one seeded row in
            // place.
            EmailListManager.DeleteEmailList(99);

            Assert.Equal(1, EmailListManager.GetDepartmanCount());
        }
    }
}
