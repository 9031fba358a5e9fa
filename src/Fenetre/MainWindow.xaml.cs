/*
 * The main menu window. On load it may check for updates, but only while DataBase.FirstOpen is set
 * and the user's CheckForUpdate setting is on. Its buttons open the deck creator in place of this
 * window, or open the reload and options dialogs modally. The options dialog receives the same
 * UserSettings object.
 */
using System;
using System.Windows;
using Star_Wars_Destiny.Classes;

namespace Star_Wars_Destiny.Fenetre
{
    /// <summary>
    /// Logique d'interaction pour MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private UserSettings stg = new UserSettings();

        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Vérifie les mises à jour à la première ouverture seulement, si l'option est cochée.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (!DataBase.FirstOpen) return;
            // The flag is cleared before the setting is read, so a later load of this window skips
            // the check even if the check was off or failed.
            DataBase.FirstOpen = false;
            if (!stg.CheckForUpdate) return;
            try
            {
                UpdateChecker.CheckUpdate();
            }
            catch (Exception ex)
            {
                DataBase.ShowMsgBox(ex.Message);
            }
        }

        private void Decks_Click(object sender, RoutedEventArgs e)
        {
            Deck_Creator dc = new Deck_Creator();
            // The application's main-window reference is moved to the deck creator before this
            // window closes, so it never points at a closed window.
            Application.Current.MainWindow = dc;
            Close();
            dc.Show();
        }

        private void Reload_Click(object sender, RoutedEventArgs e)
        {
            new Reload_Time().ShowDialog();
        }

        private void Options_Click(object sender, RoutedEventArgs e)
        {
            new Options(stg).ShowDialog();
        }
    }
}
