/*
 * An email address with a label in each of the site's three languages and a sort position.
 */
namespace Model
{
    public class EmailList
    {
        #region Properties

        public int EmailID { get; set; }

        public string Text { get; set; }

        public string TextEn { get; set; }

        public string TextAr { get; set; }

        public string Email { get; set; }

        public int ItemOrder { get; set; }

        #endregion Properties
    }
}
