/*
 * Sliding block puzzle with a rotating wheel. An occupancy grid indexed [x,y] tracks tiles, where
 * 1 means blocked or occupied. Picking up a block frees its tile and computes its slide limits
 * from free tiles. Releasing it snaps the block to the nearest tile, and PutBlockOnTile occupies
 * that tile and re-checks the result. The wheel carries a block between tiles (1,1) and (2,2), and
 * busy blocks pickups until its rotation ends. The puzzle is solved when each block i sits upright
 * on tile (i,0).
 */
using UnityEngine;

public class Closeup10_8 : Closeup {

	public static Closeup10_8 instance;
	public Block[] blocks;
	public GameObject wheel, element;

	/// <summary>
	/// Because the grid is indexed [x,y], each brace row here is a column. The free tiles are the
	/// whole top row, tile (1,1) and the whole x=3 column.
	/// </summary>
	int[,] grid = new int[,] {
		{0,1,1,1},
		{0,0,1,1},
		{0,1,1,1},
		{0,0,0,0}
	};
	/// <summary>
	/// World position of tile (0,0); each row lies gridSize lower in y.
	/// </summary>
	Vector2 gridStart = new Vector2(-2.634554f, 1.975f);
	Vector2 gridSize = new Vector2(1.41f, 1.41f);
	int wheelState;
	public bool busy;

	public Vector2 topWheelTile = new Vector2(1, 1);
	public Vector2 bottomWheelTile = new Vector2(2, 2);
	public Block blockInWheel;

	public override void Init () {
		instance = this;
		EnablePieces(false);
		ResetPuzzle();
	}

	public Vector3 GetTilePosition(Vector2 tile){
		float modX = 0f;
		float modY = 0f;

		// For example, tile (2,1) gives x = -2.634554 + 2.82 = 0.185446 and y = 1.975 - 1.41 =
		// 0.565.
		Vector3 tilePosition = new Vector3(gridStart.x + tile.x * gridSize.x + modX, gridStart.y - tile.y * gridSize.y + modY, 0);
		return tilePosition;
	}

	public void PutBlockOnTile(Block block, Vector2 tile, bool instant = true){
		Vector3 tilePosition = GetTilePosition(tile);
		block.SetOnTile(tile, tilePosition, instant);
		// Only the new tile is marked; PickUpBlock already freed the old one.
		grid[(int)tile.x, (int)tile.y] = 1;

		if(tile.x == topWheelTile.x && tile.y == topWheelTile.y || tile.x == bottomWheelTile.x && tile.y == bottomWheelTile.y){
			// A block on either wheel tile becomes a child of the wheel so that it turns with it.
			block.gameObject.transform.SetParent(wheel.transform);
			blockInWheel = block;
		}

		UpdateResult();
	}

	void UpdateResult(){
		bool correct = true;
		// Reads blocks 0 to 3, so the array needs at least four entries.
		for(int i=0; i<4; i++){
			if(blocks[i].tile.x == i && blocks[i].tile.y == 0){
				// Rounding lets a z rotation of 359.6 count as 0; a rotation of 270 fails.
				if(Mathf.RoundToInt(blocks[i].gameObject.transform.rotation.eulerAngles.z) % 360 == 0){
					blocks[i].ChangeState(true);
					continue;
				}
			}

			blocks[i].ChangeState(false);
			correct = false;
		}
		// The isComplete check makes completion fire only once.
		if(correct && !isComplete){
			PuzzleComplete();
		}
	}

	public bool PickUpBlock(Block block){
		if(busy) return false;

		Sounds.instance.Play("ButtonBright", 0.4f, true, false);

		if(block == blockInWheel){
			blockInWheel = null;
			block.gameObject.transform.SetParent(transform);
		}
		// Freeing the tile first lets the limit scan below treat the block's own tile as empty.
		grid[(int)block.tile.x, (int)block.tile.y] = 0;
		UpdateBlockLimits(block);
		
		return true;
	}

	public void UpdateBlockLimits(Block block){
		float[] limits = new float[]{gridStart.x, gridStart.y, gridStart.x + 3 * gridSize.x, gridStart.y - 3 * gridSize.y};

		Vector3 blockPosition = GetTilePosition(block.tile);
		int left = 0;
		// Counts free tiles leftward, stopping at the edge or at an occupied tile. For example, a
		// block at (3,0) with (2,0) free and (1,0) taken gives left = 1, so min x is one tile to
		// the left.
		for(int i=1; i < 4; i++){
			if(block.tile.x - i < 0 || grid[(int)block.tile.x - i, (int)block.tile.y] == 1){
				break;
			}
			left++;
		}

		int right = 0;
		for(int i=1; i < 4; i++){
			if(block.tile.x + i > 3 || grid[(int)block.tile.x + i, (int)block.tile.y] == 1){
				break;
			}
			right++;
		}

		int down = 0;
		for(int i=1; i < 4; i++){
 			if(block.tile.y + i > 3 || grid[(int)block.tile.x, (int)block.tile.y + i] == 1){
				break;
			}
			down++;
		}

		int up = 0;
		for(int i=1; i < 4; i++){
 			if(block.tile.y - i < 0 || grid[(int)block.tile.x, (int)block.tile.y - i] == 1){
				break;
			}
			up++;
		}

		//min x
		limits[0] = blockPosition.x - left * gridSize.x;
		//max y
		limits[1] = blockPosition.y + up * gridSize.y;
		//max x
		limits[2] = blockPosition.x + right * gridSize.x;
		//min y
		limits[3] = blockPosition.y - down * gridSize.y;

		block.SetLimits(limits);
	}

