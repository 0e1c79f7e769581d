/// <summary>
/// Target categories for a card: player units, enemy units, both, or a global spell.
/// </summary>
public enum CardTarget
{
    playerUnits = 0,
    enemyUnits = 1,
    enemyAndPlayerUnits = 2,
    globalSpell = 3
}
