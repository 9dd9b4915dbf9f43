/*
 * A page row, read back by ID or as a whole list.
 */
namespace Model
{
    public class Page
    {
        #region Properties

        public int ID { get; set; }

        #endregion Properties
    }
}
