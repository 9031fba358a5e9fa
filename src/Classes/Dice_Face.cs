/*
 * Describes one die face by its kind, display value and cost. It maps the five-letter icon
 * prefixes taken from scraped pages to face kinds, and saves or loads a face as an XML "Face"
 * element.
 */
using System.Xml.Linq;

namespace Star_Wars_Destiny.Classes
{
    public enum Dice_Face_Type : int
    {
        Ranged = 0,
        Melee = 1,
        Resource = 2,
        Bouclier = 3,
        Focus = 4,
        Discard = 5,
        Disruption = 6,
        Blank = 7,
        Special = 8,
        Indirect = 9
    }

    public class Dice_Face
    {
        public Dice_Face_Type Type;
        public string Value;
        public int Cost = 0;

        public void SetFace(string info)
        {
            // Any prefix not listed, including an empty one, becomes Blank.
            if (info == "shiel") Type = Dice_Face_Type.Bouclier;
            else
            if (info == "disca") Type = Dice_Face_Type.Discard;
            else
            if (info == "disru") Type = Dice_Face_Type.Disruption;
            else
            if (info == "focus") Type = Dice_Face_Type.Focus;
            else
            if (info == "indir") Type = Dice_Face_Type.Indirect;
            else
            if (info == "melee") Type = Dice_Face_Type.Melee;
            else
            if (info == "range") Type = Dice_Face_Type.Ranged;
            else
            if (info == "resou") Type = Dice_Face_Type.Resource;
            else
            if (info == "speci") Type = Dice_Face_Type.Special;
            else
                Type = Dice_Face_Type.Blank;
        }

        public XElement GetXElement()
        {
            // Type is written as its int value, so LoadFromXElement depends on the numbers fixed
            // in Dice_Face_Type.
            XElement node = new XElement("Face", new XAttribute("Type", (int)Type), new XAttribute("Value", Value), new XAttribute("Cost", Cost));
            return node;
        }

        public static Dice_Face LoadFromXElement(XElement data)
        {
            Dice_Face face = new Dice_Face();

            face.Type = (Dice_Face_Type)int.Parse(data.Attribute("Type").Value);
            face.Cost = int.Parse(data.Attribute("Cost").Value);
            face.Value = (data.Attribute("Value").Value);

            return face;
        }
    }
}
