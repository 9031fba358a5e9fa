/*
 * Holds a deck: its name, image card, background colour, faction, hero entries with a flag each,
 * battlefields and other cards. It writes itself to and reads itself from XML. Cards are stored by
 * their GetStrIndex string and resolved again by searching DataBase.AllCard, so loading depends on
 * that list already being filled. CanHaveHero and CanHaveCard check the building rules before a
 * card is added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Xml.Linq;

namespace Star_Wars_Destiny.Classes
{
    public class Deck
    {
        public int Version = 1;
        public string Nom = "";
        public Card Image = new Card();
        public string Description = "";
        public Color Fond = Colors.White;
        public Card_Affiliation Faction = Card_Affiliation.Hero;

        /// <summary>
        /// Each hero is paired with a flag that selects whether its C or its P value counts toward
        /// the score.
        /// </summary>
        public List<KeyValuePair<Card, bool>> Heros = new List<KeyValuePair<Card, bool>>();
        public List<Card> Terrain = new List<Card>();
        public List<Card> OtherCard = new List<Card>();

        public int GetScoreHeros()
        {
            // For example, a hero with P = 10 and C = 13 adds 13 when its flag is true and 10 when
            // it is false.
            int score = 0;
            foreach (var Hero in Heros)
            {
                if (Hero.Value)
                    score += Hero.Key.C;
                else
                    score += Hero.Key.P;
            }
            return score;
        }

        public XElement GetXElement()
        {
            XElement node = new XElement("Deck");
            // Fond is written with Color's string form, which ColorConverter parses back on load.
            // Terrains and OtherCards hold numbered attributes, while Heros holds child elements.
            node.Add(new XAttribute("Version", Version), new XAttribute("Nom", Nom),
                new XAttribute("Image", Image.GetStrIndex()), new XAttribute("Fond", Fond), new XAttribute("Description", Description), new XAttribute("Faction", (int)Faction),
                 new XElement("Terrains", GetTerrainsData()), new XElement("Heros", GetHerosData()), new XElement("OtherCards", GetCardsData()));

            return node;
        }

        public IEnumerable<XElement> GetHerosData()
        {
            List<XElement> nodes = new List<XElement>();

            foreach (var Hero in Heros)
            {
                nodes.Add(new XElement("Hero", new XAttribute("ID", Hero.Key.GetStrIndex()), new XAttribute("Param", Hero.Value)));
            }

            return nodes;
        }

        public IEnumerable<XAttribute> GetCardsData()
        {
            List<XAttribute> nodes = new List<XAttribute>();
            int i = 0;
            foreach (var Card in OtherCard)
            {
                // Attribute names run Carte_0, Carte_1 and so on in list order. GetCards depends
                // on this unbroken numbering.
                nodes.Add(new XAttribute("Carte_" + i.ToString(), Card.GetStrIndex()));
                i++;
            }

            return nodes;
        }

        public IEnumerable<XAttribute> GetTerrainsData()
        {
            List<XAttribute> nodes = new List<XAttribute>();
            int i = 0;
            foreach (var Terr in Terrain)
            {
                nodes.Add(new XAttribute("Terrain_" + i.ToString(), Terr.GetStrIndex()));
                i++;
            }

            return nodes;
        }

        public static Deck LoadFromXElement(XElement data)
        {
            Deck deck = new Deck();
            deck.Version = int.Parse(data.Attribute("Version").Value);
            deck.Nom = (data.Attribute("Nom").Value);
            deck.Description = (data.Attribute("Description").Value);
            deck.Faction = (Card_Affiliation)int.Parse(data.Attribute("Faction").Value);


            Card img = new Card();
            string imagename = (data.Attribute("Image").Value);
            // The index "01000" is skipped without a lookup. That index, or any index not found in
            // DataBase.AllCard, leaves a fresh empty Card in place.
            if (imagename != "01000")
            {
                List<Card> find = DataBase.AllCard.Where(x => x.GetStrIndex() == imagename).ToList();

                if (find.Count > 0)
                    img = find.First();
            }
            deck.Image = img;
            deck.Fond = (Color)ColorConverter.ConvertFromString(data.Attribute("Fond").Value);

            deck.Terrain = (GetTerrains(data.Element("Terrains")));
            deck.Heros = (GetHeros(data.Element("Heros")));
            deck.OtherCard = (GetCards(data.Element("OtherCards")));


            return deck;
        }

        static List<KeyValuePair<Card, bool>> GetHeros(XElement xml)
        {
            List<KeyValuePair<Card, bool>> Res = new List<KeyValuePair<Card, bool>>();
            foreach (XElement xe in xml.Elements("Hero"))
            {
                Card c = new Card();
                if (xe.Attribute("ID").Value != "01000")
                {
                    List<Card> find = DataBase.AllCard.Where(x => x.GetStrIndex() == xe.Attribute("ID").Value).ToList();

                    if (find.Count > 0)
                        c = find.First();
                }
                bool p = bool.Parse(xe.Attribute("Param").Value);
                Res.Add(new KeyValuePair<Card, bool>(c, p));
            }
            return Res;
        }

        static List<Card> GetCards(XElement xml)
        {
            List<Card> Res = new List<Card>();
            // Reads Carte_0 up to one less than the attribute count. If the names do not run
            // without gaps from 0, Attribute returns null and reading .Value throws.
            for (int i = 0; i < xml.Attributes().Count(); i++)
            {
                Card c = new Card();
                if (xml.Attribute("Carte_" + i.ToString()).Value != "01000")
                {
                    List<Card> find = DataBase.AllCard.Where(x => x.GetStrIndex() == xml.Attribute("Carte_" + i.ToString()).Value).ToList();

                    if (find.Count > 0)
                        c = find.First();
                }
                Res.Add(c);
            }

            return Res;
        }

        static List<Card> GetTerrains(XElement xml)
        {
            List<Card> Res = new List<Card>();
            for (int i = 0; i < xml.Attributes().Count(); i++)
            {
                Card c = new Card();
                if (xml.Attribute("Terrain_" + i.ToString()).Value != "01000")
                {
                    List<Card> find = DataBase.AllCard.Where(x => x.GetStrIndex() == xml.Attribute("Terrain_" + i.ToString()).Value).ToList();

                    if (find.Count > 0)
                        c = find.First();
                }
                Res.Add(c);
            }

            return Res;
        }

        public bool CanHaveHero(Card hero)
        {
            // A card with nonzero C may be added only if that same card, compared with ==, is not
            // already a hero. A card with zero C is limited only when it is a Plot, to one Plot
            // per deck.
            if (hero.C != 0)
            {
                foreach (var H in Heros)
                    if (H.Key == hero)
                        return false;
                return true;
            }
            else
            {
                if (hero.Type == Card_Type.Plot)
                {
                    foreach (var H in Heros)
                        if (H.Key.Type == Card_Type.Plot)
                            return false;
                    return true;
                }
            }
            return true;
        }

        public bool CanHaveCard(Card Carte)
        {
            // A card is refused once two copies equal to it are in OtherCard. After that check,
            // General cards are always allowed, and other colours need a hero of the same colour,
            // so a deck with no heroes accepts only General cards.
            if (OtherCard.Sum(x => x == Carte ? 1 : 0) == 2)
                return false;

            if (Carte.Couleur == Card_Couleur.General)
                return true;

            foreach (var Hero in Heros)
                if (Hero.Key.Couleur == Carte.Couleur)
                    return true;

            return false;
        }

        public Deck Clone()
        {
            Deck deck = new Deck();

            deck.Description = this.Description;
            deck.Faction = this.Faction;
            deck.Fond = this.Fond;
            // The lists are assigned, not copied. The clone and the original share the same Heros,
            // Terrain and OtherCard lists, so adding a card to one also changes the other.
            deck.Heros = this.Heros;
            deck.Image = this.Image;
            deck.Nom = this.Nom;
            deck.OtherCard = this.OtherCard;
            deck.Terrain = this.Terrain;
            deck.Version = this.Version;

            return deck;
        }
    }
}
