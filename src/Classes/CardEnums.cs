/*
 * Enumerations for the state of a card or token: which side shows, rotation in four steps,
 * affiliation, colour, rarity, type and token kind. Each member has an explicit int value. Code
 * that casts integers to and from these enums, such as the deck XML storing Faction, depends on
 * these numbers.
 */
namespace Star_Wars_Destiny.Classes
{

    public enum CardFace : int
    {
        Back = 0,
        Face = 1
    }


    public enum CardOrientation : int
    {
        Top = 0,
        Right = 1,
        Down = 2,
        Left = 3
    }


    public enum Card_Affiliation : int
    {
        Villain = 0,
        Neutral = 1,
        Hero = 2,
    }


    public enum Card_Couleur : int
    {
        Command = 0,
        Force = 1,
        General = 2,
        Rogue = 3,
        None = 4
    }


    public enum Card_Rarity : int
    {
        Legendary = 0,
        Rare = 1,
        Starter = 2,
        Common = 3,
        Uncommon = 4
    }


    public enum Card_Type : int
    {
        Personnage = 0,
        Soutien = 1,
        Amélioration = 2,
        Evenement = 3,
        Champ_Bataille = 4,
        Plot = 5,
        None = 6,
        Downgrade = 7
    }


    public enum TokenType : int
    {
        Ressource = 0,
        Damage_1 = 1,
        Damage_2 = 2,
        Damage_3 = 3,
        Shield = 4
    }
}
