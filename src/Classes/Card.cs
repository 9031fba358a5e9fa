/*
 * Holds one game card's printed data, fills its enum fields from French label text, and writes and
 * reads the card as a "Carte" XML element with its die nested inside. The Set methods turn label
 * strings into enum values. SetExtension and GetExtensionName rely on DataBase.Extensions_Name,
 * and a position in that list is the number stored in Extension. CompareTo and every comparison
 * operator use the same key, extension then ID, so a sorted list groups cards by extension and
 * numbers them within each one.
 */
using System;
using System.Xml.Linq;

namespace Star_Wars_Destiny.Classes
{
    public class Card:IComparable<Card>
    {
        /// <summary>
        /// -1 marks a card not yet given a number. Together with Extension it forms the key used by
        /// every comparison operator and by GetStrIndex.
        /// </summary>
        public int ID = -1;
        /// <summary>
        /// An index into DataBase.Extensions_Name, not a name. It is saved as the Card_Set
        /// attribute.
        /// </summary>
        public int Extension = 0;
        public string Nom = "ZZZZ";
        public string SubName = "";
        public Card_Affiliation Affiliation = Card_Affiliation.Neutral;
        public Card_Couleur Couleur = Card_Couleur.None;
        public int P = 200;
        public int C = 0;
        public int Santé = 0;
        public Card_Type Type = Card_Type.None;
        public Card_Rarity Rareté = Card_Rarity.Common;
        public string Info = "";
        public Dice Dés = new Dice();

        public Card(){

        }

        public string GetExtensionName()
        {
            // Throws when Extension is outside the list, such as the -1 that SetExtension leaves
            // for an unknown name.
            return DataBase.Extensions_Name[Extension];
        }

        public void SetAffiliation(string info)
        {
            // A label that matches none of the branches leaves Affiliation unchanged, so a fresh
            // card stays Neutral. SetCouleur and SetRareté behave the same way.
            if (info == "Antagoniste") Affiliation = Card_Affiliation.Villain;
            else if (info == "Neutre") Affiliation = Card_Affiliation.Neutral;
            else if (info == "Héros") Affiliation = Card_Affiliation.Hero;
        }
        public void SetCouleur(string info)
        {
            if (info == "Commandement") Couleur = Card_Couleur.Command;
            else if (info == "Force") Couleur = Card_Couleur.Force;
            else if (info == "Global") Couleur = Card_Couleur.General;
            else if (info == "Filous") Couleur = Card_Couleur.Rogue;
        }
        public void SetType(string info)
        {
            // Unlike the other setters, an unknown label here resets Type to None instead of
            // keeping the earlier value.
            if (info == "Personnage") Type = Card_Type.Personnage;
            else if (info == "Soutien") Type = Card_Type.Soutien;
            else if (info == "Amélioration") Type = Card_Type.Amélioration;
            else if (info == "Événement") Type = Card_Type.Evenement;
            else if (info == "Champ de bataille") Type = Card_Type.Champ_Bataille;
            else if (info == "Plot") Type = Card_Type.Plot;
            else if (info == "Downgrade") Type = Card_Type.Downgrade;
            else Type = Card_Type.None;
        }
        public void SetRareté(string info){
            if (info == "Légendaire") Rareté = Card_Rarity.Legendary;
            else if (info == "Rare") Rareté = Card_Rarity.Rare;
            else if (info == "Fixe") Rareté = Card_Rarity.Starter;
            else if (info == "Commune") Rareté = Card_Rarity.Common;
            else if (info == "Peu commune") Rareté = Card_Rarity.Uncommon;
        }
        public void SetExtension(string info){
            // IndexOf returns -1 for a name missing from the config list. The card then keeps
            // Extension -1, and only a console line reports it.
            Extension = DataBase.Extensions_Name.IndexOf(info);
            if (Extension == -1) Console.WriteLine("ERROR EXT : " + info);
        }
        public bool IsUnique(){
            // True only when both P and C are nonzero. With the defaults (P 200, C 0), a new card
            // is not counted as unique.
            if (P != 0 && C != 0) return true;
            return false;
        }
        public XElement GetXElement()
        {
            // Enums are written as their integer values and the die as a nested "Dés" element.
            // LoadFromXElement reverses both.
            XElement xmlData = new XElement("Carte",
                new XAttribute("ID", ID),
                new XAttribute("Card_Set", Extension),
                new XAttribute("Nom", Nom),
                new XAttribute("SubName", SubName),
                new XAttribute("Info", Info),
                new XAttribute("Affiliation", (int)Affiliation),
                new XAttribute("Couleur", (int)Couleur),
                new XAttribute("P", P),
                new XAttribute("C", C),
                new XAttribute("Santé", Santé),
                new XAttribute("Type", (int)Type),
                new XAttribute("Rareté", (int)Rareté),
                Dés.GetXElement()
            );
            
            return xmlData;
        }

