/*
 * Shows a damage sprite picked by amount, then destroys its own object after lifetime seconds.
 */
using UnityEngine;
using UnityEngine.UI;


public class DamageIcon : MonoBehaviour
{
	public Sprite[] damageSprites;
	public float lifetime;

	private void Start()
	{
		Invoke("Destruction", lifetime);
	}

	public void Setup(double damage)
	{
		// Damage 1 selects element 0; fractional damage truncates, so 2.7 picks element 1.
		GetComponent<SpriteRenderer>().sprite = damageSprites[(int)damage - 1];
	}

	private void Destruction()
	{
		Destroy(gameObject);
	}
}
