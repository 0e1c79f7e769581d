/*
 * Carries out the special effects of the blue soldier units, chosen in AIChooseEffect from each
 * unit's unitEffect string. Three effects scan the caster's column downward, from one tile below
 * it to mapMinY, with Physics2D.OverlapPoint on the Obstacle layer. Each acts on colliders whose
 * tag contains Red or Blue: one pulls the first unit found up next to the caster, one plays the
 * Death trigger on each unit over time, and one stuns each unit. The others spawn a copy above the
 * caster or refresh a unit's move and attack. Sounds, particles and unit registration go through
 * the AudioManager, ParticleManager, GameManager and AICardSystemScript singletons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnitAIEffects : MonoBehaviour
{
    public static UnitAIEffects instance;
    /// <summary>
    /// These are tag substrings; a tag containing either one counts as a unit in the column scans,
    /// and blueUnit also forms the parent object name in Soldier4Effect.
    /// </summary>
    string blueUnit = "Blue";
    string redUnit = "Red";

    void Start()
    {

    }
    void Update()
    {

    }
    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Has no body, so the BlueSoldier1 case produces no effect.
    /// </summary>
    public void Soldier1Effect()
    {
    }
    /// <summary>
    /// Pulls the first unit found below the caster in its column onto the tile directly below the
    /// caster, if that tile is clear, and then stops. Example: a caster at (2, 6) with the first
    /// unit at (2, 3) and a clear tile at (2, 5) moves that unit to (2, 5). If the tile is not
    /// clear the scan continues, but every later hit checks the same tile.
    /// </summary>
    public void Soldier2Effect(Vector2 transformPosition, float minMapY, string redOrBlue)
    {
        Debug.Log(instance.name);
        Debug.Log("AI Soldier 2 Effect");
        for (float y = transformPosition.y - 1; y >= minMapY; y--)
        {
            Vector2 newPosition = new Vector2(transformPosition.x, y);
            Collider2D unitCol = Physics2D.OverlapPoint(newPosition, LayerMask.GetMask("Obstacle"));
            if (unitCol != null)
            {
                if (unitCol.tag.Contains(redUnit) || unitCol.tag.Contains(blueUnit))
                {

                    Collider2D tileCol = Physics2D.OverlapPoint(new Vector2(transformPosition.x, transformPosition.y - 1), LayerMask.GetMask("Tiles"));
                    if (tileCol != null)
                    {
                        Tile tile = tileCol.GetComponent<Tile>();
                        if (tile.IsClear())
                        {
                            AudioManager.instance.PlaySFX(AudioManager.instance.artemisPullSound);
                            Instantiate(ParticleManager.instance.pullParticle, newPosition, Quaternion.identity);
                            Instantiate(ParticleManager.instance.pullParticle, tile.transform.position, Quaternion.identity);
                            // The transform is set directly, so no Move call or movement rule
                            // applies to the pulled unit.
                            unitCol.gameObject.transform.position = new Vector2(transformPosition.x, transformPosition.y - 1);
                            Debug.Log(unitCol.gameObject.transform.position);
                            return;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Has an effect only when run through StartCoroutine, as AIChooseEffect does. The sound plays
    /// once, then each cell below gets a particle every 0.2 seconds and any unit there gets the
    /// Death trigger. A caster at y 5 with mapMinY 0 covers rows 4 to 0 in about one second.
    /// </summary>
    public IEnumerator Soldier3Effect(Vector2 transformPosition, float mapMinY)
    {
        AudioManager.instance.PlaySFX(AudioManager.instance.onDeathDestroyAllSound);

        for (float y = transformPosition.y - 1; y >= mapMinY; y--)
        {
            Vector2 currentPos = new Vector2(transformPosition.x, y);
            yield return new WaitForSeconds(0.2f);
            Instantiate(ParticleManager.instance.onDestroyMinionParticle, currentPos, Quaternion.identity);

            Collider2D col = Physics2D.OverlapPoint(currentPos, LayerMask.GetMask("Obstacle"));
            if (col != null)
            {
                Unit unit = col.GetComponent<Unit>();
                if (col.tag.Contains(redUnit) || col.tag.Contains(blueUnit))
                {
                    unit.animatorUnit.SetTrigger("Death");
                }
            }
        }
    }
    /// <summary>
    /// Spawns the copy only when the tile directly above the caster is clear. Both action flags are
    /// set so the copy cannot act this turn. UnitAI.AddDeathSpawnedUnitsToTheList later picks the
    /// copy up from GameManager.blueUnitsList.
    /// </summary>
    public void Soldier4Effect(Vector2 transformPosition, GameObject prefabOfUnitToSpawn)
    {

        Debug.Log("AI Soldier4Effect");
        Collider2D col = Physics2D.OverlapPoint(new Vector2(transformPosition.x, transformPosition.y + 1), LayerMask.GetMask("Tiles"));
        if (col != null)
        {
            Debug.Log("AI Collider is not null");
            Tile tile = col.GetComponent<Tile>();
            if (tile.IsClear())
            {
                Debug.Log("AI Tile is clear");
                GameObject tempUnitForCopy = Instantiate(prefabOfUnitToSpawn, new Vector3(tile.transform.position.x, tile.transform.position.y, 0), Quaternion.identity);
                Instantiate(ParticleManager.instance.philosopherDeathSpawnParticle, tempUnitForCopy.transform.position, Quaternion.identity);
                Unit unitForCopy = tempUnitForCopy.GetComponent<Unit>();
                unitForCopy.hasMoved = true;
                unitForCopy.hasAttacked = true;
                UnitsPanel.UpdateThisUnitsPanel(unitForCopy);
                GameManager.instance.blueUnitsList.Add(unitForCopy);
                // Requires an active object named BluePlayer in the scene, since the result of
                // GameObject.Find is used without a check.
                tempUnitForCopy.transform.parent = GameObject.Find(blueUnit + "Player").transform;
                AICardSystemScript.instance.blueUnits.Add(unitForCopy);
            }
        }
    }

    /// <summary>
    /// Gives a unit one extra action. With movedTimes 0, the flags are cleared and the counter
    /// becomes 1; the next call resets it to 0 and marks the unit as having moved and attacked.
    /// </summary>
    public void Soldier5Effect(Unit unit)
    {
        if (unit.movedTimes < 1)
        {
            unit.hasMoved = false;
            unit.hasAttacked = false;
            GameManager.instance.selectedUnit = null;
            unit.movedTimes++;
        }
        else
        {
            unit.movedTimes = 0;
            unit.hasMoved = true;
            unit.hasAttacked = true;
        }
    }

    /// <summary>
    /// Unlike Soldier2Effect, this does not stop at the first hit: every unit below the caster in
    /// its column is stunned until five turns after the current one, so currentTurn 3 sets
    /// turnToEndStun to 8.
    /// </summary>
    public void Soldier6Effect(Vector2 transformPosition, float mapMinY)
    {

        for (float y = transformPosition.y - 1; y >= mapMinY; y--)
        {
            Collider2D col = Physics2D.OverlapPoint(new Vector2(transformPosition.x, y), LayerMask.GetMask("Obstacle"));
            if (col != null && col.GetComponent<Unit>() != null)
            {
                Unit unit = col.GetComponent<Unit>();
                if (col.tag.Contains(redUnit) || col.tag.Contains(blueUnit))
                {
                    Instantiate(ParticleManager.instance.stunParticle, unit.transform.position, Quaternion.identity);
                    unit.isStuned = true;
                    unit.turnToEndStun = GameManager.instance.currentTurn + 5;
                }
            }
        }
    }

    /// <summary>
    /// Matches unitEffect exactly and case-sensitively; any other string, including null, reaches
    /// the default case and only logs. Soldier2Effect receives redUnit as its colour argument.
    /// </summary>
    public void AIChooseEffect(Unit unit)
    {
        switch (unit.unitEffect)
        {
            case "BlueSoldier1":
                Soldier1Effect();
                break;
            case "BlueSoldier2":
                Soldier2Effect(unit.transform.position, GameManager.instance.mapMinY, redUnit);
                break;
            case "BlueSoldier3":
                StartCoroutine(Soldier3Effect(unit.transform.position, GameManager.instance.mapMinY));
                break;
            case "BlueSoldier4":
                Soldier4Effect(unit.transform.position, unit.prefabUnitSpawnOnDeath);
                break;
            case "BlueSoldier5":
                Soldier5Effect(unit);
                break;
            case "BlueSoldier6":
                Soldier6Effect(unit.transform.position, GameManager.instance.mapMinY);
                break;
            default:
                Debug.Log("This unit doesn't have effect");
                break;
        }
    }

}
