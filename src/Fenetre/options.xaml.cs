/*
 * An options window that edits a UserSettings object passed in by the caller, here its
 * CheckForUpdate flag shown by one check box. The check box is filled from the settings on opening
 * and after a reset. Its state is copied back and saved only by OK, which then closes, and by
 * Apply, which keeps the window open; Cancel closes without copying it back.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Star_Wars_Destiny.Fenetre
{
    /// <summary>
    /// Logique d'interaction pour options.xaml
    /// </summary>
    public partial class Options : Window
    {

        public UserSettings stg;

        public Options(UserSettings _stg)
        {
            InitializeComponent();
            stg = _stg;
            UpdateComponent();
        }

        private void UpdateComponent()
        {
            Properties_Update.IsChecked = stg.CheckForUpdate;
        }

        private void SaveChange()
        {
            // The cast needs IsChecked to hold true or false; an indeterminate null state would
            // throw.
            stg.CheckForUpdate = (bool)Properties_Update.IsChecked;

            stg.Save();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            SaveChange();
            Close();
        }

        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            SaveChange();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Reset_Click(object sender, RoutedEventArgs e)
        {
            stg.Reset();
            UpdateComponent();
        }

        private void Window_Closed(object sender, EventArgs e)
        {

        }
    }
}
