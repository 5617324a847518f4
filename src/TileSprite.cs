/*
 * On Awake, covers this sprite's scaled bounds with unscaled copies of its sprite as child
 * objects, then disables the original renderer so only the tiles show.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class TileSprite : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();

        int sortingOrder = spriteRenderer.sortingOrder;

        // The unscaled size of one tile. For example, bounds 6 units wide at x scale 3 give tiles
        // 2 units wide.
        Vector2 spriteSize = new Vector2(spriteRenderer.bounds.size.x / Mathf.Abs(transform.localScale.x),
                                         spriteRenderer.bounds.size.y / Mathf.Abs(transform.localScale.y));

        // A temporary template with the same sprite and sorting order; it is cloned for each tile
        // and destroyed afterwards.
        GameObject tileHolder = new GameObject();
        SpriteRenderer holderRenderer = tileHolder.AddComponent<SpriteRenderer>();
        tileHolder.transform.position = transform.position;

        holderRenderer.sortingOrder = sortingOrder;
        holderRenderer.sprite = spriteRenderer.sprite;

        int yLoops = 0;
        // Tiles are added while index × tile size is below the rounded bound, which is at least 1.
        // For example, bound 6.4 rounds to 6, and with tile width 2 that gives columns 0, 1 and 2.
        for (int yBounds = (int)(Mathf.Max(1f, Mathf.Round(spriteRenderer.bounds.size.y))); yLoops * spriteSize.y < yBounds; yLoops ++)
        {
            int xLoops = 0;
            for (int xBounds = (int)(Mathf.Max(1f, Mathf.Round(spriteRenderer.bounds.size.x))); xLoops * spriteSize.x < xBounds; xLoops ++)
            {
                GameObject newTile = Instantiate(tileHolder) as GameObject;
                // Offsets are subtracted, so tiles extend left and down from this object's
                // position.
                newTile.transform.position = transform.position - new Vector3(spriteSize.x * xLoops, spriteSize.y * yLoops, 0);
                newTile.transform.parent = this.transform;
            }
        }

        Destroy(tileHolder);
        // The tiles stay visible after the original renderer is disabled.
        spriteRenderer.enabled = false; 
        
    }
}
