/*
 * Records whether a card has a die and holds that die's six faces. It writes and reads them as a
 * "Dés" element with one child per face.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Star_Wars_Destiny.Classes
{
    public class Dice
    {
        public bool Has = false;
        public Dice_Face[] faces = new Dice_Face[6];

        public XElement GetXElement()
        {
            XElement xmlData;
            // Faces are written only when Has is true. Otherwise the element carries just the
            // attribute.
            if (Has)
                xmlData = new XElement("Dés",
                    new XAttribute("Has", Has),
                    faces.Select(x => x.GetXElement())
                );
            else xmlData = new XElement("Dés",
                    new XAttribute("Has", Has)
                );
            return xmlData;
        }
        public static Dice LoadFromXElement(XElement data)
        {
            Dice toReAdd = new Dice();
            toReAdd.Has = bool.Parse(data.Attribute("Has").Value);

            // Child elements fill faces in document order. With Has false there are none, and all
            // six entries stay null. More than six children would run past the array.
            List<XElement> faces = data.Elements().ToList();
            int index = 0;
            foreach (XElement face in faces)
            {
                toReAdd.faces[index] = Dice_Face.LoadFromXElement(face);
                index++;
            }

            return toReAdd;
        }
    }
}
