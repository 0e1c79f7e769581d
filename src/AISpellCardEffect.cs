/*
 * The enemy's buff spells. OnPlay picks a random blue unit and matches the card name to choose a
 * health or attack buff. Both buffs pay the card's cost from the blue building's health and from
 * aiMana, and then set useableCardUsed, which AIUseCard checks before it discards the card.
 */
using UnityEngine;

public class AISpellCardEffect : AICardEffectParent
{
    private void Start()
    {
     
    }

    public override void OnPlay()
    {
        Debug.Log("We are playing the AISpellCardEffect");

        AICardSystemScript aiCardSystem = FindObjectOfType<GameManager>().GetComponent<AICardSystemScript>();
        AICardUsageSystem aicus = FindObjectOfType<AICardUsageSystem>().GetComponent<AICardUsageSystem>();

        CardObject cardObject = aicus.aiSelectedCard.GetComponent<CardDisplay>().card;
        AIUseableCard aiUseableCard = aicus.aiSelectedCard.GetComponent<AIUseableCard>();

        // Random.Range with integers excludes the upper bound, so the index is valid whenever the
        // list is not empty. With an empty list it yields 0, and the check below stops it being
        // used.
        int randomUnit = Random.Range(0, aiCardSystem.blueUnits.Count);

        if(aiCardSystem.blueUnits.Count > 0)
        {
            //Gets random unit from blue units list.
            Unit randomUnitFromAIList = aiCardSystem.blueUnits[randomUnit];

            // Card names other than these two do nothing and leave the card unused.
            if (cardObject.cardName.Equals("Health Assignment"))
            {
                BuffHealth(randomUnitFromAIList, aiUseableCard, cardObject, GameManager.instance);                
            }
            else if (cardObject.cardName.Equals("Attack Assignment"))
            {
                BuffAttack(randomUnitFromAIList, aiUseableCard, cardObject, GameManager.instance);
            }
        }
    }

    /// <summary>
    /// Example: with manaCost 2 and building health 20, the building drops to 18, aiMana drops by 2
    /// and the target unit gains 3 health.
    /// </summary>
    public void BuffHealth(Unit unit, AIUseableCard aiUseableCard, CardObject currentCardObject, GameManager gm)
    {
        Unit blueBuilding = GameObject.FindGameObjectWithTag("BlueBuilding").GetComponent<Unit>();
        Building blueBuildingComp = GameObject.FindGameObjectWithTag("BlueBuilding").GetComponent<Building>();

        DamageIcon damageIcon = Instantiate(GameManager.instance.blueBuilding.damageIcon,
            GameManager.instance.blueBuilding.transform.position, Quaternion.identity);
        damageIcon.Setup(currentCardObject.manaCost);
        // The cost is taken from the building's Unit health, then the building display, the units
        // panel and the mana panel are refreshed to match.
        blueBuilding.health -= currentCardObject.manaCost;
        blueBuildingComp.UpdateBuildingHealthOnChange(blueBuilding);
        UnitsPanel.UpdateThisUnitsPanel(blueBuilding);
        gm.aiMana -= currentCardObject.manaCost;
        gm.UpdateAIManaPanel();

        unit.health += 3;

        //Play SFX
        AudioManager.instance.PlaySFX(AudioManager.instance.buffHealthSound);

        //Instantiate and play particle here.
        Instantiate(ParticleManager.instance.healBuffParticle, unit.transform.position, Quaternion.identity);

        UnitsPanel.UpdateThisUnitsPanel(unit);

        Debug.Log("AI Buff health");

        // Setting this tells AIUseCard that the card can be moved to the graveyard.
        aiUseableCard.useableCardUsed = true;
    }

    /// <summary>
    /// Pays the cost in the same way as BuffHealth, but adds 2 attack damage to the target unit.
    /// </summary>
    public void BuffAttack(Unit unit, AIUseableCard aiUseableCard, CardObject currentCardObject, GameManager gm)
    {
        Unit blueBuilding = GameObject.FindGameObjectWithTag("BlueBuilding").GetComponent<Unit>();
        Building blueBuildingComp = GameObject.FindGameObjectWithTag("BlueBuilding").GetComponent<Building>();

        DamageIcon damageIcon = Instantiate(GameManager.instance.blueBuilding.damageIcon,
            GameManager.instance.blueBuilding.transform.position, Quaternion.identity);
        damageIcon.Setup(currentCardObject.manaCost);
        blueBuilding.health -= currentCardObject.manaCost;
        blueBuildingComp.UpdateBuildingHealthOnChange(blueBuilding);
        UnitsPanel.UpdateThisUnitsPanel(blueBuilding);
        gm.aiMana -= currentCardObject.manaCost;
        gm.UpdateAIManaPanel();

        unit.attackDamage += 2;

        //Play SFX
        AudioManager.instance.PlaySFX(AudioManager.instance.buffAttackSound);

        //Instantiate and play particle here.
        Instantiate(ParticleManager.instance.attackBuffParticle, unit.transform.position, Quaternion.identity);

        UnitsPanel.UpdateThisUnitsPanel(unit);

        Debug.Log("AI Buff Attack");

        // Setting this tells AIUseCard that the card can be moved to the graveyard.
        aiUseableCard.useableCardUsed = true;
    }
}
