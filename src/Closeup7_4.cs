/*
 * Runs two sliding-tile rows that stay locked until a piece is dropped on the slot target. Each
 * array is ordered by board position. When a tile snaps, the tile already at that spot is moved to
 * the dragged tile's old spot and the array is reordered to match. The row is solved when the tile
 * ids read, in position order, the same as its fixed combo. A solved row fades its lamp cover out,
 * and an unsolved row fades it back in. Completion needs both rows and is checked after every snap
 * and after a skip.
 */
using System.Linq;
using UnityEngine;

public class Closeup7_4 : Closeup
{
    public static Closeup7_4 instance;
    public TileSlider[] tiles1;
    public TileSlider[] tiles2;
    public GameObject tilesDown;
    public GameObject metal;
    public GameObject unactiveButton;
    public GameObject unactiveButton2;
    public GameObject sparks;
    bool leftPuzzleSolved;
    bool rightPuzzleSolved;


    /// <summary>
    /// Rises by one after each swap, so the tiles from the latest swap draw above those from
    /// earlier swaps.
    /// </summary>
    public int currentSortingLayer = 5;
    readonly int[] tile1Combo = { 5, 2, 4, 3, 1 };
    readonly int[] tile2Combo = { 1, 4, 5, 2, 3 };

    public override void Init()
    {
        instance = this;

        // Only the first row is disabled here. PutInPuzzlePiece enables both rows.
        EnableTiles(tiles1, false);

        foreach (var t in tiles1)
        {
            t.main = this;
        }

        foreach (var t in tiles2)
        {
            t.main = this;
        }
    }

    public override void ComponentAction(BaseComponent component, float value, string action = "")
    {
        if (component.gameObject.name == "slotTarget")
        {
            component.Enable(false);
            component.gameObject.SetActive(false);
            PutInPuzzlePiece();
        }
    }

    void PutInPuzzlePiece()
    {
        level.CloseupAction("puzzlePiecePlaced");
        Sounds.instance.Play("MechSound3");
        sparks.SetActive(false);
        tilesDown.SetActive(true);
        metal.SetActive(true);
        // Skipping becomes possible only after the piece is placed.
        canSkip = true;
        EnableTiles(tiles2, true);
        EnableTiles(tiles1, true);
    }

    public void Snapped(TileSlider tileSlider, int stack)
    {
        // A stack value of 0 means the first row and 1 means the second. Any other value only runs
        // CheckPuzzle.
        if (stack == 0)
        {
            SwapTiles(tileSlider, tiles1);
            leftPuzzleSolved = TilesSolved(tiles1, tile1Combo);
            if (leftPuzzleSolved) LightLamp(unactiveButton);
            else LeanTween.alpha(unactiveButton, 1f, 0.3f);
        }
        else if (stack == 1)
        {
            SwapTiles(tileSlider, tiles2);
            rightPuzzleSolved = TilesSolved(tiles2, tile2Combo);
            if (rightPuzzleSolved) LightLamp(unactiveButton2);
            else LeanTween.alpha(unactiveButton2, 1f, 0.3f);
        }
        CheckPuzzle();
    }

    private void LightLamp(GameObject lamp)
    {
        Sounds.instance.Play("ElectricPulse");
        LeanTween.alpha(lamp, 0, 0.3f);
    }

    private void SwapTiles(TileSlider tileSlider, TileSlider[] tiles)
    {
        // Example: the tile moves from old position 1 to position 3. The tile at index 3 gets
        // position 1 and old position 3. It is stored at index 1, and the dragged tile is stored
        // at index 3.
        var newTile = tiles[tileSlider.position];
        newTile.position = tileSlider.oldPosition;
        newTile.oldPosition = tileSlider.position;
        tiles[newTile.position] = newTile;
        tiles[newTile.oldPosition] = tileSlider;

        // The displaced tile draws one order above the dragged tile, which is set to
        // currentSortingLayer minus 2 below.
        tiles[newTile.position].GetComponent<SpriteRenderer>().sortingOrder = currentSortingLayer-1;
        foreach (var t in tiles)
        {
            if (t != tileSlider && t != tiles[newTile.position])
                continue;
            tileSlider.GetComponent<SpriteRenderer>().sortingOrder = currentSortingLayer - 2;
        }

        // Only the displaced tile is moved here. The dragged tile has already snapped to its new
        // spot.
        tiles[newTile.position].SetPosition(tileSlider.snapPositions[newTile.position]);
        currentSortingLayer++;
    }

    void EnableTiles(TileSlider[] tiles, bool flag)
    {
        foreach (var tile in tiles)
        {
            tile.Enable(flag);
        }
    }

    public void CheckPuzzle()
    {
        if (leftPuzzleSolved && rightPuzzleSolved)
        {
            OnComplete();
            EnableTiles(tiles1, false);
            EnableTiles(tiles2, false);
            level.CloseupAction("WirePuzzleComplete");
        }
    }

    private bool TilesSolved(TileSlider[] tiles, int[] combo)
    {
        // Collects the tiles whose id differs from the combo at the same index. The row is solved
        // when there are none.
        var result = tiles.Where((t, i) => t.id != combo[i]).ToArray();
        return result.Length <= 0;
    }

    public override void SkipPuzzle()
    {
        base.SkipPuzzle();
        EnableTiles(tiles1, false);
        EnableTiles(tiles2, false);
        Invoke("FinishPuzzle", 0.8f);
    }

    private void FinishPuzzle()
    {
        foreach (var t in tiles1)
        {
            // Each tile is placed at the snap position of its id's index in the combo. Only the
            // positions are changed, not the array order.
            var index = System.Array.IndexOf(tile1Combo, t.id);
            t.SetPosition(t.snapPositions[index]);
        }
        foreach (var t in tiles2)
        {
            var index = System.Array.IndexOf(tile2Combo, t.id);
            t.SetPosition(t.snapPositions[index]);
        }

        LightLamp(unactiveButton);
        LightLamp(unactiveButton2);
        // The flags are set directly, so CheckPuzzle completes the puzzle without re-reading the
        // tiles.
        leftPuzzleSolved = true;
        rightPuzzleSolved = true;
        CheckPuzzle();
    }
}
