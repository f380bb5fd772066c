using System.Windows.Forms;
using System.ComponentModel;

namespace SelneRen.Gardadex.Stats.CarrierScrub {
    /// <summary>
    /// Adds no conversion behaviour of its own, so every conversion falls through to the
    /// TypeConverter defaults.
    /// </summary>
    internal class MRUItemTypeConverter : TypeConverter {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public MRUItemTypeConverter() {
        }
        #endregion
    }
}
