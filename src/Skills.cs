/// <summary>
/// Eight skill kinds, numbered zero (Agility) to seven (Armor) in declaration order.
/// </summary>
public enum Skills
{
    Agility,
    Accuracy,
    Sailing,
    CritRate,
    Repair,
    Luck,
    Charisma,
    Armor
}