	public void SnapBlock(Block block){
		float modX = block.position.x - gridStart.x;
		float modY = block.position.y - gridStart.y;
		// Abs is used because rows grow downward. For example, position (0.2, 0.5) gives 2.83/1.41
		// ≈ 2.007, rounded to 2, and 1.475/1.41 ≈ 1.046, rounded to 1, which is tile (2,1).
		Vector2 tile = new Vector2(Mathf.Round(modX/gridSize.x), Mathf.Round(System.Math.Abs(modY)/gridSize.y));
		PutBlockOnTile(block, tile, false);
	}

	public override void Tapped(string tapId){
		switch(tapId)
		{
			case "wheel":
				// Taps on the wheel are ignored while it is turning.
				if(!busy) ToggleWheel();
				break;
			case "reset":
				ResetPuzzle();
				break;
		}
	}

	public void EnableRotation(){
		// Runs when the wheel tween ends and lets the carried block follow its target again.
		busy = false;
		if(blockInWheel != null) blockInWheel.updatePosition = true;
	}

	void ToggleWheel(){
		if(wheelState == 0){
			wheelState = 1;
			LeanTween.rotateZ(wheel, -90f, 0.3f).setOnComplete(EnableRotation).setEaseInOutQuad();
			// After turning to state 1, the top tile counts as blocked, and a carried block takes
			// the bottom tile, which stays free otherwise.
			grid[(int)topWheelTile.x, (int)topWheelTile.y] = 1;
			if(blockInWheel != null){
				// The move is not instant, so only the block's target tile changes; the wheel's
				// rotation moves it visually.
				blockInWheel.SetOnTile(bottomWheelTile, GetTilePosition(bottomWheelTile), false);
				grid[(int)bottomWheelTile.x, (int)bottomWheelTile.y] = 1;
			}
			else{
				grid[(int)bottomWheelTile.x, (int)bottomWheelTile.y] = 0;
			}
			
		}
		else{
			wheelState = 0;
			LeanTween.rotateZ(wheel, 0f, 0.3f).setOnComplete(EnableRotation).setEaseInOutQuad();
			grid[(int)bottomWheelTile.x, (int)bottomWheelTile.y] = 1;
			if(blockInWheel != null){
				blockInWheel.SetOnTile(topWheelTile, GetTilePosition(topWheelTile), false);
				grid[(int)topWheelTile.x, (int)topWheelTile.y] = 1;
			}
			else{
				grid[(int)topWheelTile.x, (int)topWheelTile.y] = 0;
			}
		}
		Sounds.instance.Play("Click", 0.3f, true, false);

		busy = true;
		// Stops Block.Update from easing the carried block while it is parented to the turning
		// wheel.
		if(blockInWheel != null) blockInWheel.updatePosition = false;
	}

	void PuzzleComplete(){
		Sounds.instance.Play("ReleaseSlider", 0.6f, true, false);
		EnablePieces(false);
		OnComplete();
      	level.CloseupAction("NumbersPuzzleComplete");
	}

	void EnablePieces(bool flag){
		foreach(Block block in blocks){
			block.active = flag;
		}
	}

	void ResetPuzzle(){
		// No reset happens during a wheel turn or after completion.
		if(isComplete || busy) return;

		grid = new int[,] {
			{0,1,1,1},
			{0,0,1,1},
			{0,1,1,1},
			{0,0,0,0}
		};

		if(blockInWheel != null){
			blockInWheel.gameObject.transform.SetParent(transform);
			blockInWheel = null;
		}

		PutBlockOnTile(blocks[0], new Vector2(0, 0));
		PutBlockOnTile(blocks[3], new Vector2(1, 0));
		PutBlockOnTile(blocks[1], new Vector2(3, 0));
		PutBlockOnTile(blocks[2], new Vector2(2, 0));

		//Rotate blocks
		blocks[0].gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
		blocks[1].gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
		blocks[2].gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
		blocks[3].gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 270));

		// Turns the wheel back to state 0; this sets busy until the tween ends.
		if(wheelState == 1) ToggleWheel();
		UpdateResult();
	}

	public override void ComponentAction(BaseComponent component, float value, string action = ""){
		// The target hides itself, so the piece can be placed only once.
		if(component.gameObject.name == "elementUseTarget"){
			component.gameObject.SetActive(false);
			PutPiece();
		}
	}

	void PutPiece(){
		level.CloseupAction("PuzzleActivated");
        element.SetActive(true);
        EnableTapArea("wheel", true);

		ActivatePieces();
        EnablePieces(true);

        // Skipping becomes possible only after the piece is placed.
        canSkip = true;
	}

	void ActivatePieces(){
		foreach(Block block in blocks){
			block.image.color = Color.white;
		}
	}

	public override void SkipPuzzle(){
		base.SkipPuzzle();
		EnablePieces(false);
        EnableTapArea("wheel", false);
		// Pieces and the wheel tap stay disabled, and FinishPuzzle runs 0.8 seconds later by name.
		Invoke("FinishPuzzle", 0.8f);
	}

	void FinishPuzzle(){
		Vector2 tile;
		// Each block i goes to tile (i,0) and rotates upright, turning snapped when its own tween
		// ends; PuzzleComplete runs right away without waiting for the tweens.
		for(int i=0; i<blocks.Length; i++){
			tile = new Vector2(i, 0);
			Block block = blocks[i];
			PutBlockOnTile(block, tile, false);
			LeanTween.rotateZ(block.gameObject, 0f, 0.3f).setOnComplete(()=>{
				block.ChangeState(true);
			});
		}
		PuzzleComplete();
	}
}
