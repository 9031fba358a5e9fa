/*
 * Lays out one character on the board: a token row for damage and shields, a dice row, and the
 * character card with its upgrades fanned beneath it. Setters and Add methods only change data and
 * raise flags. Update later redraws the layout and tokens from those flags, while the dice row
 * changes at once. Each die stays in Dices while its card is attached. It moves between BackedDice
 * (not rolled) and InGameDice (rolled and shown) as dice are played and removed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Star_Wars_Destiny.Classes
{
    public class PersoUI : Grid
    {
        private CarteUI perso;
        /// <summary>
        /// Must be set before the first Update that refreshes the layout, because Refresh places
        /// this card.
        /// </summary>
        public CarteUI Perso
        {
            get { return perso; }
            set{
                perso = value;
                needRefresh = true;
            }
        }

        /// <summary>
        /// Upgrade cards in order of attachment. The first is drawn nearest the character.
        /// </summary>
        public List<CarteUI> Upgrade = new List<CarteUI>();
        public List<DiceUI> Dices = new List<DiceUI>();
        public List<DiceUI> InGameDice = new List<DiceUI>();
        public List<DiceUI> BackedDice = new List<DiceUI>();

        public int Shield = 0;
        public int Damage = 0;
        public bool DoubleDice = false;

        private Grid PersoGrid = new Grid { HorizontalAlignment = HorizontalAlignment.Stretch, VerticalAlignment = VerticalAlignment.Stretch };
        private StackPanel DicesGrid = new StackPanel();
        private Grid TokenGrid = new Grid { HorizontalAlignment = HorizontalAlignment.Stretch, VerticalAlignment = VerticalAlignment.Stretch };

        /// <summary>
        /// Raised by changes to Perso or Upgrade and cleared by Refresh. needRefreshDamage does the
        /// same for the tokens.
        /// </summary>
        private bool needRefresh = false;
        private bool needRefreshDamage = false;

        public PersoUI(){
            //Set the grid positioning
            RowDefinitions.Clear();
            RowDefinitions.Add(new RowDefinition());
            RowDefinitions.Add(new RowDefinition());
            // The two star rows take one part each and the card row takes eight, so tokens and
            // dice each get a tenth of the height.
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });

            PersoGrid.SetValue(Grid.RowProperty, 2);
            Children.Add(PersoGrid);

            TokenGrid.RowDefinitions.Clear();
            TokenGrid.ColumnDefinitions.Clear();
            TokenGrid.ColumnDefinitions.Add(new ColumnDefinition());
            // Columns 1 and 3 fit the damage and shield groups. The three star columns share the
            // space left over, spacing the groups across the row.
            TokenGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            TokenGrid.ColumnDefinitions.Add(new ColumnDefinition());
            TokenGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            TokenGrid.ColumnDefinitions.Add(new ColumnDefinition());

            TokenGrid.SetValue(Grid.RowProperty, 0);
            Children.Add(TokenGrid);

            DicesGrid.SetValue(Grid.RowProperty, 1);
            DicesGrid.Orientation = Orientation.Horizontal;
            Children.Add(DicesGrid);
        }

        public void AddUpgrade(CarteUI carteui){
            Upgrade.Add(carteui);
            CheckForDice(carteui);
            carteui.Margin = new Thickness(0);
            needRefresh = true;
        }
        public void CheckForDice(CarteUI carteUI)
        {
            //Check IF the carte HAS A Dice
            if(carteUI.Carte.Dés.Has){
                DiceUI dice = new DiceUI();
                dice.Carte = carteUI.Carte;
                carteUI.AttachedDice = dice;
                Dices.Add(dice);
                BackedDice.Add(dice);
            }
        }
        public void RemoveUpgrade(CarteUI carteui){
            // The card's die leaves all three lists, and the dice row is rebuilt right away
            // without waiting for Update.
            if(carteui.AttachedDice != null){
                Dices.Remove(carteui.AttachedDice);
                InGameDice.Remove(carteui.AttachedDice);
                BackedDice.Remove(carteui.AttachedDice);
                RefreshDice();
            }
            Upgrade.Remove(carteui);
            needRefresh = true;
        }
        public void AddDamage(int value)
        {
            Damage += value;
            needRefreshDamage = true;
        }
        public void AddShield(int value)
        {
            Shield += value;
            needRefreshDamage = true;
        }
        public void Refresh()
        {
            PersoGrid.Children.Clear();
            PersoGrid.RowDefinitions.Clear();
            PersoGrid.ColumnDefinitions.Clear();

            // n upgrades give 5 + n columns and 6 + n rows. The character spans the five rightmost
            // columns from row 0, and upgrade k sits k rows lower and k columns further left. With
            // two upgrades there are 7 columns and 8 rows: the character is at column 2, and the
            // upgrades are at columns 1 and 0 in rows 1 and 2.
            int colnumber = 5 + Upgrade.Count;
            int rownumber = 6 + Upgrade.Count;

            for(int i = 0; i < colnumber; i++)
            {
                PersoGrid.ColumnDefinitions.Add(new ColumnDefinition());
            }

            for (int i = 0; i < rownumber; i++)
            {
                PersoGrid.RowDefinitions.Add(new RowDefinition());
            }
            perso.SetValue(Grid.RowSpanProperty, rownumber);
            perso.SetValue(Grid.ColumnSpanProperty, 5);
            perso.SetValue(Grid.RowProperty, 0);
            perso.SetValue(Grid.ColumnProperty, colnumber - 5);
            perso.HorizontalAlignment = HorizontalAlignment.Stretch;
            perso.VerticalAlignment = VerticalAlignment.Top;
            PersoGrid.Children.Add(perso);

            int decal = 1;
            foreach(CarteUI upgrade in Upgrade){
                upgrade.SetValue(Grid.RowSpanProperty, rownumber);
                upgrade.SetValue(Grid.ColumnSpanProperty, 5);
                upgrade.SetValue(Grid.RowProperty, decal);
                upgrade.SetValue(Grid.ColumnProperty, colnumber - 5 - decal);
                upgrade.HorizontalAlignment = HorizontalAlignment.Stretch;
                upgrade.VerticalAlignment = VerticalAlignment.Top;
                // Each upgrade is inserted at the front of the children, so later upgrades draw
                // beneath earlier ones and the character stays on top.
                PersoGrid.Children.Insert(0, upgrade);
                decal++;
            }

            needRefresh = false;
        }

        private void RefreshDamage()
        {
            TokenGrid.Children.Clear();
            Grid left = new Grid();
            Grid right = new Grid();


            left.SetValue(Grid.ColumnProperty, 1);
            right.SetValue(Grid.ColumnProperty, 3);

            // Damage is drawn as tokens of three plus one token for the rest. For example, 7 gives
            // two Damage_3 tokens in columns 0 and 1 and a Damage_1 in column 2. A negative value
            // draws nothing, since the loop does not run and the remainder is negative.
            int nbCircle = Damage / 3;
            for (int i=0; i < nbCircle; i++)
            {
                left.ColumnDefinitions.Add(new ColumnDefinition());
                TokenUI circle = new TokenUI();
                circle.Type = TokenType.Damage_3;
                circle.SetValue(Grid.ColumnProperty, i);

                left.Children.Add(circle);
            }
            if (Damage % 3 == 1)
            {
                left.ColumnDefinitions.Add(new ColumnDefinition());
                TokenUI oneTK = new TokenUI();
                oneTK.Type = TokenType.Damage_1;
                oneTK.SetValue(Grid.ColumnProperty, left.ColumnDefinitions.Count-1);
                left.Children.Add(oneTK);
            }else if (Damage % 3 == 2)
            {
                left.ColumnDefinitions.Add(new ColumnDefinition());
                TokenUI twoTK = new TokenUI();
                twoTK.Type = TokenType.Damage_2;
                twoTK.SetValue(Grid.ColumnProperty, left.ColumnDefinitions.Count - 1);
                left.Children.Add(twoTK);
            }

            // One Shield token per point, each in its own column.
            for (int i = 0; i < Shield; i++)
            {
                right.ColumnDefinitions.Add(new ColumnDefinition());
                TokenUI circle = new TokenUI();
                circle.Type = TokenType.Shield;
                circle.SetValue(Grid.ColumnProperty, i);

                right.Children.Add(circle);
            }


            TokenGrid.Children.Add(left);
            TokenGrid.Children.Add(right);

            needRefreshDamage = false;
        }

        private void RefreshDice()
        {
            DicesGrid.Children.Clear();
            // Rebuilds the row from InGameDice only, so backed dice are not shown.
            foreach (DiceUI uiDice in InGameDice){
                DicesGrid.Children.Add(uiDice);
            }
        }

        public void PlayPerso(){
            // Rolls every unrolled die and appends it to the row without clearing the row.
            // BackedDice is emptied only after the loop, because a list cannot be changed while it
            // is being enumerated.
            foreach (DiceUI uiDice in BackedDice)
            {
                uiDice.Shuffle();
                DicesGrid.Children.Add(uiDice);
                InGameDice.Add(uiDice);
            }
            BackedDice.Clear();
        }
        public void PlayDice(DiceUI dui)
        {
            // Unlike PlayPerso, this moves a single die and leaves the other backed dice unrolled.
            dui.Shuffle();
            DicesGrid.Children.Add(dui);
            InGameDice.Add(dui);
            BackedDice.Remove(dui);
        }

        public void RemoveDice(DiceUI dui)
        {
            // The die goes back to BackedDice and the dice row is rebuilt without it.
            InGameDice.Remove(dui);
            BackedDice.Add(dui);
            RefreshDice();
        }

        private void KILL()
        {
            
        }

        /// <summary>
        /// Only layout and tokens are redrawn here; the dice row is drawn by PlayPerso, PlayDice,
        /// RemoveDice and RemoveUpgrade directly.
        /// </summary>
        public void Update(){
            // Each refresh clears its own flag, so calling Update again with no changes redraws
            // nothing.
            if(needRefresh) Refresh();
            if (needRefreshDamage) RefreshDamage();
        }
    }
}
