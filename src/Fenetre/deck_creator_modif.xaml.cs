/*
 * A WPF window for editing one deck: its faction, name, description and picture, its heroes, its
 * other cards and its terrains. The caller passes the deck through SetDeck. When the window loads,
 * LoadData fills every control through the Reload methods and only then sets the loaded flag. Each
 * list is redrawn as a grid of Image_ID tiles followed by an add button. A tile's ID is an index
 * into the matching deck list, which lets the click handlers find the card, and CardSelector
 * dialogs pick or replace cards. Edits go straight into SelectedDeck, DataBase.SaveDeckXML runs
 * only from Apply and OK, and Cancel and OK reopen Deck_Creator.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Star_Wars_Destiny.Classes;

namespace Star_Wars_Destiny.Fenetre
{
    /// <summary>
    /// Logique d'interaction pour deck_creator_modif.xaml
    /// </summary>
    public partial class Deck_Creator_Modif : Window
    {
        /// <summary>
        /// Every reload and handler reads this deck. It must be set through SetDeck before the
        /// window loads, because LoadData uses it without a null check, except in SortOtherCard.
        /// </summary>
        public Deck SelectedDeck;
        /// <summary>
        /// Starts as a default Card paired with true. A card whose ID is 0 makes
        /// ReloadPersonnageData show the packed empty image. The bool is the deck's own per-hero
        /// flag that the "Dés" check box edits.
        /// </summary>
        public KeyValuePair<Card, bool> SelectedPersoCard = new KeyValuePair<Card, bool>(new Card(), true);
        public Card SelectedOtherCard = new Card();
        public Card SelectedTerrain = new Card();
        /// <summary>
        /// Display order of SelectedDeck.OtherCard. Each card is paired with its index in that
        /// list, so a tile can point back to the real list entry whatever the sort order.
        /// </summary>
        private List<KeyValuePair<Card, int>> SortedOtherCard = new List<KeyValuePair<Card, int>>();

        /// <summary>
        /// Stays false until the first full load. Handlers that write back into the deck check it,
        /// so filling the controls in ReloadDeckData does not count as a user change;
        /// Deck_Nom_TextChanged also clears it for a moment to block its own re-entry, and
        /// ReloadPersonnageData around the "Deux dés" box that it fills.
        /// </summary>
        private bool loaded = false;

        public Deck_Creator_Modif()
        {
            InitializeComponent();
        }

        #region window
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // ouvre la fenetre en plein écran
            WindowState = WindowState.Maximized;
            // Runs after the window is maximised, so the grids are built once the window has its
            // final size.
            LoadData();
        }

        private void LoadData()
        {
            // The card list is sorted with the default name order before the first build, because
            // ReloadCardList only draws what SortedOtherCard already holds.
            SortOtherCard();
            // charge les donnée du deck
            ReloadDeckData();
            // met a jour les personnages
            ReloadPersonnageList();
            ReloadPersonnageData();
            // recharge la liste des cartes
            ReloadCardList();
            ReloadSelectedOtherCard();
            // recharge la liste des terrains
            ReloadTerrain();

            // Set last, so that filling the text boxes, radio buttons and check box above does not
            // trigger the write-back handlers.
            loaded = true;
        }

        /// <summary>
        /// Before the first load this only stores the deck, and Window_Loaded then draws it. After
        /// the load it redraws the deck fields, heroes, cards and terrains straight away. It does
        /// not re-sort SortedOtherCard.
        /// </summary>
        public void SetDeck(Deck d)
        {
            SelectedDeck = d;
            if (loaded)
            {
                ReloadDeckData();
                // met a jour les personnages
                ReloadPersonnageList();
                ReloadPersonnageData();
                // recharge la liste des cartes
                ReloadCardList();
                ReloadSelectedOtherCard();
                // recharge la liste des terrains
                ReloadTerrain();
            }
        }

        /// <summary>
        /// Tri les cartes selon différent facteur
        /// 0 Nom d'abord
        /// 1 Type d'abord
        /// 2 Points d'abord
        /// 3 Couleur d'abord
        /// </summary>
        private void SortOtherCard(int Typesort = 0)
        {
            SortedOtherCard.Clear();
            int index = 0;
            // The list was cleared just above, so a missing deck leaves an empty card list rather
            // than stale entries.
            if (SelectedDeck == null) return;
            foreach (Card c in SelectedDeck.OtherCard)
            {
                // The pair keeps the card's position in OtherCard. Tiles carry this number, so
                // OtherCard_ID_MouseDown can index the deck list directly.
                SortedOtherCard.Add(new KeyValuePair<Card, int>(c, index));
                index++;
            }

            // Any other value, such as -1 from a ComboBox with nothing selected, keeps the deck's
            // own order. List.Sort is not stable, so cards with equal keys may come out in any
            // order.
            if (Typesort == 0)
            {
                SortedOtherCard.Sort((pair1, pair2) => pair1.Key.Nom.CompareTo(pair2.Key.Nom));
            }
            else if (Typesort == 1)
            {
                SortedOtherCard.Sort((pair1, pair2) => pair1.Key.Type.CompareTo(pair2.Key.Type));
            }
            else if (Typesort == 2)
            {
                SortedOtherCard.Sort((pair1, pair2) => pair1.Key.P.CompareTo(pair2.Key.P));
            }
            else if (Typesort == 3)
            {
                SortedOtherCard.Sort((pair1, pair2) => pair1.Key.Couleur.CompareTo(pair2.Key.Couleur));
            }
        }
        #endregion

        #region Reloads

        /// <summary>
        /// Met a jour les données du deck
        /// </summary>
        private void ReloadDeckData()
        {
           
            // Met a jour la faction
            if (SelectedDeck.Faction == Card_Affiliation.Hero) Radio_0.IsChecked = true;
            else if (SelectedDeck.Faction == Card_Affiliation.Villain) Radio_1.IsChecked = true;
            else Radio_2.IsChecked = true;

            // met a jour les nom et description
            Deck_Nom.Text = SelectedDeck.Nom;
            // Setting these texts while loaded is false keeps Deck_Nom_TextChanged and
            // Description_TextChanged from writing them back.
            Description.Text = SelectedDeck.Description;

            // met a jour l'image principale du deck
            if (SelectedDeck.Image.ID == 0)
            {
                // An image ID of 0 means the deck has no picture, and the packed placeholder is
                // shown instead.
                string source = "pack://application:,,,/Images/EmptyCard.png";
                Deck_Image.Source = new BitmapImage(new Uri(source));
            }
            else
            {
                string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // Card pictures are JPEG files named by GetStrIndex in an Images folder next to
                // the running assembly. If building the bitmap throws, the packed empty card is
                // shown instead.
                string source = string.Format("file:///{0}/Images/{1}.jpg", dir, SelectedDeck.Image.GetStrIndex());
                try
                {
                    Deck_Image.Source = new BitmapImage(new Uri(source));
                }
                catch (Exception)
                {
                    Deck_Image.Source = new BitmapImage(new Uri("pack://application:,,,/Images/EmptyCard.png"));
                }
            }

        }

        /// <summary>
        /// remet a jour la liste des personnages dans la liste
        /// </summary>
        private void ReloadPersonnageList()
        {
            // Rebuilt from scratch, so tile IDs always match the current positions in
            // SelectedDeck.Heros after an add or a remove.
            List_Personnage.Children.Clear();
            int i = 0;
            string directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            foreach (KeyValuePair<Card, bool> pair in SelectedDeck.Heros)
            {
                string source = string.Format("file:///{0}/Images/{1}.jpg", directory, pair.Key.GetStrIndex());
                // ID is the hero's index in SelectedDeck.Heros, which
                // Personnage_ID_MouseLeftButtonUp uses to look the hero up.
                Image_ID img = new Image_ID()
                {
                    Margin = new Thickness(5),
                    ID = i,
                };
                // A picture that cannot be loaded shows the packed empty card, as in the previews.
                try
                {
                    img.Source = new BitmapImage(new Uri(source));
                }
                catch (Exception)
                {
                    img.Source = new BitmapImage(new Uri("pack://application:,,,/Images/EmptyCard.png"));
                }
                // Two columns: index i goes to row i/2 and column i%2. With three heroes the tiles
                // sit at (0,0), (0,1) and (1,0).
                img.SetValue(Grid.RowProperty, i / 2);
                img.SetValue(Grid.ColumnProperty, i % 2);
                img.MouseLeftButtonUp += Personnage_ID_MouseLeftButtonUp;
                i++;
                List_Personnage.Children.Add(img);
            }

            Button add = new Button()
            {
                Margin = new Thickness(5),
                Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 37, 37, 38)),
                Style = (Style)FindResource("AddButton"),
            };
            add.Click += AddPerso_Click;
            // The add button takes the next free slot, which is (1,1) in the three-hero example.
            add.SetValue(Grid.RowProperty, i / 2);
            add.SetValue(Grid.ColumnProperty, i % 2);
            List_Personnage.Children.Add(add);
        }

        /// <summary>
        /// Met a jour les informations du personnage sélecté
        /// </summary>
        private void ReloadPersonnageData()
        {
            {//image
                // With an empty selection only the placeholder is shown, and the "Dés" box keeps
                // whatever state it had.
                if (SelectedPersoCard.Key.ID == 0)
                {
                    string source = "pack://application:,,,/Images/EmptyCard.png";
                    Preview_Perso.Source = new BitmapImage(new Uri(source));
                }
                else
                {
                    string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    string source = string.Format("file:///{0}/Images/{1}.jpg", dir, SelectedPersoCard.Key.GetStrIndex());
                    try
                    {
                        Preview_Perso.Source = new BitmapImage(new Uri(source));
                    }
                    catch (Exception)
                    {
                        Preview_Perso.Source = new BitmapImage(new Uri("pack://application:,,,/Images/EmptyCard.png"));
                    }

                    // Met a jour le nombre de dés du perso
                    if (SelectedPersoCard.Key.C == 0) Dés.IsEnabled = false;
                    else Dés.IsEnabled = true;
                    // Showing the selection is not a user's change: NbrDés_Checked must not act on it.
                    bool wasLoaded = loaded;
                    loaded = false;
                    Dés.IsChecked = SelectedPersoCard.Value;
                    loaded = wasLoaded;
                }

                // The total takes P for heroes whose flag is true and C otherwise. For example, a
                // true hero with P 12 and a false hero with C 15 give 27, and Score_Erreur stays
                // hidden. A third true hero with P 8 brings it to 35, which is above 30 and shows
                // the warning.
                int cost = 0;
                foreach (KeyValuePair<Card,bool> hero in SelectedDeck.Heros)
                {
                    if (hero.Value) cost += hero.Key.P;
                    else cost += hero.Key.C;
                }

                Score_Perso.Text = cost.ToString();
                if (cost > 30) Score_Erreur.Visibility = Visibility.Visible;
                else Score_Erreur.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// remet a jour la liste des cartes dans la liste
        /// </summary>
        private void ReloadCardList()
        {
            int i = 0;
            string directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            List_OtherCard.Children.Clear();
            List_OtherCard.RowDefinitions.Clear();
            // One row always exists before the loop, so the first tile or the lone add button has
            // a row to sit in.
            List_OtherCard.RowDefinitions.Add(new RowDefinition());
            Nombre_Carte.Text = SortedOtherCard.Count.ToString() + " Carte(s)";
            // Tiles follow SortedOtherCard order, so the chosen sort decides their positions while
            // each tile's ID still refers to the unsorted list.
            foreach (KeyValuePair<Card, int> pair in SortedOtherCard)
            {
                string source;

                if (pair.Key.ID != 0)
                {
                    source = string.Format("file:///{0}/Images/{1}.jpg", directory, pair.Key.GetStrIndex());
                }
                else
                {
                    source = "pack://application:,,,/Images/EmptyCard.png";
                }

                // ID is pair.Value, the card's index in SelectedDeck.OtherCard and not its
                // position on screen.
                Image_ID img = new Image_ID()
                {
                    Margin = new Thickness(5),
                    ID = pair.Value,
                };
                // A picture that cannot be loaded shows the packed empty card, as in the previews.
                try
                {
                    img.Source = new BitmapImage(new Uri(source));
                }
                catch (Exception)
                {
                    img.Source = new BitmapImage(new Uri("pack://application:,,,/Images/EmptyCard.png"));
                }
                // Eight columns: tile i sits at row i/8 and column i%8.
                img.SetValue(Grid.RowProperty, i / 8);
                img.SetValue(Grid.ColumnProperty, i % 8);
                img.MouseDown += OtherCard_ID_MouseDown;
                i++;
                // A row is added each time i reaches a multiple of 8, so the next slot always has
                // a row. With 8 cards, a second row is added after the eighth tile, and the add
                // button goes to row 1, column 0.
                if (i % 8 == 0) List_OtherCard.RowDefinitions.Add(new RowDefinition());
                List_OtherCard.Children.Add(img);
            }

            Button add = new Button()
            {
                Margin = new Thickness(5),
                Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 37, 37, 38)),
                Style = (Style)FindResource("AddButton")
            };
            add.Click += AddCard_Click;
            // The add button uses the same i/8, i%8 rule and fills the slot right after the last
            // card.
            add.SetValue(Grid.RowProperty, i / 8);
            add.SetValue(Grid.ColumnProperty, i % 8);
            List_OtherCard.Children.Add(add);
        }

        /// <summary>
        /// met a jour l'image de la carte séléctionné
        /// </summary>
        private void ReloadSelectedOtherCard()
        {
            string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string source;
            // A selection whose ID is 0, such as the starting card or one set after the list
            // empties, shows the placeholder.
            if (SelectedOtherCard.ID != 0)
            {
                source = string.Format("file:///{0}/Images/{1}.jpg", dir, SelectedOtherCard.GetStrIndex());
            }
            else source = "pack://application:,,,/Images/EmptyCard.png";
            try
            {
                Preview_OtherCard.Source = new BitmapImage(new Uri(source));
            }
            catch (Exception)
            {
                Preview_OtherCard.Source = new BitmapImage(new Uri("pack://application:,,,/Images/EmptyCard.png"));
            }
        }

        /// <summary>
        /// remet a jour la liste des terrains dans la liste
        /// </summary>
        private void ReloadTerrain()
        {
            List_Terrains.Children.Clear();
            int i = 0;
            string directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // The terrain tiles follow the same two-column layout as the heroes. Each ID is the
            // terrain's index in SelectedDeck.Terrain, which Terrain_MouseDown uses.
            foreach (Card pair in SelectedDeck.Terrain)
            {
                string source = string.Format("file:///{0}/Images/{1}.jpg", directory, pair.GetStrIndex());
                Image_ID img = new Image_ID()
                {
                    Margin = new Thickness(5),
                    ID = i,
                };
                // A picture that cannot be loaded shows the packed empty card, as in the previews.
                try
                {
                    img.Source = new BitmapImage(new Uri(source));
                }
                catch (Exception)
                {
                    img.Source = new BitmapImage(new Uri("pack://application:,,,/Images/EmptyCard.png"));
                }
                img.SetValue(Grid.RowProperty, i / 2);
                img.SetValue(Grid.ColumnProperty, i % 2);
                img.MouseDown += Terrain_MouseDown;
                i++;
                List_Terrains.Children.Add(img);
            }

            Button add = new Button()
            {
                Margin = new Thickness(5),
                Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 37, 37, 38)),
                Style = (Style)FindResource("AddButton"),
            };
            add.Click += AddTerrain_Click;
            add.SetValue(Grid.RowProperty, i / 2);
            add.SetValue(Grid.ColumnProperty, i % 2);
            List_Terrains.Children.Add(add);
        }

        /// <summary>
        /// met a jour l'image de la carte séléctionné
        /// </summary>
        private void ReloadSelectedTerrain()
        {
            string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string source;
            // Same source rule as ReloadSelectedOtherCard, applied to the terrain preview.
            if (SelectedTerrain.ID != 0)
            {
                source = string.Format("file:///{0}/Images/{1}.jpg", dir, SelectedTerrain.GetStrIndex());
            }
            else source = "pack://application:,,,/Images/EmptyCard.png";
            try
            {
                Preview_Terrain.Source = new BitmapImage(new Uri(source));
            }
            catch (Exception)
            {
                Preview_Terrain.Source = new BitmapImage(new Uri("pack://application:,,,/Images/EmptyCard.png"));
            }
        }

        #endregion
        #region Events

        /// <summary>
        /// Retourne au menu
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is saved on this path. Edits already written into SelectedDeck by the
            // handlers stay in that object.
            Deck_Creator main = new Deck_Creator();
            // The menu becomes the application's main window before this window closes, so the
            // window being closed is no longer the main one.
            Application.Current.MainWindow = main;
            this.Close();
            main.Show();
        }

        /// <summary>
        /// Valide le changement du deck
        /// </summary>
        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            // Saves and keeps the editor open. Every edit is already in SelectedDeck, so nothing
            // has to be copied from the controls first.
            DataBase.SaveDeckXML();
        }
        
        /// <summary>
        /// Retourne au menu en appliquant les changements
        /// </summary>
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // Saves first, then does the same window swap as Cancel_Click.
            DataBase.SaveDeckXML();
            Deck_Creator main = new Deck_Creator();
            Application.Current.MainWindow = main;
            this.Close();
            main.Show();
        }

        /// <summary>
        /// Changement d'image du deck
        /// </summary>
        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The dialog is modal, and ShowDialog returns only when it closes. The picture changes
            // only when the dialog reports OK.
            CardSelector windows = new CardSelector(CardSelectType.All, SelectedDeck, new Card());
            windows.ShowDialog();
            if (windows.Response == WindowReturn.OK)
            {
                SelectedDeck.Image = windows.Selected;
                ReloadDeckData();
            }
        }



        private void Faction_Checked(object sender, RoutedEventArgs e)
        {
            if (!loaded) return;
            // The deck's faction is chosen by the radio button's name. Any button other than
            // Radio_0 or Radio_1 sets Neutral.
            RadioButton control = sender as RadioButton;
            if (control.Name == "Radio_0") SelectedDeck.Faction = Card_Affiliation.Hero;
            else if (control.Name == "Radio_1") SelectedDeck.Faction = Card_Affiliation.Villain;
            else SelectedDeck.Faction = Card_Affiliation.Neutral;
        }

        private void Deck_Nom_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!loaded) return;
            TextBox control = sender as TextBox;

            // supprime les caractères illégaux dans la nom
            loaded = false;
            // Assigning Text moves the caret, so its position is saved here. Every replacement
            // swaps one character for one, so the length is unchanged and the saved index is still
            // valid.
            int position = control.CaretIndex;
            // Each assignment raises TextChanged again, and loaded being false makes those nested
            // calls return at once. The characters replaced are the ones Windows forbids in file
            // names. Path separators and the colon become '-', and the rest become a space, so
            // "Rey/Finn" becomes "Rey-Finn".
            control.Text = control.Text.Replace('/', '-');
            control.Text = control.Text.Replace('\\', '-');
            control.Text = control.Text.Replace(':', '-');
            control.Text = control.Text.Replace('*', ' ');
            control.Text = control.Text.Replace('?', ' ');
            control.Text = control.Text.Replace('"', ' ');
            control.Text = control.Text.Replace('<', ' ');
            control.Text = control.Text.Replace('>', ' ');
            control.Text = control.Text.Replace('|', ' ');
            control.CaretIndex = position;
            loaded = true;

            // The deck receives the cleaned text, never the raw input.
            SelectedDeck.Nom = control.Text;
        }

        private void Description_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!loaded) return;
            TextBox control = sender as TextBox;

            // Unlike the name, the description is stored exactly as typed.
            SelectedDeck.Description = control.Text;
        }

        private void AddPerso_Click(object sender, RoutedEventArgs e)
        {
            // New heroes start with the flag set to true, so their P value is counted in the
            // total.
            CardSelector windows = new CardSelector(CardSelectType.Heros, SelectedDeck, new Card());
            windows.ShowDialog();
            if (windows.Response == WindowReturn.OK)
            {
                // The new hero is added at the end of the list and becomes the selection, so the
                // preview and the total show it at once.
                SelectedDeck.Heros.Add(new KeyValuePair<Card, bool>(windows.Selected, true));
                SelectedPersoCard = new KeyValuePair<Card, bool>(windows.Selected, true);
                ReloadPersonnageList();
                ReloadPersonnageData();

                // Attribut l'image du deck au premier perso
                Console.WriteLine(SelectedDeck.Image.ID);
                // The chosen hero becomes the deck picture only when the deck's image ID is
                // negative.
                if (SelectedDeck.Image.ID < 0)
                {
                    SelectedDeck.Image = windows.Selected;
                    ReloadDeckData();
                }
            }
        }

        private void Personnage_ID_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Image_ID model = sender as Image_ID;
            // model.ID was set to the list index by ReloadPersonnageList, and the list is rebuilt
            // after every change, so the index matches the current list.
            SelectedPersoCard = SelectedDeck.Heros[model.ID];
            ReloadPersonnageData();
        }

        private void NbrDés_Checked(object sender, RoutedEventArgs e)
        {
            if (!loaded) return;
            CheckBox control = sender as CheckBox;
            // The index is taken before SelectedPersoCard is replaced, because IndexOf looks for
            // the old pair by value.
            int i = SelectedDeck.Heros.IndexOf(SelectedPersoCard);
            // A KeyValuePair cannot be changed, so a new pair with the box's state is written back
            // at the same index. ReloadPersonnageData then recomputes the total.
            SelectedPersoCard = new KeyValuePair<Card, bool>(SelectedPersoCard.Key, control.IsChecked.Value);
            SelectedDeck.Heros[i] = SelectedPersoCard;
            ReloadPersonnageData();
        }

        private void Remove_Personnage_Click(object sender, RoutedEventArgs e)
        {
            // List.Remove drops the first pair equal to the selection. The first remaining hero
            // becomes the selection, or an empty card when the list is empty.
            SelectedDeck.Heros.Remove(SelectedPersoCard);
            if (SelectedDeck.Heros.Count == 0) SelectedPersoCard = new KeyValuePair<Card, bool>(new Card(), true);
            else SelectedPersoCard = SelectedDeck.Heros[0];

            ReloadPersonnageList();
            ReloadPersonnageData();
        }



        private void AddCard_Click(object sender, RoutedEventArgs e)
        {
            CardSelector windows = new CardSelector(CardSelectType.Cartes, SelectedDeck, new Card());
            windows.ShowDialog();
            if (windows.Response == WindowReturn.OK)
            {
                // The card is added at the end of OtherCard, so its index is Count-1. It is then
                // re-sorted with the order chosen in the Sort box.
                SelectedDeck.OtherCard.Add(windows.Selected);
                SelectedOtherCard = windows.Selected;
                SortOtherCard(Sort.SelectedIndex);

                ReloadCardList();
                ReloadSelectedOtherCard();
            }
        }

        private void OtherCard_ID_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Image_ID model = sender as Image_ID;

                // model.ID is the card's index in the unsorted list (see ReloadCardList), so this
                // lookup is right whatever the display order.
                SelectedOtherCard = SelectedDeck.OtherCard[model.ID];

                // The first click of a double-click has already selected the card. The second
                // opens the selector with that card, and OK replaces it at the same index in the
                // deck.
                if (e.ClickCount == 2)
                {
                    CardSelector windows = new CardSelector(CardSelectType.Cartes, SelectedDeck, SelectedOtherCard);
                    windows.ShowDialog();
                    if (windows.Response == WindowReturn.OK)
                    {
                        SelectedDeck.OtherCard[model.ID] = windows.Selected;
                        SelectedOtherCard = windows.Selected;
                        SortOtherCard(Sort.SelectedIndex);

                        ReloadCardList();
                    }
                }
                ReloadSelectedOtherCard();
            }
        }

        private void Sort_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox control = sender as ComboBox;
            // Only the display order changes. SelectedDeck.OtherCard and the current selection
            // stay as they are.
            SortOtherCard(control.SelectedIndex);
            ReloadCardList();
        }

        private void Remove_Carte_Click(object sender, RoutedEventArgs e)
        {
            // List.Remove drops only the first entry equal to the selection, so after
            // Duplicate_Carte_Click one copy remains. The first remaining card then becomes the
            // selection.
            SelectedDeck.OtherCard.Remove(SelectedOtherCard);
            if (SelectedDeck.OtherCard.Count == 0) SelectedOtherCard = new Card();
            else
                SelectedOtherCard = SelectedDeck.OtherCard[0];

            SortOtherCard(Sort.SelectedIndex);
            ReloadCardList();
            ReloadSelectedOtherCard();
        }




        private void AddTerrain_Click(object sender, RoutedEventArgs e)
        {
            CardSelector windows = new CardSelector(CardSelectType.Terrain, SelectedDeck, new Card());
            windows.ShowDialog();
            if (windows.Response == WindowReturn.OK)
            {
                // Terrains are not sorted, so the new tile is last and its ID is Count-1.
                SelectedDeck.Terrain.Add(windows.Selected);
                SelectedTerrain = windows.Selected;

                ReloadTerrain();
                ReloadSelectedTerrain();
            }
        }

        private void Terrain_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Image_ID model = sender as Image_ID;

                // The terrain tile ID is a direct index into SelectedDeck.Terrain, set in
                // ReloadTerrain.
                SelectedTerrain = SelectedDeck.Terrain[model.ID];

                if (e.ClickCount == 2)
                {
                    CardSelector windows = new CardSelector(CardSelectType.Terrain, SelectedDeck, SelectedTerrain);
                    windows.ShowDialog();
                    if (windows.Response == WindowReturn.OK)
                    {
                        // The replacement goes into the same position, so the tile order stays the
                        // same.
                        SelectedDeck.Terrain[model.ID] = windows.Selected;
                        SelectedTerrain = windows.Selected;

                        ReloadTerrain();
                    }
                }
                ReloadSelectedTerrain();
            }
        }

        private void Remove_Terrain_Click(object sender, RoutedEventArgs e)
        {
            // As with cards, only the first equal entry is removed, and the selection falls back
            // to the first terrain or to an empty card.
            SelectedDeck.Terrain.Remove(SelectedTerrain);
            if (SelectedDeck.Terrain.Count == 0) SelectedTerrain = new Card();
            else
                SelectedTerrain = SelectedDeck.Terrain[0];

            ReloadTerrain();
            ReloadSelectedTerrain();
        }



        private void Duplicate_Carte_Click(object sender, RoutedEventArgs e)
        {
            // The selected card is added once more at the end of OtherCard. The list is then
            // re-sorted and redrawn, and the selection does not change.
            SelectedDeck.OtherCard.Add(SelectedOtherCard);
            SortOtherCard(Sort.SelectedIndex);
            ReloadCardList();
            ReloadSelectedOtherCard();
        }

        #endregion
    }
}
