using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace SelneRen.Gardadex.Stats.MasterSubDealer
{
    /// <summary>
    /// Holds carrier info you would use for a table column to populate a combo box.
    /// </summary>
    public class DealerInfo : DependencyObject
    {
        /// <summary>
        /// Default metadata is an empty string, so ServerName reads "" rather than null until set.
        /// </summary>
        public static readonly DependencyProperty ServerNameProperty 
            = DependencyProperty.Register("ServerName", typeof(String), typeof(DealerInfo),
            new UIPropertyMetadata(""));

        public int? ServerID;
        public String DealerCode;

        /// <summary>
        /// Created once and exposed read-only, so bound views keep the same collection and see Add
        /// and Clear as change notifications.
        /// </summary>
        private ObservableCollection<SubdealerRelationship> subdealerRelationships = new ObservableCollection<SubdealerRelationship>();

        /// <summary>
        /// Constructor.
        /// </summary>
        public DealerInfo()
        {
        }

        /// <summary>
        /// Carrier's name.
        /// </summary>
        public String ServerName
        {
            get { return (String)GetValue(ServerNameProperty); }
            set { SetValue(ServerNameProperty, value); }
        }

        public ObservableCollection<SubdealerRelationship> SubdealerRelationships
        {
            get { return subdealerRelationships; }
        }
        public void AddSubdealerRelationships(SubdealerRelationship subdealerRelationship)
        {
            subdealerRelationships.Add(subdealerRelationship);
        }
        /// <summary>
        /// Removes every sub-dealer relationship.
        /// </summary>
        public void ClearSubdealerRelationships()
        {
            subdealerRelationships.Clear();
        }

        /// <summary>
        /// <see cref="object.ToString"/>
        /// </summary>
        public override string ToString()
        {
            // Returns the registered ServerName, so a combo box shows the carrier name.
            return ServerName;
        }
    }
}
