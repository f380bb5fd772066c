/*
 * Maps a FeatureStatus to an opacity for WPF binding and back. True gives 1.0, and anything else
 * gives 0.5, including null or a non-FeatureStatus value. Converting back, exactly 1.0 gives True
 * and anything else gives False.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace SelneRen.Gardadex.Stats.MasterSubDealer
{
	class FeatureStatusTrueToOpacityDouble : IValueConverter
	{
		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if(value != null && value is SubdealerRelationship.FeatureStatus)
			{
				SubdealerRelationship.FeatureStatus featureStatus = (SubdealerRelationship.FeatureStatus)value;
				if(featureStatus == SubdealerRelationship.FeatureStatus.True)
					return (double)1F;
				else
					return (double).5F;
			}
			return (double).5F;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if(value != null && value is double)
			{
				double dValue = (double)value;
				// Only an exact 1.0 maps back to True. So 0.5, or any status other than True after
				// a round trip, becomes False.
				if(dValue == 1F)
					return SubdealerRelationship.FeatureStatus.True;
				else
					return SubdealerRelationship.FeatureStatus.False;
			}
			return SubdealerRelationship.FeatureStatus.False;

		}

		#endregion
	}
}
