/*
 * A WPF Image that draws one Card, sized from the DataBase zoom and standard size, and lets the
 * user flip it, turn it or discard it from a context menu. Setting Carte, calling Update or
 * calling ChangeOrientation runs ReassigneCard. That method reloads the front picture from disk
 * and the back picture from the application resources, rebuilds a render transform made of a
 * rotation and a scale, builds a fresh flip storyboard and notifies a PersoUI parent. Flip and
 * SetAngle work on that built state, so Carte must be set before either is called. Discarding only
 * raises DefausserEvent, and the subscriber decides what follows.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Reflection;

namespace Star_Wars_Destiny.Classes
{
    //Objet graphique représentant une carte
    public class CarteUI : Image
    {
        #region Images
        BitmapImage CardBitmap;
        BitmapImage BackBitmap;
        #endregion
        #region Animation
        Storyboard AnimationRotation;
        #endregion
        /// <summary>
        /// Defaults to no card; the image is built only once Carte is assigned through its CLR
        /// setter.
        /// </summary>
        public static readonly DependencyProperty CarteProperty =
         DependencyProperty.Register("CarteUI_Carte", typeof(Card), typeof(CarteUI), new UIPropertyMetadata(null));

        public static readonly DependencyProperty FaceProperty =
         DependencyProperty.Register("CarteUI_Face", typeof(CardFace), typeof(CarteUI), new UIPropertyMetadata(CardFace.Back));

        /// <summary>
        /// Defaults to Top; ReassigneCard turns the picture by (int)Orientation × 90 degrees.
        /// </summary>
        public static readonly DependencyProperty TurnProperty =
         DependencyProperty.Register("CarteUI_Turn", typeof(CardOrientation), typeof(CarteUI), new UIPropertyMetadata(CardOrientation.Top));

        public DiceUI AttachedDice;

        /// <summary>
        /// Width-to-height ratio copied from DataBase.CardRatio in the constructor. GetWidth and
        /// GetHeight use this copy, while the static standard sizes read the current DataBase
        /// value.
        /// </summary>
        private double rapport = 1;

        //Largeur de l'image en fonction de sa rotation et du ratio
        public int GetWidth()
        {
            // An odd orientation value is a quarter turn, so the ratio moves from the width to the
            // height. With zoom 1.5, standard size 200 and ratio 0.7, an even value gives 210 wide
            // by 300 high and an odd value gives 300 by 210. The int cast drops any fraction.
            double width = DataBase.ZoomGame * DataBase.CardStandardSize * ((((int)Orientation) % 2) == 1 ? 1 : rapport);
            return (int)width;
        }


        //Hauteur de l'image en fonction de sa rotation et du ratio
        public int GetHeight()
        {
            double height = DataBase.ZoomGame * DataBase.CardStandardSize * ((((int)Orientation) % 2) == 0 ? 1 : rapport);
            return (int)height;
        }

        //Largeur standard
        public static int GetStandardWidth()
        {
     
            // Size of an upright card at the current zoom, whatever the orientation of any
            // instance.
            double width = DataBase.ZoomGame * DataBase.CardStandardSize * DataBase.CardRatio ;
            return (int)width;
        }

        //Hauteur standard
        public static int GetStandardHeight()
        {
            double height = DataBase.ZoomGame * DataBase.CardStandardSize;
            return (int)height;
        } 

        public CarteUI()
        {
            // The card height at the current zoom also serves as both maximums, so the image never
            // exceeds a square of that side.
            double CardHeight = DataBase.CardStandardSize * DataBase.ZoomGame;
            rapport = DataBase.CardRatio;
            MaxWidth = CardHeight;
            MaxHeight = CardHeight;
            Width = CardHeight * DataBase.CardRatio;
            Height = CardHeight;
            // The menu is built here, while CanFlip and CanDefausse still hold their initial true,
            // so both optional items are added. Changing the flags later does not rebuild the
            // menu, though Flip still checks CanFlip.
            ContextMenu = CreateContextMenu();
        }

        //Carte de l'image
        public Card Carte
        {
            get { return (Card)GetValue(CarteProperty); }
            // Only assignment through this setter rebuilds the image. A value set by SetValue or
            // by a binding changes the property without calling ReassigneCard.
            set { SetValue(CarteProperty, value); ReassigneCard(); }
        }
  
        //Côté de la carte à afficher
        public CardFace FaceShowed
        {
            get { return (CardFace)GetValue(FaceProperty); }
            set { SetValue(FaceProperty, value); }
        }

        public CardOrientation Orientation
        {
            get { return (CardOrientation)GetValue(TurnProperty); }
            set { SetValue(TurnProperty, value); }
        }

        //Recalcul si la carte peut être retournée
        public bool CanFlip = true;

        //Recalcul si la carte peut être défaussée
        public bool CanDefausse = true;

        //Calcul l'image à afficher en fonction de la carte à afficher
        private void ReassigneCard()
        {
            //__________________________________________________________Récupération image depuis le dossier:
            string currentAssemblyPath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            // The front picture is read from an Images folder beside the executable and named by
            // the card's string index, so Carte must already be set.
            string path = string.Format("file:///{0}/Images/{1}.jpg", currentAssemblyPath, Carte.GetStrIndex());
            //_________________________________________________________Définition de la transformation des images

            TransformGroup Transform = new TransformGroup();

            // This rotation is child 0 of the group, and SetAngle finds it by that position.
            RotateTransform Orientationrotation = new RotateTransform((int)Orientation * 90);

            Transform.Children.Add(Orientationrotation);

            //_________________________________________________________Création des Images

            CardBitmap = new BitmapImage(new Uri(path));
            Stretch = Stretch.Fill;
            HorizontalAlignment = HorizontalAlignment.Center;
            VerticalAlignment = VerticalAlignment.Center;

            // The back picture is a resource compiled into the application, unlike the front,
            // which is read from disk.
            path = "pack://application:,,,/Images/CardBack.png";
            BackBitmap = new BitmapImage(new Uri(path));
            // A flip holds its last face on Source; it is removed so the side kept in
            // IsFrontInView is shown.
            BeginAnimation(SourceProperty, null);
            Source = IsFrontInView ? CardBitmap : BackBitmap;

            //_________________________________________________________Création des Transformations:

            //Transformation pour l'animation de flip
            ScaleTransform scale = new ScaleTransform(1, 1);

            // The scale is child 1, and the storyboard animates it through the paths
            // RenderTransform.Children[1].ScaleX and ScaleY. The children must therefore stay in
            // the order rotation, then scale.
            Transform.Children.Add(scale);

            // Scaling and rotating about the centre keeps the card in place while it shrinks and
            // turns.
            RenderTransformOrigin = new Point(0.5, 0.5);
            RenderTransform = Transform;

            //_________________________________________________________Création de l'animation d'orientation

            // Reduce X
            DoubleAnimation ReduceX = new DoubleAnimation()
            {
                From = 1,
                To = 0.7,
                Duration = TimeSpan.FromMilliseconds(timespeed)
            };
            DoubleAnimation ReduceY = new DoubleAnimation()
            {
                From = 1,
                To = 0.7,
                Duration = TimeSpan.FromMilliseconds(timespeed),
            };

            //Changement d'image pour l'animation de flip
            ObjectAnimationUsingKeyFrames imageanimation = new ObjectAnimationUsingKeyFrames();

            // Placeholder frame; before each Begin, Flip removes this animation and adds one that
            // shows the other side.
            DiscreteObjectKeyFrame Frame = new DiscreteObjectKeyFrame
            {
                Value = BackBitmap,
                KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(timespeed * 2)),
            };

            imageanimation.KeyFrames.Add(Frame);

            Storyboard.SetTarget(ReduceX, this);
            Storyboard.SetTargetProperty(ReduceX, new PropertyPath("RenderTransform.Children[1].ScaleX"));

            Storyboard.SetTarget(ReduceY, this);
            Storyboard.SetTargetProperty(ReduceY, new PropertyPath("RenderTransform.Children[1].ScaleY"));

            Storyboard.SetTarget(imageanimation, this);
            Storyboard.SetTargetProperty(imageanimation, new PropertyPath(Image.SourceProperty));

            // With timespeed 100 the flip runs in four 100 ms phases. Both axes shrink to 0.7
            // (0–100 ms), X closes to 0 (100–200), the picture changes at 200 while the card is
            // edge-on, X opens to 0.7 (200–300), and both axes grow back to 1 (300–400).
            DoubleAnimation animation3 = new DoubleAnimation()
            {
                From = 0.7,
                To = 0,
                Duration = TimeSpan.FromMilliseconds(timespeed),
                BeginTime = TimeSpan.FromMilliseconds(timespeed)
            };

            Storyboard.SetTarget(animation3, this);
            Storyboard.SetTargetProperty(animation3, new PropertyPath("RenderTransform.Children[1].ScaleX"));

            DoubleAnimation animation4 = new DoubleAnimation()
            {
                From = 0,
                To = 0.7,
                Duration = TimeSpan.FromMilliseconds(timespeed),
                BeginTime = TimeSpan.FromMilliseconds(timespeed * 2)
            };

            Storyboard.SetTarget(animation4, this);
            Storyboard.SetTargetProperty(animation4, new PropertyPath("RenderTransform.Children[1].ScaleX"));

            DoubleAnimation animation5 = new DoubleAnimation()
            {
                From = 0.7,
                To = 1,
                Duration = TimeSpan.FromMilliseconds(timespeed),
                BeginTime = TimeSpan.FromMilliseconds(timespeed * 3)
            };

            DoubleAnimation animation6 = new DoubleAnimation()
            {
                From = 0.7,
                To = 1,
                Duration = TimeSpan.FromMilliseconds(timespeed),
                BeginTime = TimeSpan.FromMilliseconds(timespeed * 3)
            };

            Storyboard.SetTarget(animation5, this);
            Storyboard.SetTargetProperty(animation5, new PropertyPath("RenderTransform.Children[1].ScaleX"));

            Storyboard.SetTarget(animation6, this);
            Storyboard.SetTargetProperty(animation6, new PropertyPath("RenderTransform.Children[1].ScaleY"));

            //Ajout dans le Storyboard
            AnimationRotation = new Storyboard();
            AnimationRotation.Children.Add(ReduceX);
            AnimationRotation.Children.Add(ReduceY);
            AnimationRotation.Children.Add(animation3);
            AnimationRotation.Children.Add(animation4);
            AnimationRotation.Children.Add(animation5);
            AnimationRotation.Children.Add(animation6);
            // The picture change must be added last, because Flip replaces the storyboard's last
            // child. Any animation added after it would be removed instead.
            AnimationRotation.Children.Add(imageanimation);

            RefreshParent();
        }

        private void RefreshParent()
        {
            // Only a PersoUI parent is told that the image was rebuilt; other parents are left
            // alone.
            if(Parent is PersoUI)
            {
                ((PersoUI)Parent).Refresh();
            }
        }

        //Événements Click du menu contextuel
        private void FlipEvent(object sender, RoutedEventArgs e)
        {
            Flip();
        }

        private void TurnEvent(object sender, RoutedEventArgs e)
        {
            ChangeOrientation();
        }

        //Evénement de défausse
        public event EventHandler<DefausserEventArgs> DefausserEvent;

        private void DefausserEvent_(object sender, RoutedEventArgs e)
        {
            // The event carries no data; subscribers identify the card through the sender, which
            // OnDefausser sets to this image.
            OnDefausser(new DefausserEventArgs());
        }

        //Vitesse de l'animation
        private int timespeed = 100;

        //Calcul si l'image affiche le recto ou le verso
        public bool IsFrontInView = true;

        //Retourne l'image avec animation
        public void Flip()
        {
            if (!CanFlip)
                return;

            // Needs the storyboard built by ReassigneCard; before Carte is set, AnimationRotation
            // is null and this line throws.
            AnimationRotation.Children.RemoveAt(AnimationRotation.Children.Count - 1);

            ObjectAnimationUsingKeyFrames imageanimation = new ObjectAnimationUsingKeyFrames();

            // The new frame shows the side opposite to the one in view when Flip is called.
            DiscreteObjectKeyFrame Frame = new DiscreteObjectKeyFrame
            {
                Value = IsFrontInView ? BackBitmap : CardBitmap,
                KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(timespeed * 2))
            };

            imageanimation.KeyFrames.Add(Frame);
            Storyboard.SetTarget(imageanimation, this);
            Storyboard.SetTargetProperty(imageanimation, new PropertyPath(Image.SourceProperty));

            AnimationRotation.Children.Add(imageanimation);

            // Toggled before the animation runs, so the flag already names the side shown at the
            // end. ReassigneCard, ShowFace and ShowBack rely on this flag.
            IsFrontInView = !IsFrontInView;

            MinWidth = Width;

            // Begin starts the storyboard from the beginning, even if a flip is still running.
            AnimationRotation.Begin();
        }

        //Change l'orientation
        public void ChangeOrientation()
        {
            // Toggles between Top and Right only; any other orientation returns to Top.
            if (Orientation == CardOrientation.Top)
                Orientation = CardOrientation.Right;
            else
                Orientation = CardOrientation.Top; 
            // The picture, transforms and storyboard are all rebuilt so the new rotation applies.
            // This also discards any angle given by SetAngle.
            ReassigneCard();
        }   
        //Change l'angle de l'image
        public void SetAngle(double angle)
        {
            // Works only on the TransformGroup built by ReassigneCard. Before that,
            // RenderTransform is not a group, Transformation is null and the next line throws.
            TransformGroup Transformation = RenderTransform as TransformGroup;
            RotateTransform Orientationrotation = Transformation.Children[0] as RotateTransform;
            Orientationrotation.Angle = angle;
        }
        
        //Montre la face
        public void ShowFace()
        {
            // Switches at once, without animation, and only when the other side is in view.
            if (!IsFrontInView)
            {
                IsFrontInView = true;
                // Clears a finished flip that still holds Source; otherwise the held value would
                // hide the assignment below.
                BeginAnimation(SourceProperty, null);
                Source = CardBitmap;
            }
        }

        //Montre le dos
        public void ShowBack()
        {
            if (IsFrontInView)
            {
                IsFrontInView = false;
                BeginAnimation(SourceProperty, null);
                Source = BackBitmap;
            }
        }

        //Menu contextuel
        private System.Windows.Controls.ContextMenu CreateContextMenu()
        {
            ContextMenu Menu = new System.Windows.Controls.ContextMenu();

            if (CanFlip)
            {
                MenuItem Retourner = new MenuItem();
                Retourner.Click += new RoutedEventHandler(FlipEvent);
                Retourner.Header = "Retourner";
                System.Windows.Controls.Image Icon1 = new System.Windows.Controls.Image
                {
                    Height = 20,
                    Source = new BitmapImage(new Uri("pack://application:,,,/Images/ContextMenu/Icone-11.png"))
                };

                Retourner.Icon = Icon1;

                Menu.Items.Add(Retourner);
            }

            // The turn item is always present.
            MenuItem orientation = new MenuItem();
            orientation.Click += new RoutedEventHandler(TurnEvent);
            orientation.Header = "Pivoter";
            System.Windows.Controls.Image Icon = new System.Windows.Controls.Image
            {
                Height = 20,
                Source = new BitmapImage(new Uri("pack://application:,,,/Images/ContextMenu/Icone-12.png"))
            };

            orientation.Icon = Icon;

            Menu.Items.Add(orientation);

            if (CanDefausse)
            {
                MenuItem defausser = new MenuItem();
                defausser.Click += new RoutedEventHandler(DefausserEvent_);
                defausser.Header = "Defausser";
                System.Windows.Controls.Image Icon2 = new System.Windows.Controls.Image
                {
                    Height = 20,
                    Source = new BitmapImage(new Uri("pack://application:,,,/Images/ContextMenu/Icone-13.png"))
                };

                defausser.Icon = Icon2;

                Menu.Items.Add(defausser);
            }

            return Menu;
        }

        private void OnDefausser(DefausserEventArgs e)
        {
            // Copying the delegate first means a handler removed between the check and the call
            // cannot leave a null to invoke.
            EventHandler<DefausserEventArgs> handler = DefausserEvent;
            handler?.Invoke(this, e);
        }

        /// <summary>
        /// Rebuilds the pictures, transforms and storyboard from the current Carte and Orientation.
        /// </summary>
        public void Update()
        {
            ReassigneCard();
        }

    }

    /// <summary>
    /// Carries no data beyond EventArgs.
    /// </summary>
    public class DefausserEventArgs : EventArgs
    {
        public DefausserEventArgs()
        {

        }
    }
}
