/*
 * Lets the user pick a card from the card database, either for a deck or for browsing all cards,
 * and returns the choice through Selected and Response. On load, saved filter states are restored
 * and the menu is fitted to the kind of card sought and the deck's faction. Then
 * PrepareFiltredCard builds filtredCard and GenerateList fills a six-column grid of thumbnails
 * from it. Every later checkbox, sort or search change rebuilds the list and restarts the grid. A
 * click maps a thumbnail's ID back to its index in filtredCard. The filter checkbox states and the
 * scroll offset are kept in DataBase, so the next window opens the same way.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.IO;
using System.Reflection;
using Star_Wars_Destiny.Classes;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Star_Wars_Destiny.Fenetre
{
    public partial class CardSelector : Window
    {
        /// <summary>
        /// The card shown in the preview and handed back to the caller. It is taken as the default
        /// when its ID is -1 and the list is not empty.
        /// </summary>
        public Card Selected;
        /// <summary>
        /// Decides which card types are listed and which menu branches are hidden.
        /// </summary>
        public CardSelectType TypeCarte;
        /// <summary>
        /// Supplies the faction used for the default faction boxes and the deck rule checks when
        /// Option_Rules is on.
        /// </summary>
        public Deck DeckLink;

        /// <summary>
        /// Deck rules are applied only while this is true and Option_Rules is checked.
        /// </summary>
        public bool TypeAdd = true;
        /// <summary>
        /// The current list after filtering and sorting. A grid image's ID is an index into this
        /// list.
        /// </summary>
        public List<Card> filtredCard;

        /// <summary>
        /// Stays Cancel unless OK is clicked or a thumbnail is double-clicked.
        /// </summary>
        public WindowReturn Response = WindowReturn.Cancel;
        /// <summary>
        /// Stays false while Window_Loaded restores the checkbox states, so the change handlers
        /// neither save those states nor rebuild the list.
        /// </summary>
        public bool loaded = false;

        /// <summary>
        /// Asks a running GenerateList to stop. A new run waits until the old one sees this flag,
        /// exits and clears it.
        /// </summary>
        public bool stopThread = false;
        /// <summary>
        /// Counts GenerateList runs that have started and not finished. PrepareFiltredCard sets
        /// stopThread only when one is running.
        /// </summary>
        public int threadcount = 0;

        public CardSelector(CardSelectType cardSelectType, Deck deck, Card card)
        {
            TypeCarte = cardSelectType;
            DeckLink = deck;
            Selected = card;
            InitializeComponent();
        }

        /// <summary>
        /// SetCheckedSort and AdapteMenu must run before PrepareFiltredCard, since the filters read
        /// the checkboxes. ShowZoom comes after it, so it shows any default card the list picked.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            SetCheckedSort();
            ScrollViewList.ScrollToVerticalOffset(DataBase.VerticalScrollListCard); 
            AdapteMenu();
            PrepareFiltredCard();
            ShowZoom();
            WindowState = WindowState.Maximized;
            loaded = true;
        }

        /// <summary>
        /// Each CheckBox_ID's ID is its key in DataBase.SortSave, the same key Sort_Checked writes
        /// to.
        /// </summary>
        private void SetCheckedSort()
        {
            Option_Rules.IsChecked = DataBase.SortSave[Option_Rules.ID];
            Mode_Tri1.IsChecked = DataBase.SortSave[Mode_Tri1.ID];
            Mode_Tri2.IsChecked = DataBase.SortSave[Mode_Tri2.ID];
            Mode_Stan.IsChecked = DataBase.SortSave[Mode_Stan.ID];
            Faction_Heros.IsChecked = DataBase.SortSave[Faction_Heros.ID];
            Faction_Antagoniste.IsChecked = DataBase.SortSave[Faction_Antagoniste.ID];
            Faction_Neutre.IsChecked = DataBase.SortSave[Faction_Neutre.ID];
            Dé_CarteSansDé.IsChecked = DataBase.SortSave[Dé_CarteSansDé.ID];
            Dé_CarteDé.IsChecked = DataBase.SortSave[Dé_CarteDé.ID];
            Heros_Heros.IsChecked = DataBase.SortSave[Heros_Heros.ID];
            Heros_HerosUnique.IsChecked = DataBase.SortSave[Heros_HerosUnique.ID];
            Heros_Plot.IsChecked = DataBase.SortSave[Heros_Plot.ID];
            Cartes_Soutien.IsChecked = DataBase.SortSave[Cartes_Soutien.ID];
            Cartes_Amelior.IsChecked = DataBase.SortSave[Cartes_Amelior.ID];
            Cartes_Eveneme.IsChecked = DataBase.SortSave[Cartes_Eveneme.ID];
            Cartes_Downgra.IsChecked = DataBase.SortSave[Cartes_Downgra.ID];
            Couleurs_Rouge.IsChecked = DataBase.SortSave[Couleurs_Rouge.ID];
            Couleurs_Bleu.IsChecked = DataBase.SortSave[Couleurs_Bleu.ID];
            Couleurs_Jaune.IsChecked = DataBase.SortSave[Couleurs_Jaune.ID];
            Couleurs_Gris.IsChecked = DataBase.SortSave[Couleurs_Gris.ID];
            Rare_Commun.IsChecked = DataBase.SortSave[Rare_Commun.ID];
            Rare_NonCommun.IsChecked = DataBase.SortSave[Rare_NonCommun.ID];
            Rare_Rare.IsChecked = DataBase.SortSave[Rare_Rare.ID];
            Rare_Legendaire.IsChecked = DataBase.SortSave[Rare_Legendaire.ID];
            Rare_Starter.IsChecked = DataBase.SortSave[Rare_Starter.ID];
        }

        public void AdapteMenu()
        {
            // All hides the option branch, so Option_Rules can only keep its saved state there.
            if (TypeCarte == CardSelectType.All) Tree_Option.Visibility = Visibility.Collapsed;

            if (TypeCarte == CardSelectType.Cartes) Tree_Personnage.Visibility = Visibility.Collapsed;

            if (TypeCarte == CardSelectType.Heros)
            {
                Tree_Carte.Visibility = Visibility.Collapsed;
                Tree_Dé.Visibility = Visibility.Collapsed;
                // Both dice boxes are forced on for hero and battlefield selection, where the dice
                // branch is hidden.
                Dé_CarteDé.IsChecked = true;
                Dé_CarteSansDé.IsChecked = true;
            }
            if (TypeCarte == CardSelectType.Terrain)
            {
                Tree_Personnage.Visibility = Visibility.Collapsed;
                Tree_Carte.Visibility = Visibility.Collapsed;
                Tree_Dé.Visibility = Visibility.Collapsed;
                Dé_CarteDé.IsChecked = true;
                Dé_CarteSansDé.IsChecked = true;
            }
            // For deck selection the saved faction states are overridden: Neutral plus the deck's
            // own faction. For example, a Villain deck gives Neutral and Antagoniste checked and
            // Heros unchecked. Since loaded is still false, these overrides are not written to
            // SortSave.
            if (TypeCarte != CardSelectType.All)
            {
                Faction_Neutre.IsChecked = true;
                Faction_Antagoniste.IsChecked = false;
                Faction_Heros.IsChecked = false;
                if (DeckLink.Faction == Card_Affiliation.Hero)
                    Faction_Heros.IsChecked = true;
                if (DeckLink.Faction == Card_Affiliation.Villain)
                    Faction_Antagoniste.IsChecked = true;
            }
        }

        public void ShowZoom()
        {
            try
            {
                // The image is read from an Images folder next to the executable, named by the
                // card's GetStrIndex.
                var currentAssemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                var filename = string.Format("file:///{0}/Images/{1}.jpg", currentAssemblyPath, Selected.GetStrIndex());
                Preview_Selected.Source = new BitmapImage(new Uri(filename));
            }
            catch (Exception)
            {
                // Any exception while building the image falls back to the packaged placeholder,
                // including a null Selected.
                Preview_Selected.Source = new BitmapImage(new Uri("pack://application:,,,/Images/EmptyCard.png"));
            }
        }

        public async void GenerateList()
        {
            // The counter goes up before the wait, so a run that is still waiting counts as
            // running.
            threadcount++;
            while (stopThread) await Task.Delay(20);

            // Each run starts from an empty grid with one row, so thumbnails from a cancelled run
            // do not stay.
            this.Dispatcher.Invoke(() => Card_List.Children.Clear());
            this.Dispatcher.Invoke(() => Card_List.RowDefinitions.Clear());
            this.Dispatcher.Invoke(() => Card_List.RowDefinitions.Add(new RowDefinition()));

            var currentAssemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            int Ligne = 0;
            int Colonne = 0;
            int Index = 0;
            while (!stopThread && Index < filtredCard.Count)
            {
                // Génération de toutes les cartes
                Card c = filtredCard[Index];
                if(stopThread) break;
                // Each image is loaded on a pool thread. CacheOption OnLoad reads the file fully
                // at EndInit, and Freeze makes the bitmap usable from the UI thread that adds it.
                BitmapImage im = await Task.Run(() =>
                {
                    var filename = string.Format("file:///{0}/Images/{1}.jpg", currentAssemblyPath, c.GetStrIndex());
                    BitmapImage bi = new BitmapImage();
                    try
                    {
                        bi.BeginInit();
                        bi.CacheOption = BitmapCacheOption.OnLoad;
                        bi.UriSource = new Uri(filename);
                        bi.EndInit();
                    }
                    catch (Exception)
                    {
                        bi = new BitmapImage();
                        bi.BeginInit();
                        bi.CacheOption = BitmapCacheOption.OnLoad;
                        bi.UriSource = new Uri("pack://application:,,,/Images/EmptyCard.png");
                        bi.EndInit();
                        bi.Freeze();
                        return bi;
                    }
                    bi.Freeze();
                    return bi;
                });

                this.Dispatcher.Invoke(() => AddImage(im, Ligne, Colonne));
                Colonne++;
                // Six columns per row. A new row is added as soon as a row fills, so 13 cards use
                // rows 0 to 2, with one card in row 2.
                if(Colonne == 6)
                {
                    Colonne = 0;
                    Ligne++;
                    this.Dispatcher.Invoke(() => Card_List.RowDefinitions.Add(new RowDefinition()));
                }
                Index++;
            }
            Console.WriteLine("End");
            // Clearing the flag here ends a cancellation and lets a waiting run go on.
            stopThread = false;
            threadcount--;
        }

        public void AddImage(BitmapImage bit, int Ligne, int Colonne)
        {
            // Ligne * 6 + Colonne gives back the list index, because GenerateList places cards in
            // order across six columns. For example, index 13 is placed at row 2, column 1, and
            // gets ID 2 * 6 + 1 = 13.
            Image_ID img = new Image_ID() { ID = Ligne * 6 + Colonne };
            img.Source = bit;
            img.MouseDown += Image_MouseDown;
            img.SetValue(Grid.RowProperty, Ligne);
            img.SetValue(Grid.ColumnProperty, Colonne);

            Card_List.Children.Add(img);
        }

        private void PrepareFiltredCard()
        {
            // First keeps only the card types that fit TypeCarte. Heros allows Personnage and
            // Plot, Terrain allows Champ_Bataille, Cartes allows the four deck card types, and All
            // allows every type.
            filtredCard = DataBase.AllCard.Where(
                x => (TypeCarte == CardSelectType.Heros && (x.Type == Card_Type.Personnage || x.Type == Card_Type.Plot) ||
                TypeCarte == CardSelectType.Terrain && x.Type == Card_Type.Champ_Bataille ||
                TypeCarte == CardSelectType.Cartes && (x.Type == Card_Type.Amélioration || x.Type == Card_Type.Downgrade || x.Type == Card_Type.Evenement || x.Type == Card_Type.Soutien) ||
                TypeCarte == CardSelectType.All)).ToList();

            // In each checkbox group a card survives if any checked box matches it. A group with
            // no box checked empties the list. Extension 5, for instance, passes with either
            // Mode_Tri2 or Mode_Stan.
            filtredCard = filtredCard.Where(x => ((Mode_Tri1.IsChecked.Value && x.Extension <= 3) || (Mode_Tri2.IsChecked.Value && x.Extension <= 8 && x.Extension > 3) || (Mode_Stan.IsChecked.Value && x.Extension > 4))).ToList();

            filtredCard = filtredCard.Where(x => ((Faction_Heros.IsChecked.Value && x.Affiliation == Card_Affiliation.Hero) || (Faction_Antagoniste.IsChecked.Value && x.Affiliation == Card_Affiliation.Villain) || (Faction_Neutre.IsChecked.Value && x.Affiliation == Card_Affiliation.Neutral))).ToList();

            // The dice filter is skipped for Heros and Terrain, whose dice branch is hidden.
            if (TypeCarte == CardSelectType.Cartes || TypeCarte == CardSelectType.All)
            {
                filtredCard = filtredCard.Where(x => (Dé_CarteSansDé.IsChecked.Value && (!x.Dés.Has)) || (Dé_CarteDé.IsChecked.Value && (x.Dés.Has))).ToList();
            }

            // The card list is split into heroes, deck cards and battlefields, each filtered by
            // its own boxes. Battlefields have no sub-filter. Any group that TypeCarte excludes
            // stays empty.
            List<Card> filtreHero = new List<Card>();
            List<Card> filtreCarte = new List<Card>();
            List<Card> filtreTerrain = new List<Card>();
            if (TypeCarte == CardSelectType.Heros || TypeCarte == CardSelectType.All)
            {
                filtreHero = filtredCard.Where(
                    x => ((Heros_Heros.IsChecked.Value && x.Type == Card_Type.Personnage && !x.IsUnique()) ||
                    (Heros_HerosUnique.IsChecked.Value && x.Type == Card_Type.Personnage && x.IsUnique()) ||
                    (Heros_Plot.IsChecked.Value && x.Type == Card_Type.Plot))).ToList();
            }
            if (TypeCarte == CardSelectType.Cartes || TypeCarte == CardSelectType.All)
            {
                filtreCarte = filtredCard.Where(x =>
                    ((Cartes_Soutien.IsChecked.Value && x.Type == Card_Type.Soutien) ||
                    (Cartes_Amelior.IsChecked.Value && x.Type == Card_Type.Amélioration) ||
                    (Cartes_Eveneme.IsChecked.Value && x.Type == Card_Type.Evenement) ||
                    (Cartes_Downgra.IsChecked.Value && x.Type == Card_Type.Downgrade))).ToList();
            }
            if (TypeCarte == CardSelectType.Terrain || TypeCarte == CardSelectType.All)
            {
                filtreTerrain = filtredCard.Where(x => (x.Type == Card_Type.Champ_Bataille)).ToList();
            }
            
            // Before sorting, heroes come first, then the other cards, then battlefields.
            filtredCard = filtreHero.Concat(filtreCarte.Concat(filtreTerrain)).ToList();

            filtredCard = filtredCard.Where(x => ((Couleurs_Rouge.IsChecked.Value && x.Couleur == Card_Couleur.Command) ||
                (Couleurs_Bleu.IsChecked.Value && x.Couleur == Card_Couleur.Force) ||
                (Couleurs_Jaune.IsChecked.Value && x.Couleur == Card_Couleur.Rogue) ||
                (Couleurs_Gris.IsChecked.Value && x.Couleur == Card_Couleur.General))).ToList();

            filtredCard = filtredCard.Where(x => ((Rare_Commun.IsChecked.Value && x.Rareté == Card_Rarity.Common) ||
                (Rare_NonCommun.IsChecked.Value && x.Rareté == Card_Rarity.Uncommon) ||
                (Rare_Rare.IsChecked.Value && x.Rareté == Card_Rarity.Rare) ||
                (Rare_Legendaire.IsChecked.Value && x.Rareté == Card_Rarity.Legendary) ||
                (Rare_Starter.IsChecked.Value && x.Rareté == Card_Rarity.Starter))).ToList();

            // Search terms are separated by '#' and joined into one alternation regex. The first
            // term appears twice, which does not change the matches. An empty term gives an empty
            // group, which matches every card. The terms are escaped, so they match as plain text
            // and a bracket in the text box is searched for like any other character.
            string[] filtreNom = Recherche_TxtBox.Text.Split('#');

            // With "vador#5" the pattern becomes "(vador)|(vador)|(5)". It is tested against the
            // lowercased name, Info and the P, C and Santé values as text, so a card whose P text
            // holds "5" is kept.
            string reg = (string.Format("({0})", Regex.Escape(filtreNom[0].ToLower())));
            foreach (var item in filtreNom) reg += (string.Format("|({0})", Regex.Escape(item.ToLower())));

            filtredCard = filtredCard.Where(x =>
            ((Regex.IsMatch(x.Nom.ToLower(), reg)) ||
             (Regex.IsMatch(x.P.ToString().ToLower(), reg)) ||
             (Regex.IsMatch(x.C.ToString().ToLower(), reg)) ||
             (Regex.IsMatch(x.Info.ToLower(), reg)) ||
             (Regex.IsMatch(x.Santé.ToString().ToLower(), reg)))).ToList();

            // Gestion de l'ajout via deck
            if (TypeAdd && Option_Rules.IsChecked.Value)
            {
                // Terrain and All get no deck rule filter.
                if (TypeCarte == CardSelectType.Heros)
                    filtredCard = filtredCard.Where(x => DeckLink.CanHaveHero(x)).ToList();
                else if (TypeCarte == CardSelectType.Cartes)
                    filtredCard = filtredCard.Where(x => DeckLink.CanHaveCard(x)).ToList();
            }

            // Reset recherche
            if (threadcount != 0) stopThread = true;
            // The list is sorted before GenerateList reads it. GenerateList runs synchronously
            // until its first await, so when the old run is being cancelled, the new one waits
            // while this method goes on.
            SortOtherCard(Sort.SelectedIndex);
            GenerateList();
            // The default card is the first one in the sorted list. It is not shown here, and only
            // Window_Loaded's ShowZoom shows it.
            if (Selected.ID == -1 && filtredCard.Count > 0) Selected = filtredCard[0];
        }

        /// <summary>
        /// Typesort is the sort combo's SelectedIndex. 0 uses Card's own ordering, 1 to 4 compare
        /// one field, and other values keep the filtered order. List.Sort is not stable, so cards
        /// with equal keys can change places.
        /// </summary>
        private void SortOtherCard(int Typesort = 0)
        {
            if (Typesort == 0)
            {
                filtredCard.Sort();
            }
            if (Typesort == 1)
            {
                filtredCard.Sort(delegate (Card pair1, Card pair2) { return pair1.Nom.CompareTo(pair2.Nom); });
            }
            else if (Typesort == 2)
            {
                filtredCard.Sort(delegate (Card pair1, Card pair2) { return pair1.Type.CompareTo(pair2.Type); });
            }
            else if (Typesort == 3)
            {
                filtredCard.Sort(delegate (Card pair1, Card pair2) { return pair1.P.CompareTo(pair2.P); });
            }
            else if (Typesort == 4)
            {
                filtredCard.Sort(delegate (Card pair1, Card pair2) { return pair1.Couleur.CompareTo(pair2.Couleur); });
            }
        }

        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Image_ID image = sender as Image_ID;
                // image.ID indexes the current filtredCard. The grid must therefore come from this
                // same list and its same order.
                Selected = filtredCard[image.ID];
                ShowZoom();
                // A double click also selects and closes the window as OK, just like the OK
                // button.
                if (e.ClickCount == 2)
                {
                    Response = WindowReturn.OK;
                    Close();
                }
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Response = WindowReturn.Cancel;
            Close();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            Response = WindowReturn.OK;
            Close();
        }

        private void Sort_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // This guard stops the rebuild while the window is still setting up.
            if (!loaded) return;
            PrepareFiltredCard();
        }

        private void Recherche_Annuler_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the text fires TextChanged, which rebuilds the list with an empty search.
            Recherche_TxtBox.Text = "";
        }

        private void Recherche_TxtBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!loaded) return;
            PrepareFiltredCard();
        }

        private void Sort_Checked(object sender, RoutedEventArgs e)
        {
            if (!loaded) return;
            CheckBox_ID checkBox = (CheckBox_ID)sender;
            // Each toggle is saved at once, so later windows restore it in SetCheckedSort.
            DataBase.SortSave[checkBox.ID] = checkBox.IsChecked.Value;
            PrepareFiltredCard();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Window_Loaded restores this offset when the next selector opens.
            DataBase.VerticalScrollListCard = ScrollViewList.VerticalOffset;
        }
    }
}
