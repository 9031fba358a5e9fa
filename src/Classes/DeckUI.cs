/*
 * Shows the draw pile picture and holds the pile's cards in a list whose first entry is the top
 * card. Cards are added or inserted, drawn from the front, filtered, and shuffled in place with a
 * cryptographic random source.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Star_Wars_Destiny.Classes
{
    public class DeckUI : Image
    {
        public string path = "pack://application:,,,/Images/Pioche.png";
        private List<Card> Cartes = new List<Card>();

        public DeckUI()
        {
            Refresh();
        }
        public void AddCarte(Card carteui, int index = -1){
            if(index == -1) Cartes.Add(carteui);
            else Cartes.Insert(index, carteui);
        }
        public List<Card> GetCarte(){
            // Returns the live list, so any change the caller makes changes the pile.
            return Cartes;
        }

        public void RemoveCarte(Card carteui){
            Cartes.Remove(carteui);
        }
        public Card Pioche(){
            // Throws on an empty pile.
            Card carte = Cartes[0];
            Cartes.RemoveAt(0);
            return carte;
        }

        public List<Card> GetCard(Func<Card, bool> func){
            List<Card> toReturn = new List<Card>();
            foreach(Card card in Cartes){
                if (func(card)) toReturn.Add(card);
            }
            return toReturn;
        }

        public void Shuffle(){
            Shuffle(Cartes);
        }

        private void Shuffle<T>(IList<T> list)
        {
            RNGCryptoServiceProvider provider = new RNGCryptoServiceProvider();
            int n = list.Count;
            while (n > 1)
            {
                byte[] box = new byte[1];
                do provider.GetBytes(box);
                while (!(box[0] < n * (Byte.MaxValue / n)));
                int k = (box[0] % n);
                // Fisher–Yates: the chosen card moves to the last unfixed place, and that place is
                // then fixed.
                n--;
                T value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
            provider.Dispose();
        }

        private void Refresh(){
            Source = new BitmapImage(new Uri(path));
            double height = DataBase.CardStandardSize * DataBase.ZoomGame;
            // Only the width is set. Stretch.Uniform keeps the picture's ratio for the height.
            Width = height;
            Stretch = Stretch.Uniform;
        }
    }
}
