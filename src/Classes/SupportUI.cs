using System.Collections.Generic;
using System.Windows.Controls;

namespace Star_Wars_Destiny.Classes
{
    public class SupportUI:Grid
    {
        private CarteUI perso;
        public CarteUI Perso{
            get { return perso; }
            set{
                perso = value;
                Refresh();
            }
        }
        public List<CarteUI> Upgrade = new List<CarteUI>();

        /// <summary>
        /// A fixed 5 by 5 grid; each card spans 2 by 2, so with the character in column 3 three
        /// upgrades fan out to the left, and any further upgrade stays in column 0.
        /// </summary>
        public SupportUI(){
            RowDefinitions.Add(new RowDefinition());
            RowDefinitions.Add(new RowDefinition());
            RowDefinitions.Add(new RowDefinition());
            RowDefinitions.Add(new RowDefinition());
            RowDefinitions.Add(new RowDefinition());

            ColumnDefinitions.Add(new ColumnDefinition());
            ColumnDefinitions.Add(new ColumnDefinition());
            ColumnDefinitions.Add(new ColumnDefinition());
            ColumnDefinitions.Add(new ColumnDefinition());
            ColumnDefinitions.Add(new ColumnDefinition());
        }

        public void AddUpgrade(CarteUI carteui)
        {
            Upgrade.Add(carteui);
            Refresh();
        }

        public void RemoveUpgrade(CarteUI carteui)
        {
            Upgrade.Remove(carteui);
            Refresh();
        }

        private void Refresh()
        {
            Children.Clear();
            // Perso must be set before the first AddUpgrade or RemoveUpgrade, since Refresh uses
            // it without a null check.
            perso.SetValue(Grid.RowSpanProperty, 2);
            perso.SetValue(Grid.ColumnSpanProperty, 2);
            perso.SetValue(Grid.RowProperty, 0);
            perso.SetValue(Grid.ColumnProperty, 3);
            Children.Add(perso);

            int decal = 1;
            foreach (CarteUI upgrade in Upgrade)
            {
                upgrade.SetValue(Grid.RowSpanProperty, 2);
                upgrade.SetValue(Grid.ColumnSpanProperty, 2);
                upgrade.SetValue(Grid.RowProperty, decal);
                // Each upgrade is offset one row down and one column left, down to column 0, and
                // inserted first so it draws beneath the earlier ones.
                upgrade.SetValue(Grid.ColumnProperty, System.Math.Max(0, 3 - decal));
                Children.Insert(0, upgrade);
                decal++;
            }
        }

    }
}
