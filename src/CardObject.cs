/*
 * Card data asset, created from the editor's Create menu, holding shared display fields plus spell
 * targeting and unit-only stats and prefab.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Card", menuName = "Card")]
public class CardObject : ScriptableObject
{
    public GameObject cardEffect;
    public int manaCost;
    public string cardName;
    public CardType cardType;
    public string description;
    public Sprite cardImage;
    public Sprite artwork;
    [Header("For Spell Targeting")]
    public CardTarget cardTarget;
    [Header("For units only")]
    public int attack;
    public int movement;
    public int health;
    public GameObject unitPrefab;
}
