/*
 * A board tile that keeps its occupant and highlight state. It shows a random sprite, sets the
 * highlight animator parameter to 1 for on and 2 for off, and tracks move targets (isWalkable) and
 * spawn targets (isSpawnable). Clicking a walkable tile moves the selected unit. Move highlights
 * are also added to UnitAI's highlightedTiles, and static helpers reset every tile in the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tile : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    public Sprite[] tileGraphics;
    public LayerMask obstacleLayer;

    [Header("For MINMAX")]
    private Vector2 _position = Vector2.zero;

    [Header("Highlighted Color - NOT USED")]
    public Color highlightedColor;
    public Color highlightedEffectColor;

    [Header("Highlighted Sprites")]
    public Sprite normalTileSprite;
    public Sprite highlightedSprite;

    [Header("Highlight Sprite Renderer")]
    public SpriteRenderer childSpriteRenderer;
    public Animator tileAnimator;

    [Header("Bools Checks")]
    public bool isWalkable;

    public bool isSpawnable;

    private GameManager gm;

    public Vector2 Position
    {
        get { return _position; }
    }

    private Unit _currentUnit;
    public Unit CurrentUnit
    {
        get { return _currentUnit; }
        set { _currentUnit = value; }
    }

    /// <summary>
    /// Stores grid coordinates. On rows -3, -2, 2 and 3 it takes the occupant's Unit from a
    /// GameObject named "x y", such as "1 -2".
    /// </summary>
    public Tile(int x, int y)
    {
        _position.x = x;
        _position.y = y;

        if(y == -3 || y == -2 || y == 2 || y == 3)
        {
            _currentUnit = GameObject.Find(x.ToString() + " " + y.ToString()).GetComponent<Unit>();
        }   
    }

    /// <summary>
    /// Replaces the occupant directly, the same as CurrentUnit's setter.
    /// </summary>
    public void SwapFakeUnits(Unit newUnit)
    {
        _currentUnit = newUnit;
    }

    void Start()
    {        
        gm = FindObjectOfType<GameManager>();

        spriteRenderer = GetComponent<SpriteRenderer>();

        // Random.Range with int bounds excludes the maximum, so any sprite can be chosen;
        // tileGraphics must be non-empty.
        int randomIndex = Random.Range(0, tileGraphics.Length);

        spriteRenderer.sprite = tileGraphics[randomIndex];
    }


    /// <summary>
    /// A tile is clear when no obstacleLayer collider covers its centre point.
    /// </summary>
    public bool IsClear()
    {
        Collider2D obstacle = Physics2D.OverlapPoint(transform.position, obstacleLayer);

        if (obstacle != null)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Adds this tile to UnitAI's highlightedTiles without a duplicate check, so a second highlight
    /// adds it twice until ResetTiles clears the list.
    /// </summary>
    public void Highlight()
    {
        tileAnimator.SetInteger("highlightAnimation", 1);
        isWalkable = true;
        UnitAI.instance.highlightedTiles.Add(this);
        
    }

    public void HighlightTilesWithUnits()
    {
        tileAnimator.SetInteger("highlightAnimation", 1);
    }

    public void ResetHighlightedTiles()
    {
        tileAnimator.SetInteger("highlightAnimation", 2);
    }

    /// <summary>
    /// Sets isSpawnable but not isWalkable. Move and spawn highlights share the animator value 1,
    /// so they look the same.
    /// </summary>
    public void HighlightTilesWhereToSpawn()
    {
        tileAnimator.SetInteger("highlightAnimation", 1);
        isSpawnable = true;
    }

    /// <summary>
    /// Clears UnitAI's whole highlightedSpawnableTiles list, not only this tile's entry;
    /// ResetTilesWhereToSpawn repeats this for each tile.
    /// </summary>
    public void ResetHighlightedSpawnableTiles()
    {
        tileAnimator.SetInteger("highlightAnimation", 2);
        isSpawnable = false;
        UnitAI.instance.highlightedSpawnableTiles.Clear();
    }


    /// <summary>
    /// Removes the move highlight and leaves isSpawnable unchanged.
    /// </summary>
    public void Reset()
    {
        tileAnimator.SetInteger("highlightAnimation", 2);
        isWalkable = false;
    }

    /// <summary>
    /// Moves the selected unit to this tile's world position, but only if this tile is highlighted
    /// as walkable.
    /// </summary>
    private void OnMouseDown()
    {
        if(isWalkable == true && gm.selectedUnit != null)
        {
            gm.selectedUnit.Move(transform.position);
        }
    }

    /// <summary>
    /// Resets every tile and empties UnitAI's highlightedTiles; EndTurn calls this each turn.
    /// </summary>
    public static void ResetTiles()
    {
        Tile[] allTiles = FindObjectsOfType<Tile>();
        foreach (Tile tile in allTiles)
        {
            tile.Reset();
        }
        if(UnitAI.instance.highlightedTiles.Count > 0)
        {
            UnitAI.instance.highlightedTiles.Clear();
        }
    }
    
    /// <summary>
    /// Clears the selection and resets only walkable tiles, leaving UnitAI's highlightedTiles as it
    /// is.
    /// </summary>
    public static void ResetSelectedUnitHighlightedTiles()
    {
        GameManager.instance.selectedUnit = null;
        Tile[] allTiles = FindObjectsOfType<Tile>();
        foreach (Tile tile in allTiles)
        {
            if (tile.isWalkable)
            {
                tile.Reset();
            }            
        }
    }

    public static void ResetTilesWhereToSpawn()
    {
        Tile[] allTiles = FindObjectsOfType<Tile>();
        foreach (Tile tile in allTiles)
        {
            tile.ResetHighlightedSpawnableTiles();
        }
    }

    /// <summary>
    /// Visual reset only: isWalkable and isSpawnable keep their values.
    /// </summary>
    public static void ResetTilesWithUnits()
    {
        Tile[] allTiles = FindObjectsOfType<Tile>();
        foreach (Tile tile in allTiles)
        {
            tile.ResetHighlightedTiles();
        }
    }
}
