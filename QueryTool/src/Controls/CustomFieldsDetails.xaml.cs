using QueryToolModels;
using System.Windows;

namespace QueryTool.Controls
{
    /// <summary>
    /// Interaction logic for CustomFieldsDetails.xaml
    /// </summary>
    public partial class CustomFieldsDetails : RecordDetails<CustomFields>
    {
        //=========================================================================

        /// <summary>
        /// The constructor.
        /// </summary>
        public CustomFieldsDetails()
        {
            // The ten lines start collapsed in the XAML, so they stay hidden until Load gives a
            // record with a non-empty field. Load returns early while titledTextBlock1 is still
            // null, so a call made before this point does nothing and is not replayed.
            InitializeComponent();
        }

        //=========================================================================

        protected override void Load(CustomFields fields)
        {
            // if this is before we've loaded any views...
            if (titledTextBlock1 == null)
                // skip it
                return;

            // look for NULL data
            IsEnabled = fields != null;

            // if we're clearing the display...
            if (fields == null)
            {
                // hide all the lines
                titledTextBlock1.Visibility = Visibility.Collapsed;
                // No binding is used here. A null record has to collapse each line by hand, or
                // values from the previous record would stay visible.
                titledTextBlock2.Visibility = Visibility.Collapsed;
                titledTextBlock3.Visibility = Visibility.Collapsed;
                titledTextBlock4.Visibility = Visibility.Collapsed;
                titledTextBlock5.Visibility = Visibility.Collapsed;
                titledTextBlock6.Visibility = Visibility.Collapsed;
                titledTextBlock7.Visibility = Visibility.Collapsed;
                titledTextBlock8.Visibility = Visibility.Collapsed;
                titledTextBlock9.Visibility = Visibility.Collapsed;
                titledTextBlock10.Visibility = Visibility.Collapsed;
                // all done
                return;
            }

            // if user field 1 has data...
            if (fields.User1.Length > 0)
            {
                // show the data
                titledTextBlock1.Text = fields.User1;
                // Only User1 decides whether the line shows; an empty UserName1 falls back to the
                // default label. Both strings are read through Length, so each must be non-null.
                // For example, User1 "A7" with UserName1 "" shows "User Field 1: A7".
                titledTextBlock1.Title = fields.UserName1.Length > 0 ? fields.UserName1 : "User Field 1";
                // Text and Title are set before the line is made visible, so it never shows the
                // previous record's values. A hidden line keeps its old Text and Title until it is
                // shown again.
                titledTextBlock1.Visibility = Visibility.Visible;
            }
            // otherwise
            else
                // hide that line
                titledTextBlock1.Visibility = Visibility.Collapsed;

            // if user field 2 has data...
            if (fields.User2.Length > 0)
            {
                // show the data
                titledTextBlock2.Text = fields.User2;
                // An empty name falls back to the default label, and both strings must be
                // non-null.
                titledTextBlock2.Title = fields.UserName2.Length > 0 ? fields.UserName2 : "User Field 2";
                titledTextBlock2.Visibility = Visibility.Visible;
            }
            // otherwise
            else
                // hide that line
                titledTextBlock2.Visibility = Visibility.Collapsed;

            // if user field 3 has data...
            if (fields.User3.Length > 0)
            {
                // show the data
                titledTextBlock3.Text = fields.User3;
                // An empty name falls back to the default label, and both strings must be
                // non-null.
                titledTextBlock3.Title = fields.UserName3.Length > 0 ? fields.UserName3 : "User Field 3";
                titledTextBlock3.Visibility = Visibility.Visible;
            }
            // otherwise
            else
                // hide that line
                titledTextBlock3.Visibility = Visibility.Collapsed;

            // if user field 4 has data...
            if (fields.User4.Length > 0)
            {
                // show the data
                titledTextBlock4.Text = fields.User4;
                // An empty name falls back to the default label, and both strings must be
                // non-null.
                titledTextBlock4.Title = fields.UserName4.Length > 0 ? fields.UserName4 : "User Field 4";
                titledTextBlock4.Visibility = Visibility.Visible;
            }
            // otherwise
            else
                // hide that line
                titledTextBlock4.Visibility = Visibility.Collapsed;

            // if user field 5 has data...
            if (fields.User5.Length > 0)
            {
                // show the data
                titledTextBlock5.Text = fields.User5;
                // An empty name falls back to the default label, and both strings must be
                // non-null.
                titledTextBlock5.Title = fields.UserName5.Length > 0 ? fields.UserName5 : "User Field 5";
                titledTextBlock5.Visibility = Visibility.Visible;
            }
            // otherwise
            else
                // hide that line
                titledTextBlock5.Visibility = Visibility.Collapsed;

            // if user field 6 has data...
            if (fields.User6.Length > 0)
            {
                // show the data
                titledTextBlock6.Text = fields.User6;
                // An empty name falls back to the default label, and both strings must be
                // non-null.
                titledTextBlock6.Title = fields.UserName6.Length > 0 ? fields.UserName6 : "User Field 6";
                titledTextBlock6.Visibility = Visibility.Visible;
            }
            // otherwise
            else
                // hide that line
                titledTextBlock6.Visibility = Visibility.Collapsed;

            // if user field 7 has data...
            if (fields.User7.Length > 0)
            {
                // show the data
                titledTextBlock7.Text = fields.User7;
                // An empty name falls back to the default label, and both strings must be
                // non-null.
                titledTextBlock7.Title = fields.UserName7.Length > 0 ? fields.UserName7 : "User Field 7";
                titledTextBlock7.Visibility = Visibility.Visible;
            }
            // otherwise
            else
                // hide that line
                titledTextBlock7.Visibility = Visibility.Collapsed;

            // if user field 8 has data...
            if (fields.User8.Length > 0)
            {
                // show the data
                titledTextBlock8.Text = fields.User8;
                // An empty name falls back to the default label, and both strings must be
                // non-null.
                titledTextBlock8.Title = fields.UserName8.Length > 0 ? fields.UserName8 : "User Field 8";
                titledTextBlock8.Visibility = Visibility.Visible;
            }
            // otherwise
            else
                // hide that line
                titledTextBlock8.Visibility = Visibility.Collapsed;

            // if user field 9 has data...
            if (fields.User9.Length > 0)
            {
                // show the data
                titledTextBlock9.Text = fields.User9;
                // An empty name falls back to the default label, and both strings must be
                // non-null.
                titledTextBlock9.Title = fields.UserName9.Length > 0 ? fields.UserName9 : "User Field 9";
                titledTextBlock9.Visibility = Visibility.Visible;
            }
            // otherwise
            else
                // hide that line
                titledTextBlock9.Visibility = Visibility.Collapsed;

            // if user field 10 has data...
            if (fields.User10.Length > 0)
            {
                // show the data
                titledTextBlock10.Text = fields.User10;
                // The fallback label keeps the field number, so "User Field 10" still matches the
                // tenth slot even when the lines above it are hidden.
                titledTextBlock10.Title = fields.UserName10.Length > 0 ? fields.UserName10 : "User Field 10";
                titledTextBlock10.Visibility = Visibility.Visible;
            }
            // otherwise
            else
                // hide that line
                titledTextBlock10.Visibility = Visibility.Collapsed;
        }

        //=========================================================================

    }
}
