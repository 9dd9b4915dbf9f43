/*
 * A project row, read back by ID or as a whole list.
 */
namespace Model
{
    public class Project
    {
        #region Properties

        public int ID { get; set; }

        #endregion Properties
    }
}
