/*
 * An admin account. The tests store its password as the database's MD5 hex of the plain text.
 */
namespace Model
{
    public class User
    {
        #region Properties

        public int UserID { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        #endregion Properties
    }
}
