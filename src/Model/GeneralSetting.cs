/*
 * A settings row known only by its integer ID here.
 */
namespace Model
{
    public class GeneralSetting
    {
        #region Properties

        public int ID { get; set; }

        #endregion Properties
    }
}
