/*
 * An image row, tied to one product by ProductID.
 */
namespace Model
{
    public class Image
    {
        #region Properties

        public int ImageID { get; set; }

        public int ProductID { get; set; }

        #endregion Properties
    }
}
