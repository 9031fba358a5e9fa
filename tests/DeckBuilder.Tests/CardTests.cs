/*
 * Unit tests for Card. They cover the XML round trip through GetXElement and LoadFromXElement,
 * both with and without a die. They also check how French site texts and icon names map onto the
 * enums, ordering by set and then number, and the uniqueness rule. NewCard fills every field it
 * sets, so the round trip covers all of them. AssertSameCard compares both the saved XML text and
 * the == operator.
 */
using System.Collections.Generic;
using System.Linq;
using Star_Wars_Destiny.Classes;
using Xunit;

namespace DeckBuilder.Tests
{
    public class CardTests
    {
        /// <summary>
        /// extension is zero-based in GetStrIndex: extension 0 with id 42 gives "01042", and
        /// extension 1 with id 3 gives "02003".
        /// </summary>
        private static Card NewCard(int extension, int id, Dice dice)
        {
            return new Card { Extension = extension, ID = id, Nom = "Rey", SubName = "Pilleuse", Info = "Scavenger Récupérateur",
                Affiliation = Card_Affiliation.Hero, Couleur = Card_Couleur.Rogue, P = 12, C = 15, Santé = 10,
                Type = Card_Type.Personnage, Rareté = Card_Rarity.Legendary, Dés = dice };
        }

        private static void AssertSameCard(Card expected, Card actual)
        {
            // Comparing the serialized text checks every saved field at once; the next line
            // separately checks the card's == operator.
            Assert.Equal(expected.GetXElement().ToString(), actual.GetXElement().ToString());
            Assert.True(expected == actual);
        }

        [Fact]
        public void RecordKeepsTheCardWithAndWithoutDie()
        {
            Dice dice = new Dice { Has = true };
            // Face i gets type i, value i+1 and cost i%2, so the last face must come back as type
            // index 5 (Discard), value "6" and cost 1.
            for (int i = 0; i < 6; i++)
                dice.faces[i] = new Dice_Face { Type = (Dice_Face_Type)i, Value = (i + 1).ToString(), Cost = i % 2 };
            Card withDie = NewCard(3, 42, dice);

            Card loaded = Card.LoadFromXElement(withDie.GetXElement());

            AssertSameCard(withDie, loaded);
            Assert.Equal("Rey", loaded.Nom);
            Assert.Equal(Card_Couleur.Rogue, loaded.Couleur);
            Assert.Equal(15, loaded.C);
            Assert.Equal(Dice_Face_Type.Discard, loaded.Dés.faces[5].Type);
            Assert.Equal("6", loaded.Dés.faces[5].Value);
            Assert.Equal(1, loaded.Dés.faces[5].Cost);

            // A fresh Dice has Has false and six null faces, and that state must survive the round
            // trip unchanged.
            Card withoutDie = NewCard(0, 7, new Dice());
            loaded = Card.LoadFromXElement(withoutDie.GetXElement());

            AssertSameCard(withoutDie, loaded);
            Assert.False(loaded.Dés.Has);
            Assert.All(loaded.Dés.faces, Assert.Null);

            // A card whose SubName and die were never set, like a deck's card missing from the
            // database, saves with an empty subtitle and no die.
            loaded = Card.LoadFromXElement(new Card { Nom = "Tirs de barrage" }.GetXElement());
            Assert.Equal("", loaded.SubName);
            Assert.False(loaded.Dés.Has);
        }

        [Fact]
        public void SiteTextsSetTheCardFields()
        {
            Card card = new Card();
            card.SetAffiliation("Antagoniste");
            card.SetCouleur("Commandement");
            card.SetType("Champ de bataille");
            card.SetRareté("Peu commune");
            Assert.Equal(Card_Affiliation.Villain, card.Affiliation);
            Assert.Equal(Card_Couleur.Command, card.Couleur);
            Assert.Equal(Card_Type.Champ_Bataille, card.Type);
            Assert.Equal(Card_Rarity.Uncommon, card.Rareté);

            // An unknown text leaves the value as it was, but the type falls back to None.
            card.SetAffiliation("Inconnu");
            card.SetCouleur("Inconnu");
            card.SetType("Inconnu");
            card.SetRareté("Inconnu");
            Assert.Equal(Card_Affiliation.Villain, card.Affiliation);
            Assert.Equal(Card_Couleur.Command, card.Couleur);
            Assert.Equal(Card_Type.None, card.Type);
            Assert.Equal(Card_Rarity.Uncommon, card.Rareté);
        }

        [Fact]
        public void SiteIconNamesSetTheFaceType()
        {
            Dice_Face face = new Dice_Face();
            face.SetFace("indir");
            Assert.Equal(Dice_Face_Type.Indirect, face.Type);
            face.SetFace("resou");
            Assert.Equal(Dice_Face_Type.Resource, face.Type);
            face.SetFace("blank");
            Assert.Equal(Dice_Face_Type.Blank, face.Type);
        }

        [Fact]
        public void CardsSortBySetThenNumber()
        {
            // The cards are given out of order across two sets; Sort uses the card's own
            // comparison.
            List<Card> cards = new List<Card> { NewCard(1, 3, new Dice()), NewCard(0, 42, new Dice()), NewCard(1, 1, new Dice()), NewCard(0, 5, new Dice()) };

            cards.Sort();

            Assert.Equal(new[] { "01005", "01042", "02001", "02003" }, cards.Select(x => x.GetStrIndex()));
            // Every relational operator is chained here, including >= of a card with itself, so
            // each operator must agree with the order Sort produced.
            Assert.True(cards[0] < cards[1] && cards[1] <= cards[2] && cards[3] > cards[2] && cards[3] >= cards[3]);
            // The same number in different sets must compare unequal; the null dice show that ==
            // works on cards without a Dice object.
            Assert.True(NewCard(1, 1, null) != NewCard(0, 1, null));
        }

        [Fact]
        public void OnlyACardWithTwoCostsIsUnique()
        {
            // A card with both costs set (12/15) counts as unique; a card with a zero second cost
            // (7/0) does not.
            Assert.True(new Card { P = 12, C = 15 }.IsUnique());
            Assert.False(new Card { P = 7, C = 0 }.IsUnique());
        }
    }
}
