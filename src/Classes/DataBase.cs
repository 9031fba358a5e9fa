/*
 * Keeps the application's shared state in static fields: the card list, extension names, deck
 * paths, decks and layout sizes. It moves this state to and from XML files in the working folder.
 * LoadXML reads the config first, then the cards, then lists the deck files. LoadDeckXML works
 * from that list, so it must run after LoadXML. Saving writes the sorted cards and the config, and
 * one file per deck. Load failures are shown in a modal message box instead of being thrown.
 */
using System.Xml.Linq;
using Star_Wars_Destiny.Fenetre;
using System.Collections.Generic;
using System.IO;
using System;
using System.Linq;

namespace Star_Wars_Destiny.Classes
{
    static class DataBase
    {
        public static readonly string pathImagesFolder = "Images";
        public static bool FirstOpen = true;
        public static readonly double ZoomGame = 1;
        public static readonly double CardStandardSize = 200;
        public static readonly double DiceStandardSize = 40;
        public static readonly double TokenStandardSize = 40;
        /// <summary>
        /// The width-to-height ratio of a card image: 300 / 419 is about 0.716.
        /// </summary>
        public static readonly double CardRatio = 0.716; //Carte en 300/419
        public static bool[] SortSave = { true, true, true, true, true , true, true, true, true, true , true, true, true, true, true , true, true, true, true, true , true, true, true, true, true , true, true, true };
        public static double VerticalScrollListCard = 0.0;

        private static string pathCartesData = "Cartes_DataBase.xml";
        private static string pathConfigData = "Config.cfg";

        public static int WindowWidth = 1600;
        public static int WindowHeight = 900;
        public static double PlayerAreaSizeCoef = 3.0/7;

        public static List<string> DeckList = new List<string>();
        /// <summary>
        /// Card.Extension stores a position in this list. Its order, as written by SaveConfig, must
        /// therefore stay the same between saves, or cards point at other extensions.
        /// </summary>
        public static List<string> Extensions_Name = new List<string>();
        public static List<Card> AllCard = new List<Card>();
        public static List<Deck> AllDeck = new List<Deck>();
        

        public static void SaveXML()
        {
            // Sorts with Card.CompareTo, by extension and then by ID.
            AllCard.Sort();
            XElement xmlData = new XElement("Cartes", AllCard.Select(x => x.GetXElement()));
            xmlData.Save(pathCartesData);

            SaveConfig();
        }

        public static void SaveConfig()
        {
            XElement xmlData = new XElement("Configuration", 
                    new XElement("Extensions", Extensions_Name.Select(x => new XElement("Extension", new XAttribute("Name", x)))));
            xmlData.Save(pathConfigData);
        }

        public static void SaveDeckXML()
        {
            foreach(Deck deck in AllDeck)
            {
                XElement xmlData = new XElement("Decks", deck.GetXElement());
                // The file name comes from the deck name. LoadDeckXML later takes the name back
                // from the file name and reads the child element named "Deck" under this root.
                xmlData.Save("Decks//" + deck.Nom + ".xml");
            }
        }

        public static void LoadXML()
        {
            LoadConfig();
            try{
                XElement xmlData = XElement.Load(pathCartesData);
                // The list is cleared only after the file has loaded, so a missing file keeps the
                // cards already in memory. A card that fails partway leaves the list partly
                // filled.
                AllCard.Clear();
                List<XElement> cards = xmlData.Elements().ToList();
                foreach (XElement card in cards)
                {
                    AllCard.Add(Card.LoadFromXElement(card));
                }
                Console.WriteLine("Cards Loaded from XML file '" + pathCartesData + "'!");
            }catch (Exception e) {
                // The box waits for the user before the deck folder is scanned.
                ShowMsgBox("Cartes Data XML file doesn't exist or cannot be loaded : " + pathCartesData + "'!" + e.Message, "Erreur", MsgBoxSymbole.Croix);
            }

            // Creates the folder if it is absent, so the file search below and SaveDeckXML have a
            // folder to use.
            Directory.CreateDirectory("Decks");
            // Subfolders are searched too, and the relative paths are kept for LoadDeckXML.
            DeckList = Directory.GetFiles("Decks\\", "*.xml", SearchOption.AllDirectories).ToList();
        }
        public static void LoadConfig(){
            try{
                XElement xmlData = XElement.Load(pathConfigData);
                Extensions_Name.Clear();
                // Expects an "Extensions" element whose children each carry a Name attribute,
                // which is the shape SaveConfig writes.
                List<XElement> extensions = xmlData.Element("Extensions").Elements().ToList();
                foreach (XElement card in extensions)
                {
                    Extensions_Name.Add(card.Attribute("Name").Value);
                }
                Console.WriteLine("Config : Extensions loaded");
            }catch (Exception e){
                ShowMsgBox("Config.cfg file doesn't exist or cannot be loaded : " + pathConfigData + "'!" + e.Message, "Erreur", MsgBoxSymbole.Croix);
            }
        }

        public static void LoadDeckXML()
        {
            AllDeck.Clear();
            foreach (string deckPath in DeckList){
                // A file that cannot be read or loaded as a deck is reported and skipped, and the
                // other decks still load.
                try{
                    XElement xmlData = XElement.Load(deckPath);
                    string deckName = Path.GetFileNameWithoutExtension(deckPath);

                    XElement deckData = xmlData.Element("Deck");
                    Deck deckToAdd = Deck.LoadFromXElement(deckData);
                    // The file name takes precedence over any name stored inside the file.
                    deckToAdd.Nom = deckName;
                    AllDeck.Add(deckToAdd);
                }catch(Exception e){
                    ShowMsgBox("Deck Data XML file cannot be loaded : " + deckPath + "'!" + e.Message, "Erreur", MsgBoxSymbole.Croix);
                    continue;
                }


                Console.WriteLine("Deck Loaded from XML file '" + deckPath + "'!");
            }
        }

        //Permet d'afficher une msg box le temps de l'initialisation
        public static bool? ShowMsgBox(string text, string titre = "Erreur", MsgBoxSymbole symbole = MsgBoxSymbole.Croix)
        {
            Fenetre.MessageBox mb = new MessageBox(text, titre, symbole);
            // ShowDialog blocks until the box is closed. Its DialogResult is returned so callers
            // can read the choice.
            mb.ShowDialog();
            return mb.DialogResult;
        }
    }
}