        public static Card LoadFromXElement(XElement data)
        {
            Card toReAdd = new Card();
            // Every attribute must be present, and numeric where it is parsed. A missing attribute
            // makes Attribute return null so .Value throws, and int.Parse throws on bad text, so
            // one bad card ends the whole loop in DataBase.LoadXML.
            toReAdd.ID = int.Parse(data.Attribute("ID").Value);
            toReAdd.Extension = int.Parse(data.Attribute("Card_Set").Value);
            toReAdd.Nom = data.Attribute("Nom").Value;
            toReAdd.SubName = data.Attribute("SubName").Value;
            toReAdd.Info = data.Attribute("Info").Value;
            // The cast accepts any integer, including one with no matching enum member.
            toReAdd.Affiliation = (Card_Affiliation)int.Parse(data.Attribute("Affiliation").Value);
            toReAdd.Couleur = (Card_Couleur)int.Parse(data.Attribute("Couleur").Value);
            toReAdd.P = int.Parse(data.Attribute("P").Value);
            toReAdd.C = int.Parse(data.Attribute("C").Value);
            toReAdd.Santé = int.Parse(data.Attribute("Santé").Value);
            toReAdd.Type = (Card_Type)int.Parse(data.Attribute("Type").Value);
            toReAdd.Rareté = (Card_Rarity)int.Parse(data.Attribute("Rareté").Value);

            // The "Dés" child must exist, because Dice.LoadFromXElement reads its Has attribute.
            XElement diceData = data.Element("Dés");
            toReAdd.Dés = Dice.LoadFromXElement(diceData);

            return toReAdd;
        }

        /// <summary>
        /// Orders by Extension, then by ID. A null argument returns 1, so null sorts before every
        /// card.
        /// </summary>
        public int CompareTo(Card that){
            if (ReferenceEquals(that, null)) return 1;
            if (this < that) return -1;
            if (this == that) return 0;
            else return 1;
        }

        //ID en string de 00000
        public string GetStrIndex(){
            // Extension is shifted by one, so index 0 becomes "01". For Extension 0 and ID 7 the
            // result is "01007", the image name that DiceUI loads.
            string extStr = (this.Extension + 1).ToString().PadLeft(2, '0');
            string idStr = (this.ID).ToString().PadLeft(3, '0');
            return extStr + idStr;
        }
        //Pour le sorting
        public static bool operator <=(Card _x, Card _y){
            // Extension decides first, and IDs are compared only within the same extension.
            if (_x.Extension > _y.Extension) return false;
            if (_x.Extension < _y.Extension) return true;
            else return _x.ID <= _y.ID;
        }
        public static bool operator <(Card _x, Card _y)
        {
            if (_x.Extension > _y.Extension) return false;
            if (_x.Extension < _y.Extension) return true;
            return _x.ID < _y.ID;
        }
        public static bool operator >=(Card _x, Card _y)
        {
            if (_x.Extension < _y.Extension) return false;
            if (_x.Extension > _y.Extension) return true;
            return _x.ID >= _y.ID;
        }
        public static bool operator >(Card _x, Card _y)
        {
            if (_x.Extension < _y.Extension) return false;
            if (_x.Extension > _y.Extension) return true;
            return _x.ID > _y.ID;
        }
        //Equals
        public static bool operator ==(Card _x, Card _y)
        {
            // Two null references are equal, and a null is unequal to any card. Otherwise, two
            // distinct objects with the same Extension and ID compare equal.
            if (ReferenceEquals(_x, null) || ReferenceEquals(_y, null)) return ReferenceEquals(_x, _y);
            if (_x.Extension == _y.Extension)
            {
                return _x.ID == _y.ID;
            }
            return false;
        }
        public static bool operator !=(Card _x, Card _y)
        {
            // The same rule as ==, negated.
            if (ReferenceEquals(_x, null) || ReferenceEquals(_y, null)) return !ReferenceEquals(_x, _y);
            if (_x.Extension != _y.Extension)
            {
                return true;
            }
            return !(_x.ID == _y.ID);
        }

    }
}
