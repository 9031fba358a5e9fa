/*
 * Tests DataBase_Loader's scraping helpers against small hand-written HTML fragments. They cover
 * set links picked from a list page, six die faces read from a card row, a single value read after
 * a given tag, and French terms appended to a card's English info. DieCell copies the markup of
 * one die cell, so each test row only varies the face content.
 */
using Star_Wars_Destiny.Classes;
using Xunit;

namespace DeckBuilder.Tests
{
    public class DataBaseLoaderTests
    {
        private static string DieCell(string content)
        {
            return "\t<td class=\"text-center die-face text-nowrap\" data-th=\"Die\">\n\t\t" + content + "\n\t</td>\n";
        }

        [Fact]
        public void SetListGivesEachSetLink()
        {
            // Only the two numbered set entries are expected back; the about link is not.
            string page = "<ul>\n<li><a href=\"http://site.example/set/AW\">1. <span class=\"icon-set-AW\"></span> Éveils</a></li>\n"
                + "<li><a href=\"http://site.example/set/SoR\">2. <span class=\"icon-set-SoR\"></span> L'Esprit</a></li>\n"
                + "<li><a href=\"http://site.example/about\">À propos</a></li>\n</ul>";

            Assert.Equal(new[] { "http://site.example/set/AW", "http://site.example/set/SoR" }, DataBase_Loader.GetAllExtension(page));
        }

        [Fact]
        public void DieCellsGiveTheSixFaces()
        {
            // Each face holds value text, an icon span and an optional "/cost". "1…melee…/1" gives
            // value "1", type Melee and cost 1. Faces with no text give "" and cost 0.
            string row = "<td data-th=\"Name\">Rey</td>\n"
                + DieCell("2<span class=\"icon icon-ranged\"></span>")
                + DieCell("1<span class=\"icon icon-melee\"></span>/1")
                + DieCell("+2<span class=\"icon icon-resource\"></span>")
                + DieCell("<span class=\"icon icon-special\"></span>")
                + DieCell("<span class=\"icon icon-blank\"></span>")
                + DieCell("X<span class=\"icon icon-shield\"></span>");

            Dice dice = DataBase_Loader.GetDiceInfo(row);

            Assert.True(dice.Has);
            Assert.Equal(new[] { "2", "1", "+2", "", "", "X" }, System.Array.ConvertAll(dice.faces, x => x.Value));
            // The shield icon maps to Bouclier, and each other icon maps to the type of the same
            // English name.
            Assert.Equal(new[] { Dice_Face_Type.Ranged, Dice_Face_Type.Melee, Dice_Face_Type.Resource, Dice_Face_Type.Special, Dice_Face_Type.Blank, Dice_Face_Type.Bouclier },
                System.Array.ConvertAll(dice.faces, x => x.Type));
            Assert.Equal(new[] { 0, 1, 0, 0, 0, 0 }, System.Array.ConvertAll(dice.faces, x => x.Cost));

            // An empty die cell yields Has false and all faces null, the same state as a new Dice.
            Dice none = DataBase_Loader.GetDiceInfo("<td data-th=\"Name\">Tirs de barrage</td>\n<td data-th=\"Die\"></td>");
            Assert.False(none.Has);
            Assert.All(none.faces, Assert.Null);
        }

        [Fact]
        public void GetInfoReadsUpToTheNextTag()
        {
            string row = "<td data-th=\"Faction\">Force</td><td data-th=\"Health\">11</td>";

            // The value runs from the end of the matched tag up to the next "<", which here gives
            // "11".
            Assert.Equal("11", DataBase_Loader.GetInfo(row, "<td data-th=\"Health\">"));
            // Without a match the text is read from the start of the row.
            Assert.Equal("Force", DataBase_Loader.GetInfo("Force</td>", "<td data-th=\"Rarity\">"));
        }

        [Fact]
        public void TradInfoAddsTheFrenchTerms()
        {
            Card card = new Card { Info = "Bounty Hunter - Pilot" };
            // The original text is kept and the French terms are appended after it, separated by
            // spaces. "Droid" comes back unchanged, so a term with no translation adds nothing.
            DataBase_Loader.TradInfo(card);
            Assert.Equal("Bounty Hunter - Pilot Chasseur de prime Pilote Prime", card.Info);

            card.Info = "Droid";
            DataBase_Loader.TradInfo(card);
            Assert.Equal("Droid", card.Info);
        }
    }
}
