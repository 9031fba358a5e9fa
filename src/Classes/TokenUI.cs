using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Reflection;

namespace Star_Wars_Destiny.Classes
{
    //Objet graphique représentant un token
    public class TokenUI: Image
    {

        //Type du token
        TokenType type;
        /// <summary>
        /// Setting the type reloads the icon and resizes the token.
        /// </summary>
        public TokenType Type
        {
            get { return type; }
            set { type = value; Refresh(); }
        }

        //Chemin des images
        readonly string[] paths = new string[]{
            "Images/Icone-06.png" ,//Fortune
            "Images/Icone-10.png", //Bouclier
            "Images/Icone-09.png", //Rire Côté Obscur
            "Images/Icone-08.png", // Rire Côté Lumineux
            "Images/Icone-07.png", //Focus
        };

        public TokenUI()
        {

        }
        
        //Ajuste les propriétés en fonction du type
        private void Refresh()
        {
            // The image comes from the application resources, not from a file on disk.
            string path = string.Format("pack://application:,,,/{0}", paths[(int)type]) ;
            Source = new BitmapImage(new Uri(path));

            // Tokens are square, scaled by the game zoom.
            Width = DataBase.TokenStandardSize * DataBase.ZoomGame;
            Height = DataBase.TokenStandardSize * DataBase.ZoomGame;

        }


    }
}
