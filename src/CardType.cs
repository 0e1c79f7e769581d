/// <summary>
/// Distinguishes spell cards from unit cards by fixed integer values.
/// </summary>
public enum CardType
{
    spell = 0,
    unit = 1
}
