/*
 * Draws a die as a fixed-size square: a cropped part of its card's picture, under a frame chosen
 * by the card colour, with the rolled face written over both. Setting Carte rebuilds the picture
 * and the frame. Shuffle picks a face and redraws only the text, so a card must be assigned before
 * the first roll. Later children of the grid draw above earlier ones, which fixes the stacking of
 * picture, frame and text.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Star_Wars_Destiny.Classes
{
    public class DiceUI : Grid
    {
        public static readonly DependencyProperty CarteProperty = DependencyProperty.Register("DiceUI_Carte", typeof(Card), typeof(DiceUI), new UIPropertyMetadata(null));
        public static readonly DependencyProperty FaceProperty = DependencyProperty.Register("DiceUI_Face", typeof(Dice_Face), typeof(DiceUI), new UIPropertyMetadata(null));

        /// <summary>
        /// Only the setter rebuilds the visuals; a SetValue call or a binding on CarteProperty
        /// bypasses ReassigneCard.
        /// </summary>
        public Card Carte
        {
            get { return (Card)GetValue(CarteProperty); }
            set{
                SetValue(CarteProperty, value);
                ReassigneCard();
            }
        }

        public Dice_Face FaceShowed
        {
            get { return (Dice_Face)GetValue(FaceProperty); }
            set { SetValue(FaceProperty, value); }
        }

        public DiceUI(){
            // Min and Max are both set to 40 times ZoomGame, so the die keeps this size whatever
            // space its container offers.
            double size = DataBase.DiceStandardSize * DataBase.ZoomGame;
            MinWidth = size;
            MinHeight = size;
            MaxWidth = size;
            MaxHeight = size;
        }

        private void ReassigneCard()
        {
            Children.Clear();

            //Image of the card cropped on its dice picture
            string folder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // Needs the image file named by Card.GetStrIndex, such as 01007.jpg, in an Images
            // folder next to the running assembly.
            string uri = string.Format("file:///{0}/Images/{1}.jpg", folder, Carte.GetStrIndex());
            BitmapImage cardImage = new BitmapImage(new Uri(uri));
            // The crop is scaled from the picture's pixel size. For a 300 by 419 picture it starts
            // at (57, 60) and is 190 wide and 189 high, since 419 * 19 / 42 = 189.5 truncates to
            // 189.
            Int32Rect area = new Int32Rect(
                (int)(cardImage.PixelWidth * 57d / 300d),
                (int)(cardImage.PixelHeight * 60d / 419d),
                (int)(cardImage.PixelWidth * 19d / 30d),
                (int)(cardImage.PixelHeight * 19d / 42d));
            CroppedBitmap cropped = new CroppedBitmap(cardImage, area);
            Image faceImage = new Image
            {
                Source = cropped,
                Stretch = Stretch.UniformToFill,
                Width = DataBase.DiceStandardSize * DataBase.ZoomGame,
                Height = DataBase.DiceStandardSize * DataBase.ZoomGame,
                Margin = new Thickness(1)
            };

            //Frame of the dice depending on the card colour
            if (Carte.Couleur == Card_Couleur.Command) uri = "pack://application:,,,/Images/Dés-01.png";
            else if (Carte.Couleur == Card_Couleur.Force) uri = "pack://application:,,,/Images/Dés-03.png";
            else if (Carte.Couleur == Card_Couleur.General) uri = "pack://application:,,,/Images/Dés-04.png";
            else if (Carte.Couleur == Card_Couleur.Rogue) uri = "pack://application:,,,/Images/Dés-02.png";
            else uri = "pack://application:,,,/Images/Dés-04.png";

            Image frameImage = new Image
            {
                Source = new BitmapImage(new Uri(uri)),
                Stretch = Stretch.UniformToFill,
                Width = DataBase.DiceStandardSize * DataBase.ZoomGame,
                Height = DataBase.DiceStandardSize * DataBase.ZoomGame,
                Margin = new Thickness(0)
            };

            // The face picture is added first so the frame draws over it.
            Children.Add(faceImage);
            Children.Add(frameImage);
        }

        /// <summary>
        /// A single generator is shared by all dice.
        /// </summary>
        private static Random random = new Random();
        private TextBlock faceText;

        /// <summary>
        /// Rolls the die: shows one of the six faces of the card's die, drawn at random.
        /// </summary>
        public void Shuffle()
        {
            // Next(6) gives 0 to 5, so each of the six faces has an equal chance. The card's Dés
            // faces must be loaded, because SetIcone reads the chosen face.
            FaceShowed = Carte.Dés.faces[random.Next(6)];
            SetIcone();
        }

        /// <summary>
        /// Writes the face shown over the picture and the frame, in place of the previous one.
        /// </summary>
        private void SetIcone()
        {
            // Keeps only one text overlay: the previous one is removed before a new one is made.
            if (faceText != null) Children.Remove(faceText);
            faceText = new TextBlock
            {
                FontSize = 9,
                FontWeight = FontWeights.Bold,
                TextWrapping = TextWrapping.Wrap,
                TextAlignment = TextAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                Background = new SolidColorBrush(Color.FromArgb(180, 255, 255, 255))
            };
            // A face with a cost shows it after a slash, so Value 2 with Cost 1 reads "2 <Type>
            // /1". With Cost 0 the slash part is left out.
            if (FaceShowed.Cost > 0)
            {
                faceText.Text = FaceShowed.Value + " " + FaceShowed.Type + " /" + FaceShowed.Cost;
            }
            else
            {
                faceText.Text = FaceShowed.Value + " " + FaceShowed.Type;
            }
            // Added last so the text sits above the frame.
            Children.Add(faceText);
        }
    }
}
