/*
 * Shows every deck in DataBase.AllDeck as a picture tile in a two-column grid, followed by an add
 * button, and fills a preview panel for the selected deck. Clicking a tile selects its deck by
 * index and rebuilds the preview. A double click, the edit button or the add button closes this
 * window and opens Deck_Creator_Modif. The preview builders share the fields DiceNumbervalue,
 * Nombredé and the two DeckType flags. Reload_Information_Terrain resets them, the other builders
 * add to them, and the graph and summary texts read them, so Reload_Information must keep that
 * call order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Star_Wars_Destiny.Classes;

namespace Star_Wars_Destiny.Fenetre
{
    /// <summary>
    /// Logique d'interaction pour Deck_Creator.xaml
    /// </summary>
    public partial class Deck_Creator : Window
    {
        /// <summary>
        /// Deck shown in the preview and handed to the editor. It stays null when the database
        /// holds no decks, and the edit and duplicate buttons check for that.
        /// </summary>
        public Deck SelectedDeck;
        private Brush grey = new SolidColorBrush(Color.FromArgb(255, 167, 167, 167));
        private Brush darkGrey1 = new SolidColorBrush(Color.FromArgb(255, 37, 37, 38));
        private Brush darkGrey2 = new SolidColorBrush(Color.FromArgb(255, 45, 45, 48));
        private Brush darkRed = new SolidColorBrush(Color.FromArgb(255, 70, 45, 48));
        private Brush blue1 = new SolidColorBrush(Color.FromArgb(255, 0, 122, 204));
        private Brush blue2 = new SolidColorBrush(Color.FromArgb(100, 81, 142, 203));
        /// <summary>
        /// Count of die faces per face type over the whole deck, indexed by (int)Dice_Face.Type.
        /// With 10 slots, face types must map to 0–9. The terrain, character and card builders fill
        /// it, and the radar graph draws it.
        /// </summary>
        private int[] DiceNumbervalue = new int[10];
        /// <summary>
        /// Number of non-character, non-terrain cards that carry a die. Only
        /// Reload_Information_Cartes adds to it, so terrain and character dice are not included.
        /// </summary>
        private int Nombredé = 0;
        /// <summary>
        /// Both flags start true for each refresh, and any card outside the matching extension
        /// range clears one. Standard survives only if every extension is 4 or more, and Trilogie
        /// only if every extension is 3 or less.
        /// </summary>
        private bool DeckType_Standard = true;
        private bool DeckType_Trilogie = true;

        /// <summary>
        /// Loads the card data and then the decks, builds the tiles, and selects the first deck if
        /// there is one. With an empty list the preview stays unfilled.
        /// </summary>
        public Deck_Creator()
        {
            InitializeComponent();
            // Card data is loaded before the decks, since LoadDeckXML comes second here.
            DataBase.LoadXML();
            DataBase.LoadDeckXML();

            Recreate_DeckList();

            if (DataBase.AllDeck.Count > 0)
            {
                SelectedDeck = DataBase.AllDeck[0];
                Reload_Information();
            }
        }

        /// <summary>
        /// Rebuilds the tile list from scratch. Each visual row is its own two-column Grid stacked
        /// in DeckMainPanelHost. p counts completed rows and c is the column (0 or 1) for the next
        /// tile.
        /// </summary>
        private void Recreate_DeckList()
        {
            DeckMainPanelHost.Children.Clear();

            // First row grid. A new one is added each time a row fills, so the host holds one grid
            // per pair of decks plus possibly one more.
            Grid ColonePaneau = new Grid();
            ColonePaneau.ColumnDefinitions.Add(new ColumnDefinition());
            ColonePaneau.ColumnDefinitions.Add(new ColumnDefinition());
            DeckMainPanelHost.Children.Add(ColonePaneau);
            int p = 0, c = 0;
            foreach (Deck D in DataBase.AllDeck)
            {
                // ID is p * 2 + c, which equals the deck's index in DataBase.AllDeck because tiles
                // fill two columns per row in list order. For example, the third deck has p = 1
                // and c = 0, so ID = 2. Image_MouseDown relies on this to find the deck.
                // The two must stay in step if the number of columns changes.
                Border_ID Paneau = new Border_ID()
                {
                    Margin = new Thickness(5),
                    BorderBrush = new SolidColorBrush(Colors.Black),
                    BorderThickness = new Thickness(1),
                    CornerRadius = new CornerRadius(8),
                    Background = new SolidColorBrush(D.Fond),
                    MinHeight = 258,
                    ID = p * 2 + c
                };
                // Puts the tile in the left or right column of the current row grid.
                Paneau.SetValue(Grid.ColumnProperty, c);
                Grid GridInfo = new Grid() { Margin = new Thickness(4) };
                // Star heights 250:17 give most of the tile to the picture and a thin strip below
                // it to the deck name.
                GridInfo.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(250, GridUnitType.Star) });
                GridInfo.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(17, GridUnitType.Star) });

                // Deck pictures are read as .jpg files from an Images folder next to the running
                // assembly. The packaged placeholder is used when the image ID is 0.
                string assemblyLocation = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string uri;
                if(D.Image.ID == 0)
                    uri = "pack://application:,,,/Images/EmptyCard.png";
                else
                    uri = string.Format("file:///{0}/Images/{1}.jpg", assemblyLocation, D.Image.GetStrIndex());
                Image I;
                // If building the Uri or the bitmap throws, the tile falls back to the packaged
                // placeholder, so one bad image does not stop the list from being built.
                try
                {
                    I = new Image()
                    {
                        Source = new System.Windows.Media.Imaging.BitmapImage(new
                        Uri(uri))
                    };
                }
                catch(Exception)
                {
                    I = new Image()
                    {
                        Source = new System.Windows.Media.Imaging.BitmapImage(new
                        Uri("pack://application:,,,/Images/EmptyCard.png"))
                    };
                }
                // The click handler sits on the image, not on the border. Image_MouseDown walks up
                // from the image to find the Border_ID, so the Image → Grid → Border_ID nesting
                // must stay as it is.
                I.MouseDown += Image_MouseDown;
                I.SetValue(Grid.RowProperty, 0);
                GridInfo.Children.Add(I);


                TextBlock nom = new TextBlock() {
                    TextAlignment = TextAlignment.Center,
                    Text = D.Nom,
                    VerticalAlignment = VerticalAlignment.Center
                };
                nom.SetValue(Grid.RowProperty, 1);
                GridInfo.Children.Add(nom);

                Paneau.Child = GridInfo;
                ColonePaneau.Children.Add(Paneau);
                // Advance the column, and after two tiles start a new row grid. With 2 decks this
                // leaves an empty grid, which then holds only the add button in column 0.
                c++;
                if (c == 2)
                {
                    ColonePaneau = new Grid();
                    ColonePaneau.ColumnDefinitions.Add(new ColumnDefinition());
                    ColonePaneau.ColumnDefinitions.Add(new ColumnDefinition());
                    DeckMainPanelHost.Children.Add(ColonePaneau);
                    c = 0;
                    p++;
                }
            }

            // The add button takes the next free cell after the last tile. With 3 decks, the
            // second row grid holds deck 2 in column 0 and the button in column 1.
            Button AddButton = new Button()
            {
                Margin = new Thickness(5),
                Background = darkGrey1,
                Style = (Style)FindResource("AddButton")
            };
            AddButton.Click += new RoutedEventHandler(Button_Click);
            AddButton.SetValue(Grid.RowProperty, p);
            AddButton.SetValue(Grid.ColumnProperty, c);
            ColonePaneau.Children.Add(AddButton);
        }

        /// <summary>
        /// Left click selects the deck whose tile was clicked and refreshes the preview. A double
        /// click also opens the editor on that deck and closes this window.
        /// </summary>
        private void Image_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                Image I = sender as Image;
                // Walks up the tile's visual tree built in Recreate_DeckList to reach the border
                // that carries the index.
                Grid GR = I.Parent as Grid;
                Border_ID BBI = GR.Parent as Border_ID;
                Console.WriteLine(BBI.ID);
                // The border ID is the deck's position in DataBase.AllDeck, so the list must not
                // be reordered between building the tiles and clicking them.
                SelectedDeck = DataBase.AllDeck[BBI.ID];
                if (e.ClickCount == 2)
                {
                    Deck_Creator_Modif DCM = new Deck_Creator_Modif();
                    DCM.SelectedDeck = SelectedDeck;
                    // MainWindow is pointed at the new window before this one closes, so the
                    // application's main window does not refer to a closed window.
                    Application.Current.MainWindow = DCM;
                    Close();
                    DCM.Show();
                }
                Reload_Information();
            }
        }

        /// <summary>
        /// Refreshes every part of the preview for SelectedDeck, which must not be null. Terrain
        /// runs first because it resets the shared counters and flags. The character and card
        /// builders add to them, and the graph and the last three texts read the totals, so the
        /// order must stay as it is.
        /// </summary>
        private void Reload_Information()
        {
            Carte_Description.Text = SelectedDeck.Description;
            Reload_Information_Image();
            Reload_Information_Name();
            Reload_Information_Terrain();
            Reload_Information_Personnages();
            Reload_Information_Cartes();
            Reload_Information_Graph();
            // The card count covers only OtherCard, not characters or terrain.
            Nombre_Carte.Text = SelectedDeck.OtherCard.Count.ToString() + " Carte(s)";
            Nombre_Dé.Text = Nombredé.ToString() + " Dé(s)";
            // Standard is tested first, so an empty deck, where both flags are still true, shows
            // as Standard. A deck mixing extensions 2 and 5 clears both flags and shows as
            // Infinite.
            Carte_Type.Text = DeckType_Standard ? "Deck Standard": DeckType_Trilogie? "Deck Trilogie" : "Deck Infinite";
        }

        /// <summary>
        /// Picks the image the same way as the tiles, with the same fallback, so a deck without a
        /// picture (ID -1) or a missing file shows the packaged placeholder.
        /// </summary>
        private void Reload_Information_Image()
        {
            string assemblyLocation = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string uri;
            if (SelectedDeck.Image.ID == 0)
                uri = "pack://application:,,,/Images/EmptyCard.png";
            else
                uri = string.Format("file:///{0}/Images/{1}.jpg", assemblyLocation, SelectedDeck.Image.GetStrIndex());
            try
            {
                DeckPreview_Image.Source = new System.Windows.Media.Imaging.BitmapImage(new
                    Uri(uri));
            }
            catch (Exception)
            {
                DeckPreview_Image.Source = new System.Windows.Media.Imaging.BitmapImage(new
                    Uri("pack://application:,,,/Images/EmptyCard.png"));
            }
        }

        private void Reload_Information_Name()
        {
            DeckPreview_Name.Text = SelectedDeck.Nom;
        }

        /// <summary>
        /// Resets the shared counters and type flags, then builds the terrain table. Row 0 is the
        /// header, each terrain gets row i + 1, and column 2 shows "1" if the terrain has a die and
        /// "-" if not.
        /// </summary>
        private void Reload_Information_Terrain()
        {
            // This is the only place the shared totals are reset, which is why this method runs
            // first in Reload_Information.
            Nombredé = 0;
            DiceNumbervalue = new int[10];
            DeckType_Standard = true;
            DeckType_Trilogie = true;

            // Clears both children and row definitions, so repeated refreshes do not stack old
            // rows.
            DeckPreview_Terrains.Children.Clear();
            DeckPreview_Terrains.RowDefinitions.Clear();
            DeckPreview_Terrains.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            TextBlock TB = new TextBlock()
            {
                Foreground = grey,
                FontFamily = new FontFamily("Segoe UI"),
                FontSize = 14,
                Text = "Terrain(s)"
            };
            DeckPreview_Terrains.Children.Add(TB);
            TB = new TextBlock()
            {
                Foreground = grey,
                FontFamily = new FontFamily("Segoe UI"),
                FontSize = 14,
                Text = "Dé(s)",
                Margin = new Thickness(5, 0, 0, 0),
                TextAlignment = TextAlignment.Center
            };
            TB.SetValue(Grid.ColumnProperty, 2);
            DeckPreview_Terrains.Children.Add(TB);
            Rectangle Separateur = new Rectangle()
            {
                Width = 1,
                Fill = grey
            };
            Separateur.SetValue(Grid.ColumnProperty, 1);
            // The separator spans 20 rows, which covers the header and up to 19 entries.
            Separateur.SetValue(Grid.RowSpanProperty, 20);
            DeckPreview_Terrains.Children.Add(Separateur);
            for (int i = 0; i < SelectedDeck.Terrain.Count; i++)
            {
                // Updates the deck type flags from this terrain's extension, in the same way as
                // for characters and cards.
                if (SelectedDeck.Terrain[i].Extension > 3)
                    DeckType_Trilogie = false;
                if (SelectedDeck.Terrain[i].Extension < 4)
                    DeckType_Standard = false;
                string DéPresence;
                // A terrain with a die adds each of its six faces once to the per-type totals.
                if (SelectedDeck.Terrain[i].Dés.Has)
                {
                    for (int j = 0; j < 6; j++)
                    {
                        Dice_Face temp = SelectedDeck.Terrain[i].Dés.faces[j];
                        DiceNumbervalue[(int)temp.Type]++;
                    }
                }
                DeckPreview_Terrains.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                TB = new TextBlock()
                {
                    Foreground = grey,
                    FontFamily = new FontFamily("Segoe UI"),
                    FontSize = 14,
                    Text = SelectedDeck.Terrain[i].Nom
                };
                // Row i + 1 leaves row 0 for the header. One row definition is added per entry
                // just above.
                TB.SetValue(Grid.RowProperty, i + 1);
                DeckPreview_Terrains.Children.Add(TB);
                DéPresence = SelectedDeck.Terrain[i].Dés.Has ? "1" : "-";
                TB = new TextBlock()
                {
                    Foreground = grey,
                    FontFamily = new FontFamily("Segoe UI"),
                    FontSize = 14,
                    Text = DéPresence,
                    Margin = new Thickness(5, 0, 0, 0),
                    TextAlignment = TextAlignment.Center
                };
                TB.SetValue(Grid.RowProperty, i + 1);
                TB.SetValue(Grid.ColumnProperty, 2);
                DeckPreview_Terrains.Children.Add(TB);
            }
        }

        /// <summary>
        /// Builds the character table in the same layout as the terrain table and adds character
        /// dice to the shared totals. Each entry pairs a card with a bool: true means one die and
        /// false means two.
        /// </summary>
        private void Reload_Information_Personnages()
        {
            DeckPreview_Personnages.Children.Clear();
            DeckPreview_Personnages.RowDefinitions.Clear();
            DeckPreview_Personnages.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            TextBlock TB = new TextBlock()
            {
                Foreground = grey,
                FontFamily = new FontFamily("Segoe UI"),
                FontSize = 14,
                Text = "Personnage(s)"
            };
            DeckPreview_Personnages.Children.Add(TB);
            TB = new TextBlock()
            {
                Foreground = grey,
                FontFamily = new FontFamily("Segoe UI"),
                FontSize = 14,
                Text = "Dé(s)",
                Margin = new Thickness(5, 0, 0, 0),
                TextAlignment = TextAlignment.Center
            };
            TB.SetValue(Grid.ColumnProperty, 2);
            DeckPreview_Personnages.Children.Add(TB);
            Rectangle Separateur = new Rectangle()
            {
                Width = 1,
                Fill = grey
            };
            Separateur.SetValue(Grid.ColumnProperty, 1);
            Separateur.SetValue(Grid.RowSpanProperty, 20);
            DeckPreview_Personnages.Children.Add(Separateur);
            // Loops over the deck's characters. It does not reset the totals, so it relies on
            // Reload_Information_Terrain having run first.
            for (int i = 0; i < SelectedDeck.Heros.Count; i++)
            {
                if (SelectedDeck.Heros[i].Key.Extension > 3)
                    DeckType_Trilogie = false;
                if (SelectedDeck.Heros[i].Key.Extension < 4)
                    DeckType_Standard = false;
                string DéPresence;
                // Six faces are counted per character die. When the pair's Value is false the
                // faces are counted twice, matching the "2" shown in the dice column.
                if (SelectedDeck.Heros[i].Key.Dés.Has)
                {
                    for (int j = 0; j < 6; j++)
                    {
                        Dice_Face temp = SelectedDeck.Heros[i].Key.Dés.faces[j];
                        DiceNumbervalue[(int)temp.Type]++;
                        if (!SelectedDeck.Heros[i].Value)
                            DiceNumbervalue[(int)temp.Type]++;
                    }
                }
                DeckPreview_Personnages.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                TB = new TextBlock()
                {
                    Foreground = grey,
                    FontFamily = new FontFamily("Segoe UI"),
                    FontSize = 14,
                    Text = SelectedDeck.Heros[i].Key.Nom
                };
                TB.SetValue(Grid.RowProperty, i + 1);
                DeckPreview_Personnages.Children.Add(TB);
                // Plot cards show "-" in the dice column. Other characters show "1" or "2" from
                // the pair's Value, even if the card has no die.
                if (SelectedDeck.Heros[i].Key.Type == Card_Type.Plot)
                    DéPresence = "-";
                else
                    DéPresence = SelectedDeck.Heros[i].Value ? "1" : "2";
                TB = new TextBlock()
                {
                    Foreground = grey,
                    FontFamily = new FontFamily("Segoe UI"),
                    FontSize = 14,
                    Text = DéPresence,
                    Margin = new Thickness(5, 0, 0, 0),
                    TextAlignment = TextAlignment.Center
                };
                TB.SetValue(Grid.RowProperty, i + 1);
                TB.SetValue(Grid.ColumnProperty, 2);
                DeckPreview_Personnages.Children.Add(TB);
            }
        }

        /// <summary>
        /// Groups the other cards by Card_Type and shows one row per type with its card count and
        /// the number of those cards that have a die. It also adds their die faces to the shared
        /// totals and their die count to Nombredé.
        /// </summary>
        private void Reload_Information_Cartes()
        {
            DeckPreview_Cartes.Children.Clear();
            DeckPreview_Cartes.RowDefinitions.Clear();
            DeckPreview_Cartes.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            TextBlock TB = new TextBlock()
            {
                Foreground = grey,
                FontFamily = new FontFamily("Segoe UI"),
                FontSize = 14,
                Text = "Cartes Type"
            };
            DeckPreview_Cartes.Children.Add(TB);
            TB = new TextBlock()
            {
                Foreground = grey,
                FontFamily = new FontFamily("Segoe UI"),
                FontSize = 14,
                Text = "Nbr",
                Margin = new Thickness(5, 0, 5, 0),
                TextAlignment = TextAlignment.Center
            };
            TB.SetValue(Grid.ColumnProperty, 2);
            DeckPreview_Cartes.Children.Add(TB);
            TB = new TextBlock()
            {
                Foreground = grey,
                FontFamily = new FontFamily("Segoe UI"),
                FontSize = 14,
                Text = "Dé(s)",
                Margin = new Thickness(5, 0, 0, 0),
                TextAlignment = TextAlignment.Center
            };
            TB.SetValue(Grid.ColumnProperty, 4);
            DeckPreview_Cartes.Children.Add(TB);
            Rectangle Separateur = new Rectangle()
            {
                Width = 1,
                Fill = grey
            };
            Separateur.SetValue(Grid.ColumnProperty, 1);
            Separateur.SetValue(Grid.RowSpanProperty, 20);
            DeckPreview_Cartes.Children.Add(Separateur);
            Rectangle Separateur2 = new Rectangle()
            {
                Width = 1,
                Fill = grey
            };
            Separateur2.SetValue(Grid.ColumnProperty, 3);
            Separateur2.SetValue(Grid.RowSpanProperty, 20);
            DeckPreview_Cartes.Children.Add(Separateur2);
            // For each type, slot 0 counts the cards and slot 1 counts the cards with a die. For
            // example, three Event cards of which one has a die give [3, 1].
            Dictionary<Card_Type, int[]> counter = new Dictionary<Card_Type, int[]>();
            foreach (Card C in SelectedDeck.OtherCard)
            {
                if (C.Extension > 3)
                    DeckType_Trilogie = false;
                if (C.Extension < 4)
                    DeckType_Standard = false;
                // The first card of a type creates its counter pair, so only types present in the
                // deck get a row.
                if (!counter.ContainsKey(C.Type))
                    counter.Add(C.Type, new int[2]);
                counter[C.Type][0]++;
                // Only cards with a die add their six faces to the per-type totals and increase
                // slot 1.
                if (C.Dés.Has)
                {
                    for (int i = 0; i < 6; i++)
                    {
                        Dice_Face temp = C.Dés.faces[i];
                        DiceNumbervalue[(int)temp.Type]++;
                    }
                    counter[C.Type][1]++;
                }
            }
            // Nombredé becomes the number of these cards that carry a die.
            foreach (KeyValuePair<Card_Type, int[]> KVP in counter)
                Nombredé += KVP.Value[1];
            // Keys and Values of a Dictionary enumerate in matching order, so index i pairs each
            // type name with its counts. Rows follow that enumeration order.
            for (int i = 0; i < counter.Keys.Count; i++)
            {
                DeckPreview_Cartes.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                TB = new TextBlock()
                {
                    Foreground = grey,
                    FontFamily = new FontFamily("Segoe UI"),
                    FontSize = 14,
                    Text = counter.Keys.ToList()[i].ToString()
                };
                TB.SetValue(Grid.RowProperty, i + 1);
                DeckPreview_Cartes.Children.Add(TB);
                string Nbr = counter.Values.ToList()[i][0].ToString();
                TB = new TextBlock()
                {
                    Foreground = grey,
                    FontFamily = new FontFamily("Segoe UI"),
                    FontSize = 14,
                    Text = Nbr,
                    Margin = new Thickness(5, 0, 5, 0),
                    TextAlignment = TextAlignment.Center
                };
                TB.SetValue(Grid.RowProperty, i + 1);
                TB.SetValue(Grid.ColumnProperty, 2);
                DeckPreview_Cartes.Children.Add(TB);
                string Dé = counter.Values.ToList()[i][1].ToString();
                TB = new TextBlock()
                {
                    Foreground = grey,
                    FontFamily = new FontFamily("Segoe UI"),
                    FontSize = 14,
                    Text = Dé,
                    Margin = new Thickness(5, 0, 0, 0),
                    TextAlignment = TextAlignment.Center
                };
                TB.SetValue(Grid.RowProperty, i + 1);
                TB.SetValue(Grid.ColumnProperty, 4);
                DeckPreview_Cartes.Children.Add(TB);
            }
        }

        /// <summary>
        /// Draws a radar chart of DiceNumbervalue on the canvas. It has concentric rings for the
        /// scale, one spoke per face type with a count above zero, an icon at each spoke's end, and
        /// a filled polygon through the scaled counts. Sizes come from the canvas's Width and
        /// Height properties, not its rendered size.
        /// </summary>
        private void Reload_Information_Graph()
        {
            DeckPreview_Graph.Children.Clear();
            // max starts at 1, so an all-zero count still gives a divisor of 1. Nombre is the
            // number of face types that appear at least once, which is also the number of spokes.
            int max = 1;
            int Nombre = 0;
            int margeRayon = 20;
            foreach (int i in DiceNumbervalue)
            {
                max = Math.Max(max, i);
                if (i > 0) Nombre++;
            }
            // One ring per unit of the largest count. With max = 6 and a 300-wide canvas, ring i
            // has width 260 / 6 × (6 − i), so widths run from 260 down to about 43.
            for (int i = 0; i < max; i++)
            {
                // Rings are drawn from largest to smallest so each smaller one sits on top. Even
                // rings use darkGrey1, odd rings use darkGrey2, and odd multiples of 5 such as
                // ring 5 use darkRed.
                Ellipse el = new Ellipse()
                {
                    Width = (DeckPreview_Graph.Width - 2 * margeRayon) / max * (max - i),
                    Height = (DeckPreview_Graph.Height - 2 * margeRayon) / max * (max - i),
                    Fill = (i % 2 == 0 ? darkGrey1 : (i % 5 == 0 ? darkRed : darkGrey2))
                };
                // Centres the ring on the canvas by offsetting half its size from the canvas
                // centre.
                el.SetValue(Canvas.LeftProperty, DeckPreview_Graph.Width / 2 - el.Width / 2);
                el.SetValue(Canvas.TopProperty, (DeckPreview_Graph.Height / 2 - el.Width / 2));
                DeckPreview_Graph.Children.Add(el);
            }
            // Spoke i points at angle π/2 + 2πi / Nombre. With screen y pointing down, the first
            // spoke points straight down. With Nombre = 4 the spokes point down, left, up and
            // right. With Nombre = 0 no spoke is drawn, so the division is never reached.
            for (int i = 0; i < Nombre; i++)
            {
                Line l = new Line()
                {
                    X1 = DeckPreview_Graph.Width / 2,
                    Y1 = DeckPreview_Graph.Height / 2,
                    X2 = DeckPreview_Graph.Width / 2 + ((DeckPreview_Graph.Width / 2) - margeRayon) * Math.Cos(Math.PI / 2 + ((2 * Math.PI) / Nombre) * i),
                    Y2 = DeckPreview_Graph.Height / 2 + ((DeckPreview_Graph.Height / 2) - margeRayon) * Math.Sin(Math.PI / 2 + ((2 * Math.PI) / Nombre) * i),
                    Stroke = grey,
                    StrokeThickness = 1
                };
                DeckPreview_Graph.Children.Add(l);
            }
            // cb is the face-type index, used to pick the icon. j2 counts only the types present,
            // so it matches the spoke index. Types with a zero count are skipped without using a
            // spoke.
            int j2 = 0;
            int cb = -1;
            PointCollection pc = new PointCollection();
            foreach (int i in DiceNumbervalue)
            {
                cb++;
                if (i > 0)
                {
                    // The point lies on spoke j2 at a fraction count / max of the spoke length.
                    // With a 300-wide canvas, a count of 3 against max 6 sits (150 − 20) × 3 / 6 =
                    // 65 units from the centre.
                    Point p = new Point()
                    {
                        X = DeckPreview_Graph.Width / 2 + ((DeckPreview_Graph.Width / 2) - margeRayon) * i / max * Math.Cos(Math.PI / 2 + ((2 * Math.PI) / Nombre) * j2),
                        Y = DeckPreview_Graph.Height / 2 + ((DeckPreview_Graph.Height / 2) - margeRayon) * i / max * Math.Sin(Math.PI / 2 + ((2 * Math.PI) / Nombre) * j2)
                    };
                    pc.Add(p);
                    // The icon is a margeRayon-square Path. Stretch.Uniform scales the geometry
                    // from GetIcon to fit it, whatever its own coordinate size.
                    Path pa = new Path()
                    {
                        Fill = grey,
                        Stretch = Stretch.Uniform,
                        Width = margeRayon,
                        Height = margeRayon
                    };
                    pa.Data = GetIcon(cb);
                    // Icons sit at the full half-width from the centre, past the spoke ends by
                    // margeRayon, and are shifted by half their size so they are centred there.
                    pa.SetValue(Canvas.LeftProperty, DeckPreview_Graph.Width / 2 + (DeckPreview_Graph.Width / 2) * Math.Cos(Math.PI / 2 + ((2 * Math.PI) / Nombre) * j2) - margeRayon / 2);
                    pa.SetValue(Canvas.TopProperty, DeckPreview_Graph.Height / 2 + (DeckPreview_Graph.Height / 2) * Math.Sin(Math.PI / 2 + ((2 * Math.PI) / Nombre) * j2) - margeRayon / 2);
                    DeckPreview_Graph.Children.Add(pa);
                    j2++;
                }
            }
            // The polygon is added last so it draws over the rings and spokes. Its points follow
            // the same order as the spokes.
            Polygon p2 = new Polygon();
            p2.Stroke = blue1;
            p2.Fill = blue2;
            p2.StrokeThickness = 1;
            p2.Points = pc;
            DeckPreview_Graph.Children.Add(p2);
        }

        /// <summary>
        /// Returns the icon geometry for a face-type index, which is the same index as in
        /// DiceNumbervalue and (int)Dice_Face.Type. Each case is parsed from SVG-style path markup
        /// by Geometry.Parse, so reordering face types means reordering these cases.
        /// </summary>
        private System.Windows.Media.Geometry GetIcon(int index)
        {
            string s = "";
            switch (index)
            {
                case 0:
                    s = "M0.68,5.3C0.74,5.23,0.8,5.15,0.86,5.08c0.1-0.12,0.24-0.17,0.39-0.16c0.11,0.01,0.2-0.02,0.28-0.1c1.3-1.1,2.6-2.2,3.91-3.3C5.62,1.37,5.81,1.24,5.99,1.1C6.08,1.02,6.16,1.03,6.24,1.1C6.26,1.12,6.28,1.14,6.3,1.16c0.19,0.19,0.18,0.24-0.03,0.4C5.92,1.84,5.56,2.12,5.21,2.4C5.15,2.45,5.12,2.54,5.08,2.61c0.08,0.03,0.16,0.08,0.24,0.1c0.12,0.03,0.23,0,0.33-0.08c0.46-0.4,0.92-0.79,1.37-1.2C7.55,0.95,8.06,0.46,8.56,0c0.25,0.23,0.5,0.46,0.76,0.7c-0.2,0.14-0.38,0.26-0.56,0.38c-0.39,0.24-0.69,0.58-1.01,0.9C7.6,2.14,7.44,2.3,7.28,2.44C7.13,2.58,6.98,2.68,6.77,2.7c-0.3,0.03-0.45,0.48-0.25,0.74c0.18,0.25,0.4,0.47,0.6,0.7c0.13,0.15,0.28,0.3,0.41,0.46c0.16,0.2,0.17,0.28,0.01,0.48C7.34,5.33,7.12,5.55,6.92,5.78C6.87,5.83,6.82,5.87,6.78,5.92C6.39,6.37,5.87,6.48,5.31,6.46C5.14,6.45,4.98,6.44,4.81,6.45C4.68,6.46,4.62,6.53,4.66,6.67c0.08,0.27,0.16,0.54,0.29,0.79c0.22,0.45,0.47,0.89,0.7,1.33c0.08,0.16,0.15,0.32,0.2,0.49C5.93,9.54,5.83,9.75,5.6,9.9C5.54,9.93,5.47,9.97,5.41,10c-0.1,0-0.19,0-0.29,0C4.77,9.82,4.56,9.53,4.48,9.16C4.31,8.44,4.16,7.71,4.02,6.97c-0.04-0.2-0.14-0.3-0.31-0.36C3.5,6.54,3.28,6.54,3.06,6.56C2.94,6.58,2.83,6.59,2.72,6.51c0.01-0.02,0.01-0.02,0.01-0.03c0.03-0.01,0.05-0.03,0.08-0.04c0.18-0.11,0.29-0.26,0.3-0.47c0.02-0.2-0.15-0.26-0.28-0.34c-0.08-0.05-0.17-0.1-0.26-0.15C2.51,5.43,2.48,5.37,2.56,5.3c0.07-0.07,0.15-0.14,0.2-0.22c0.1-0.14,0.19-0.29,0.27-0.44c0.06-0.12-0.04-0.19-0.13-0.25C2.82,4.33,2.75,4.37,2.69,4.43C2.41,4.71,2.14,4.98,1.87,5.26c-0.05,0.05-0.1,0.13-0.1,0.19c0,0.24-0.15,0.37-0.31,0.5c-0.15,0.11-0.25,0.12-0.39,0C0.93,5.81,0.81,5.66,0.68,5.51C0.68,5.44,0.68,5.37,0.68,5.3z M6.43,5.53c0-0.34-0.27-0.62-0.61-0.62c-0.33,0-0.62,0.27-0.62,0.61C5.19,5.84,5.48,6.14,5.81,6.14C6.14,6.14,6.42,5.87,6.43,5.53z ";
                    break;
                case 1:
                    s = "M9.69,9.09C9.62,9.17,9.56,9.26,9.48,9.33c-0.2,0.17-0.41,0.34-0.61,0.51C8.67,10,8.49,9.98,8.33,9.78C7.5,8.77,6.66,7.76,5.84,6.75c-0.07-0.09-0.13-0.2-0.14-0.3C5.68,6.37,5.74,6.25,5.8,6.19c0.23-0.21,0.48-0.41,0.73-0.61c0.16-0.13,0.35-0.1,0.49,0.07c0.8,0.97,1.6,1.94,2.4,2.91C9.51,8.67,9.6,8.79,9.69,8.91C9.69,8.97,9.69,9.03,9.69,9.09z M1.26,10C0.98,9.77,0.71,9.55,0.44,9.32C0.28,9.18,0.27,8.99,0.41,8.83C1.19,7.9,1.97,6.97,2.75,6.04c0.09-0.11,0.18-0.22,0.28-0.33c0.13-0.15,0.32-0.17,0.47-0.05c0.25,0.2,0.49,0.4,0.73,0.61c0.16,0.14,0.16,0.33,0.01,0.5C3.63,7.52,3.01,8.24,2.4,8.97C2.16,9.25,1.93,9.54,1.69,9.82C1.63,9.88,1.56,9.94,1.49,10C1.41,10,1.33,10,1.26,10z M4.98,3.22c0.34-0.39,0.66-0.76,0.99-1.13c0.53-0.6,1.06-1.2,1.59-1.81c0.1-0.12,0.21-0.14,0.35-0.11c0.27,0.05,0.47,0.26,0.45,0.47C8.35,0.71,8.31,0.8,8.26,0.86C7.89,1.37,7.5,1.87,7.12,2.38c-0.25,0.34-0.5,0.68-0.75,1.01C6.13,3.7,6,4.03,5.99,4.43c-0.03,0.7-0.71,1.12-1.37,0.88c-0.28-0.1-0.48-0.37-0.47-0.67c0.01-0.23-0.06-0.43-0.19-0.62C3.2,2.9,2.45,1.77,1.7,0.64C1.58,0.46,1.63,0.25,1.82,0.09C2-0.05,2.19-0.03,2.34,0.15c0.17,0.2,0.34,0.4,0.52,0.6c0.7,0.8,1.39,1.6,2.09,2.41C4.96,3.17,4.97,3.19,4.98,3.22z ";
                    break;
                case 2:
                    s = "M4.66,7.74c0-0.09-0.03-0.12-0.12-0.14C3.45,7.4,2.6,6.56,2.4,5.46c-0.02-0.1-0.05-0.12-0.14-0.12c-0.7,0-1.4,0-2.11,0c-0.05,0-0.1,0-0.16-0.01c0,1.55,0,3.09,0,4.64c1.56,0,3.11,0,4.66,0c0-0.32-0.01-0.64-0.01-0.96C4.65,8.59,4.65,8.16,4.66,7.74z M2.26,4.66c0.08,0,0.12-0.02,0.13-0.11c0.19-1.1,1.06-1.96,2.16-2.15c0.07-0.01,0.1-0.03,0.1-0.1c0-0.74,0-1.48,0-2.21c0-0.01-0.01-0.02-0.01-0.05c-1.55,0-3.09,0-4.64,0c0,1.55,0,3.09,0,4.64c0.46,0,0.93-0.01,1.39-0.01C1.68,4.65,1.97,4.65,2.26,4.66z M9.88,5.35c-0.71,0-1.42,0-2.13,0c-0.1,0-0.13,0.02-0.15,0.13C7.42,6.53,6.54,7.42,5.47,7.6C5.36,7.62,5.34,7.66,5.34,7.75c0,0.69,0,1.38,0,2.07c0,0.05,0,0.1-0.01,0.16c1.55,0,3.11,0,4.66,0c0-1.54,0-3.07,0-4.62C9.96,5.35,9.92,5.35,9.88,5.35z M5.45,2.4C6.54,2.58,7.41,3.45,7.6,4.53c0.02,0.11,0.06,0.13,0.16,0.13c0.7,0,1.41,0,2.11,0c0.04,0,0.08,0,0.13-0.01c0-1.54,0-3.08,0-4.61c-1.55,0-3.09,0-4.64,0c0,0.02-0.01,0.04-0.01,0.06c0,0.73,0,1.47,0,2.2C5.34,2.37,5.39,2.38,5.45,2.4z M7.09,5c0-1.16-0.93-2.09-2.09-2.09C3.84,2.91,2.91,3.85,2.91,5c0,1.16,0.94,2.09,2.09,2.09C6.16,7.09,7.09,6.15,7.09,5z ";
                    break;
                case 3:
                    s = "M1,8.36c0-1.6,0-3.21,0-4.81c0.01-0.06,0.03-0.12,0.04-0.17c0.2-1.05,0.73-1.9,1.58-2.54c0.86-0.66,1.84-0.95,2.92-0.79C6.71,0.22,7.62,0.83,8.3,1.79C8.77,2.46,9.01,3.2,9,4.03c-0.02,1.39-0.01,2.78,0,4.16c0,0.11-0.03,0.19-0.11,0.27C8.42,8.91,7.9,9.27,7.32,9.53C7.07,9.65,6.8,9.74,6.53,9.85c0-0.06-0.01-0.08-0.01-0.11c0.02-0.63,0.02-1.26,0.06-1.9C6.6,7.47,6.65,7.09,6.8,6.73c0.17-0.42,0.44-0.55,0.84-0.35c0.25,0.12,0.47,0.31,0.7,0.47c0.08,0.06,0.14,0.13,0.23,0.21c0-0.73,0-1.44,0-2.16c-0.05,0-0.09,0-0.12,0C7.36,4.98,6.58,5.52,6.07,6.47C6.04,6.54,6.02,6.63,6.02,6.72c0,0.69,0,1.38,0,2.07c0,0.36,0,0.71,0,1.07c0,0.08-0.01,0.13-0.1,0.12c-0.02,0-0.05,0.02-0.07,0.02c-0.05,0-0.1,0-0.16,0c0-1.75,0-3.5,0-5.26c0.07,0,0.12,0,0.16,0c0.57-0.03,1.14-0.06,1.71-0.11c0.3-0.03,0.59-0.1,0.85-0.26c0.12-0.07,0.2-0.17,0.18-0.32C8.58,3.9,8.49,3.79,8.35,3.74C8.23,3.7,8.11,3.68,7.99,3.68c-0.26-0.01-0.52,0-0.78,0c-1.72,0-3.43,0-5.15,0c-0.15,0-0.31,0.03-0.45,0.09C1.36,3.87,1.33,4.2,1.56,4.36c0.09,0.07,0.2,0.12,0.31,0.15c0.55,0.18,1.11,0.2,1.68,0.23c0.25,0.01,0.5,0,0.76,0c0,1.77,0,3.52,0,5.26c-0.05,0-0.1,0-0.16,0C4.1,9.99,4.06,9.97,3.99,9.95c0-0.05,0-0.1,0-0.15c0-1.01,0-2.02,0-3.03c0-0.12-0.03-0.24-0.08-0.35c-0.37-0.7-0.94-1.18-1.7-1.42C1.96,4.93,1.7,4.89,1.43,4.9c0,0.72,0,1.43,0,2.16c0.1-0.09,0.18-0.17,0.27-0.25c0.24-0.2,0.48-0.4,0.79-0.49C2.78,6.24,3,6.32,3.13,6.6c0.08,0.17,0.14,0.35,0.18,0.54c0.13,0.59,0.14,1.19,0.16,1.78c0.01,0.3,0,0.6,0,0.92C3.42,9.82,3.39,9.81,3.35,9.8c-0.5-0.16-0.98-0.37-1.41-0.68C1.61,8.89,1.31,8.61,1,8.36z ";
                    break;
                case 4:
                    s = "M8.99,5.51c-0.03,0.16-0.06,0.32-0.1,0.48C8.5,7.48,7.57,8.45,6.11,8.91c-0.1,0.03-0.12,0.07-0.12,0.17c0.03,0.3,0.04,0.6,0.05,0.92C5.19,9.47,4.36,8.95,3.51,8.42c0.9-0.53,1.78-1.04,2.7-1.58c-0.05,0.33-0.1,0.62-0.14,0.93c2-0.74,2.58-3.49,0.8-4.99c0.21-0.25,0.42-0.51,0.62-0.76C7.5,2,7.52,1.99,7.54,1.96c0.29,0.23,0.54,0.5,0.74,0.8c0.38,0.55,0.61,1.15,0.69,1.81c0,0.02,0.02,0.04,0.02,0.06C8.99,4.92,8.99,5.22,8.99,5.51z M3.84,0c0.2,0.13,0.4,0.27,0.6,0.39c0.59,0.37,1.19,0.75,1.78,1.12c0.03,0.02,0.06,0.04,0.11,0.08c-0.87,0.5-1.72,1-2.6,1.51C3.8,2.84,3.85,2.61,3.9,2.37C3.36,2.43,2.51,3.3,2.26,4.08C1.84,5.34,2.18,6.41,3.15,7.33C2.93,7.6,2.7,7.87,2.47,8.16C1.42,7.25,0.9,6.11,1.02,4.74c0.16-1.83,1.21-2.99,2.95-3.58C3.92,0.78,3.85,0.39,3.79,0C3.81,0,3.83,0,3.84,0z ";
                    break;
                case 5:
                    s = "M1.68,4.87c0-1.62,0-3.24,0-4.87c2.21,0,4.43,0,6.64,0c0,0.46,0,0.91,0,1.37c0,0.1-0.03,0.15-0.12,0.19c-0.35,0.17-0.7,0.35-1.04,0.53C5.96,2.7,4.76,3.31,3.55,3.92C2.93,4.24,2.3,4.56,1.68,4.87z M1.68,8.1c2.21-1.12,4.41-2.25,6.64-3.38c0,0.06,0.01,0.1,0.01,0.14c0,0.5,0,1.01,0,1.51c0,0.12-0.04,0.17-0.14,0.23c-1.18,0.6-2.36,1.2-3.53,1.8C3.72,8.87,2.79,9.34,1.87,9.82C1.8,9.85,1.74,9.87,1.68,9.9C1.68,9.3,1.68,8.7,1.68,8.1z M1.68,5.63c0.96-0.49,1.91-0.97,2.87-1.46c1.23-0.63,2.46-1.25,3.69-1.88c0.02-0.01,0.05-0.02,0.08-0.03c0,0.56,0,1.1,0,1.65c0,0.03-0.04,0.08-0.08,0.1C7.35,4.46,6.46,4.91,5.57,5.37C4.28,6.02,3,6.68,1.71,7.34C1.7,7.34,1.69,7.34,1.68,7.35C1.68,6.77,1.68,6.2,1.68,5.63z M8.32,10c-1.77,0-3.530,0-5.29,0c0-0.01,0-0.01-0.01-0.02c1.76-0.9,3.53-1.8,5.3-2.7C8.32,8.2,8.32,9.09,8.32,10z ";
                    break;
                case 6:
                    s = "M0.59-0.01c1.05,1.52,2.1,3.03,3.15,4.55c0.07,0.1,0.14,0.2,0.23,0.33c-0.3-0.11-0.57-0.2-0.84-0.3c-0.9-0.33-1.8-0.65-2.7-0.97C0.39,3.57,0.34,3.57,0.3,3.56c0-0.1,0-0.19,0-0.29c0.02-0.17,0.04-0.33,0.05-0.5C0.4,2.26,0.44,1.76,0.47,1.25c0.03-0.42,0.06-0.84,0.09-1.26C0.57-0.01,0.58-0.01,0.59-0.01z M4.88,1.53c0.5,0.73,0.99,1.46,1.5,2.19c0.64-0.85,1.28-1.69,1.93-2.55c0,0.07,0.01,0.11,0.01,0.14c0,0.83,0,1.66,0,2.49c0,0.1-0.03,0.14-0.12,0.17C6.91,4.37,5.81,5.07,4.94,6.1C4.28,6.88,3.82,7.760,3.5,8.72c-0.04,0.12-0.09,0.17-0.22,0.2C2.5,9.09,1.71,9.27,0.92,9.44c-0.02,0-0.03,0-0.08,0c0.63-0.57,1.25-1.12,1.88-1.68C1.94,7.19,1.16,6.62,0.36,6.04c1.47-0.2,2.9-0.39,4.35-0.58c0.05-1.3,0.1-2.61,0.14-3.92C4.86,1.54,4.87,1.53,4.88,1.53z M9.68,4.56c0,0.65,0,1.29,0,1.94C8.72,6.53,7.89,6.86,7.22,7.53C6.55,8.21,6.22,9.03,6.2,9.99c-0.66,0-1.3,0-1.96,0c0.02-1.3,0.43-2.46,1.25-3.47C6.68,5.07,8.4,4.52,9.68,4.56z ";
                    break;
                case 7:
                    s = "M8.74,6.26H1.26C0.57,6.26,0,5.69,0,5v0c0-0.69,0.57-1.26,1.26-1.26h7.49C9.43,3.74,10,4.31,10,5v0C10,5.69,9.43,6.26,8.74,6.26z ";
                    break;
                case 8:
                    s = "M9.21,5.26c0,0.35,0,0.7,0,1.05C9.19,6.39,9.17,6.47,9.16,6.55C8.79,8.26,7.76,9.37,6.09,9.87C5.87,9.93,5.65,9.96,5.44,10c-0.29,0-0.58,0-0.86,0C4.44,9.97,4.31,9.95,4.18,9.92C1.33,9.35-0.11,6.09,1.41,3.62c0.75-1.23,1.87-1.9,3.31-2.02C4.85,1.59,4.9,1.55,4.91,1.42C4.93,0.95,4.97,0.47,5,0c0.01,0,0.01,0,0.02,0c0.05,0.52,0.09,1.05,0.14,1.58C5.24,1.59,5.33,1.59,5.41,1.6c0.09,0.01,0.17,0.01,0.26,0.03c1.71,0.33,2.85,1.33,3.39,2.99C9.12,4.83,9.16,5.05,9.21,5.26z M4.82,2.54C3.43,2.56,1.84,3.76,1.74,5.62c-0.1,1.95,1.52,3.59,3.54,3.43c1.87-0.15,3.28-1.87,2.96-3.8C8.09,4.35,7.62,3.63,6.87,3.1C6.38,2.76,5.84,2.57,5.24,2.53c0.04,0.5,0.09,0.97,0.12,1.45c0.02,0.28,0.18,0.45,0.47,0.44c0.16-0.01,0.31-0.06,0.47-0.11c0.13-0.04,0.25-0.11,0.38-0.17C6.58,4.35,6.48,4.55,6.42,4.75C6.31,5.09,6.4,5.32,6.71,5.5C6.87,5.6,7.05,5.66,7.22,5.74c0.04,0.02,0.09,0.03,0.11,0.04C7.1,5.9,6.84,6.01,6.61,6.16C6.41,6.28,6.33,6.49,6.4,6.73c0.05,0.2,0.14,0.38,0.21,0.57c0.02,0.05,0.05,0.1,0.07,0.15c-0.2-0.08-0.39-0.17-0.58-0.24C5.71,7.09,5.47,7.19,5.27,7.54c-0.06,0.1-0.1,0.21-0.15,0.32c-0.04,0.09-0.07,0.19-0.11,0.3C4.99,8.1,4.98,8.07,4.96,8.03C4.88,7.85,4.82,7.66,4.72,7.49C4.55,7.2,4.32,7.1,4,7.2C3.78,7.26,3.57,7.36,3.36,7.44c0.07-0.17,0.16-0.35,0.22-0.53C3.72,6.5,3.62,6.25,3.24,6.04C3.15,5.99,3.05,5.95,2.96,5.91c-0.09-0.04-0.19-0.07-0.3-0.12C2.72,5.77,2.76,5.75,2.8,5.74c0.19-0.09,0.38-0.16,0.55-0.26C3.61,5.31,3.69,5.09,3.62,4.8C3.58,4.67,3.53,4.54,3.48,4.42C3.44,4.32,3.4,4.24,3.34,4.12c0.06,0.03,0.1,0.05,0.14,0.07c0.2,0.08,0.39,0.16,0.6,0.22C4.36,4.49,4.74,4.27,4.74,3.9C4.74,3.45,4.79,3,4.82,2.54z ";
                    break;
                case 9:
                    s = "M5.43,5.29L4.67,4.55c-0.76-0.74-0.81-2-0.1-2.8l1.47-1.65C5.71,0.04,5.36,0,5,0C3.95,0,2.97,0.33,2.16,0.88C2.12,1.16,2.1,1.43,2.1,1.72c0,3.33,2.7,6.03,6.03,6.03c0.38,0,0.75-0.04,1.11-0.1C9.72,6.88,10,5.97,10,5c0-0.42-0.05-0.82-0.15-1.21L8.23,5.31C7.46,6.04,6.2,6.03,5.43,5.29z M0.96,2.22c0-0.06,0-0.11,0-0.17C0.36,2.88,0,3.9,0,5c0,2.76,2.24,5,5,5c1.13,0,2.17-0.37,3.01-1.01C7.92,9,7.83,9,7.74,9C3.99,9,0.96,5.97,0.96,2.22z M7.18,0.5C7.09,0.55,7,0.62,6.93,0.7l-1.4,1.57c-0.4,0.45-0.38,1.17,0.06,1.59l0.43,0.42c0.44,0.42,1.15,0.43,1.6,0.01l1.7-1.6C9.34,2.68,9.37,2.65,9.4,2.62C8.9,1.7,8.12,0.96,7.18,0.5z M6.98,3.87c-0.51,0-0.93-0.41-0.93-0.93s0.41-0.93,0.93-0.93s0.93,0.41,0.93,0.93S7.49,3.87,6.98,3.87z ";
                    break;
                case 10:
                    s = "M23.78,0c0,5.61,0,11.23,0,16.93c5.65,0,11.24,0,16.89,0c0,2.3,0,4.51,0,6.82c-5.59,0-11.19,0-16.87,0c0,5.69,0,11.29,0,16.93c-2.3,0-4.51,0-6.82,0c0-5.59,0-11.19,0-16.89c-5.72,0-11.35,0-16.98,0c0-2.28,0-4.56,0-6.84c5.63,0,11.26,0,16.94,0c0-5.72,0-11.33,0-16.94C19.22,0,21.5,0,23.78,0z";
                    break;
            }
            return Geometry.Parse(s);
        }

        /// <summary>
        /// Goes back to MainWindow, handing over MainWindow before closing, as the other navigation
        /// handlers do.
        /// </summary>
        private void Return_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mw = new MainWindow();
            Application.Current.MainWindow = mw;
            Close();
            mw.Show();
        }

        private void EditButton_Click(object sender, RoutedEventArgs e)
        {
            // With no deck there is nothing to edit.
            if (SelectedDeck == null) return;
            Deck_Creator_Modif DCM = new Deck_Creator_Modif();
            DCM.SelectedDeck = SelectedDeck;
            Application.Current.MainWindow = DCM;
            Close();
            DCM.Show();
        }

        /// <summary>
        /// Add button: appends a new empty Deck to DataBase.AllDeck before opening the editor. The
        /// editor gets it through SetDeck instead of the SelectedDeck field used by the edit paths.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Deck_Creator_Modif DCM = new Deck_Creator_Modif();
            Deck D = new Deck();
            DataBase.AllDeck.Add(D);
            DCM.SetDeck(D);
            Application.Current.MainWindow = DCM;
            Close();
            DCM.Show();
        }

        /// <summary>
        /// Maximizes the window once it has loaded.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Maximized;
        }

        private void DuplicateButton_Click(object sender, RoutedEventArgs e)
        {
            // With no deck there is nothing to copy.
            if (SelectedDeck == null) return;
            // Picks the lowest n from 1 upward for which "Decks\<name> (n).xml" does not exist,
            // relative to the working directory. For example, if "Rebels (1).xml" exists but
            // "Rebels (2).xml" does not, the copy is named "Rebels (2)".
            string baseName = SelectedDeck.Nom;
            int i = 1;
            while (System.IO.File.Exists("Decks\\" + baseName + " (" + i.ToString() + ").xml"))
                i++;
            // The copy gets the new name and is appended to the list, so it is saved along with
            // the other decks by SaveDeckXML.
            Deck newdeck = SelectedDeck.Clone();
            newdeck.Nom = baseName + " (" + i.ToString() + ")";
            DataBase.AllDeck.Add(newdeck);
            // After saving, the data is reloaded from disk and the tile list is rebuilt, so that
            // the tiles and their IDs match the reloaded DataBase.AllDeck. SelectedDeck is pointed
            // at the reloaded deck of the same name; the preview is not refreshed here.
            DataBase.SaveDeckXML();
            DataBase.LoadXML();
            DataBase.LoadDeckXML();
            // Find returns null if no reloaded deck has that name, which leaves SelectedDeck null.
            // The edit and duplicate buttons then do nothing.
            SelectedDeck = DataBase.AllDeck.Find(x => x.Nom == SelectedDeck.Nom);

            Recreate_DeckList();
        }
    }
}
