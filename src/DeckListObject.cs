/*
 * Asset, creatable from the editor menu, that exposes its serialized card list through a
 * getter-only Deck property.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "New Deck", menuName = "Deck")]
public class DeckListObject : ScriptableObject
{
    [SerializeField] List<CardObject> deck;
    public List<CardObject> Deck
	{
        get { return deck; }
	}
}
