/*
 * Runs a sliding-number puzzle on a square grid of NumberTile objects. A swipe passed to
 * SlideTable compacts each line toward one edge, pairs equal tiles for merging and gives the tiles
 * new grid positions, which they animate toward on their own. Update then waits until every tile
 * under tileHolder reports ready, clears the merge flags and spawns one new tile. TileMerge,
 * called with a merged pair, replaces the two tiles with the next tile id and adds to the score. A
 * one-step undo keeps tile ids in int tables, and StoreGame passes the grid, score, game type and
 * flags to GameStorage. StartGame must run before any move, because it sets tableSize and
 * allocates all grids.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Analytics;

public class Game : MonoBehaviour
{			

	public GameObject[] tiles;
	public GameObject blockTile;

	public GameObject table44;

	public GameObject tileHolder;
	public GameObject undoButton;

	public Text scoreText;

	public GameStorage storage;
	public GameController controller;

	/// <summary>
	/// Tile ids per cell, with EmptyTileId for an empty cell. undoTable is the state Undo restores,
	/// and undoTableBack is a staging copy taken before every swipe.
	/// </summary>
	int[,] undoTable;
	int[,] undoTableBack;
	/// <summary>
	/// Live tiles indexed by grid x and y, matching their world positions. A tile that is merging
	/// away is removed from here but stays under tileHolder until TileMerge destroys it.
	/// </summary>
	NumberTile[,] tileTable;
	/// <summary>
	/// Scratch buffer reused for each line during SlideTable, ordered so that index 0 is the edge
	/// the tiles slide toward.
	/// </summary>
	NumberTile[] row;

	static int EmptyTileId = -1;
	static int BlockTileId = -2;

	/// <summary>
	/// Creating a tile with this id sets gameWon.
	/// </summary>
	static int tile2048Id = 10;
	static int tileLast44Id = 15;

	int customFlags = 0;

	bool canUndo = false;
	int tableSize = 0;

	bool moveInProgress = false;

	bool gameOver = false;
	bool gameWon = false;
	bool gameContinue = false;

	[HideInInspector]
	public string gameType;

	long score = 0;
	long prevScore = 0;

	int bestTileId = 0;

	List<NumberTile> activeTiles;

	public int BestTile{
		get{return bestTileId;}
	}

	public Sprite BestTileSprite{
		get{
			// bestTileId starts at 0, so this falls back to the first tile prefab when no tile
			// exists.
			SpriteRenderer sr = tiles[BestTile].GetComponent<SpriteRenderer>();
			if(sr != null){
				return sr.sprite;
			}
			return null;
		}
	}

	void Start () {
		activeTiles = new List<NumberTile>();
	}
	
	public void StartGame(int[,] table, long score, int customFlags){
		this.customFlags = customFlags;
		tableSize = table.GetLength(0);

		PrepareStartGame();

		LoadTable(table);
		this.score = score;
		scoreText.text = score.ToString();

		// A loaded board that is full and has no possible merge is flagged as lost straight away.
		TestGameOver();
		// A saved board that already holds a winning tile starts as won and continued, so GameWon
		// returns false and the win screen is not shown again.
		for(int i=0;i<tableSize;i++) {
			for (int j = 0; j < tableSize; j++) {
				if (tileTable[i, j] != null && tileTable[i, j].id >= tile2048Id) {
					gameWon = true;
					gameContinue = true;
				}
			}
		}

		SetBestTileId();
	}

	public void StartGame(int size, int customFlags){
		this.customFlags = customFlags;
		tableSize = size;

		PrepareStartGame();

		// Range(0, 5) returns 0 to 4, so each starting tile has a 1 in 5 chance of id 1 and
		// otherwise gets id 0.
		GenerateNewTile(Random.Range(0, 5) == 4 ? 1 : 0);
		GenerateNewTile(Random.Range(0, 5) == 4 ? 1 : 0);

		// The eBlackTiles flag adds one or two blocking tiles, placed after the number tiles.
		if ((customFlags & (int)CustomGameFlags.eBlackTiles) != 0) {
			var blockTilesNumber = Random.Range(1, 3);
			for (var i = 0; i < blockTilesNumber; i++)
			{
				GenerateNewTile(BlockTileId);
			}
		}

		SetBestTileId();
	}

	void SetBestTileId(){
		bestTileId = 0;
		for(int i=0;i<tableSize;i++){
			for(int j=0;j<tableSize;j++){
				// The implicit Unity object test skips empty cells and destroyed tiles.
				if(tileTable[i,j]){
					bestTileId = tileTable[i,j].id > bestTileId ? tileTable[i,j].id : bestTileId;
				}
			}
		}
	}

	/// <summary>
	/// Sizes all grids from tableSize, so the caller must set tableSize first. Also destroys every
	/// tile object and clears the score, the undo state and the end-of-game flags.
	/// </summary>
	void PrepareStartGame(){
		table44.SetActive(true);
		for(int i=0;i<tileHolder.transform.childCount;i++){
			DestroyObject(tileHolder.transform.GetChild(i).gameObject);
		}

		score = 0;
		prevScore = 0;

		scoreText.text = score.ToString();

		gameOver = false;
		gameWon = false;
		gameContinue = false;

		canUndo = false;
		undoButton.SetActive(false);
		moveInProgress = false;


		undoTable = new int[tableSize,tableSize];
		undoTableBack = new int[tableSize,tableSize];

		tileTable = new NumberTile[tableSize,tableSize];
		row = new NumberTile[tableSize];
	}

	public void ResetGame(){
		// Custom games are rebuilt by the controller, and other games restart with the current
		// size and flags; the fresh board is then saved.
		if (gameType == GameController.CustomGameType) {
			controller.ResetCustomGame();
		} else {
			StartGame(tableSize, customFlags);
		}
		
		StoreGame();	
	}

	public void Undo(){
		// Only one step back exists, because undoTable is not refilled until the next sliding
		// move. prevScore was taken when the swipe began, before TileMerge added points, so the
		// score returns to its pre-move value.
		for(int i=0;i<tileHolder.transform.childCount;i++){
			DestroyObject(tileHolder.transform.GetChild(i).gameObject);
		}
		LoadTable(undoTable);
		moveInProgress = false;
		undoButton.SetActive(false);
		canUndo = false;
		score = prevScore;
		scoreText.text = score.ToString();
		StoreGame();
	}

	public bool MoveFinished(){
		return !moveInProgress;
	}

	public void SlideTable(SlidingDirection sd){
		// Swipes are ignored until Update sees every tile ready.
		if(moveInProgress)
			return;
		
		// The pre-move table goes into undoTableBack and only becomes undoTable, with the score and
		// the undo button, when the move actually shifts something, so a blocked swipe keeps the
		// previous undo step.
		SaveTable4Undo();

		bool slid = false;
		// Each case copies one column or row into the row buffer with the destination edge at
		// index 0, slides it, then writes it back. For example, eUp reads column i from the
		// highest j down, so tiles move toward larger j, while eLeft moves them toward i equal to
		// 0.
		switch (sd) {
		case SlidingDirection.eUp:
			for(int i=0;i<tableSize;i++){
				for(int j=0;j<tableSize;j++){
					row[j] = tileTable[i,tableSize-j-1];
				}
				if(SlideRow(row))
					slid = true;
				for(int j=0;j<tableSize;j++){
					tileTable[i,tableSize-j-1] = row[j];
				}
			}
			break;
		case SlidingDirection.eDown:
			for(int i=0;i<tableSize;i++){
				for(int j=0;j<tableSize;j++){
					row[j] = tileTable[i,j];
				}
				if(SlideRow(row))
					slid = true;
				for(int j=0;j<tableSize;j++){
					tileTable[i,j] = row[j];
				}
			}
			break;
		case SlidingDirection.eRight:
			for(int j=0;j<tableSize;j++){
				for(int i=0;i<tableSize;i++){
					row[i] = tileTable[tableSize-i-1,j];
				}
				if(SlideRow(row))
					slid = true;
				for(int i=0;i<tableSize;i++){
					tileTable[tableSize-i-1,j] = row[i];
				}
			}
			break;
		case SlidingDirection.eLeft:
			for(int j=0;j<tableSize;j++){
				for(int i=0;i<tableSize;i++){
					row[i] = tileTable[i,j];
				}
				if(SlideRow(row))
					slid = true;
				for(int i=0;i<tableSize;i++){
					tileTable[i,j] = row[i];
				}
			}
			break;
		}

		if(slid){
			// Surviving tiles get their new cells as target positions. Tiles merging away are no
			// longer in tileTable and keep only their TargetTile.
			SetTileTargetPos();
			moveInProgress = true;
			canUndo = true;
			prevScore = score;
			undoButton.SetActive(true);
			for(int i=0;i<tableSize;i++){
				for(int j=0;j<tableSize;j++){
					undoTable[i,j] = undoTableBack[i,j];
				}
			}
		}
	}

	public bool GameOver(){
		return gameOver;
	}

	public bool GameWon(){
		// After ContinueGame, a won game no longer reports as won, so play goes on.
		return gameWon && !gameContinue;
	}

	public bool Continued(){
		return gameContinue;
	}

	public void ContinueGame(){
		Analytics.CustomEvent("ContinueGame");
		gameContinue = true;
	}

	public void StoreGame(){
		storage.WriteGameData(tileTable, score, gameType, customFlags);
	}

	void PopulateActiveTileList(){
		activeTiles.Clear();
		for(int i=0;i<tileHolder.transform.childCount;i++){
			NumberTile nt = tileHolder.transform.GetChild(i).GetComponent<NumberTile>();
			activeTiles.Add(nt);
		}
	}

	void Update(){
		if(moveInProgress){
			// Tile objects are created and destroyed during the animation, so the cached list is
			// rebuilt whenever the child count changes.
			if(tileHolder.transform.childCount != activeTiles.Count){
				PopulateActiveTileList();
			}
			bool tileInputReady = true;
			foreach(NumberTile nt in activeTiles){
				if(!nt.ReadyForUserInput())
					tileInputReady = false;
			}

			if(tileInputReady){
				// Clearing willMerge lets these tiles merge again on the next swipe. The new tile
				// has a 1 in 25 chance of id 1.
				moveInProgress = false;
				for(int i=0;i<tableSize;i++){
					for(int j=0;j<tableSize;j++){
						if(tileTable[i,j] != null)
							tileTable[i,j].willMerge = false;
					}
				}
				GenerateNewTile(Random.Range(0, 25) == 24 ? 1 : 0);
			}
		}
	}

	/// <summary>
	/// Compacts one line toward index 0 in place and returns whether any tile moved or merged. For
	/// each cell it pulls out the next non-empty tile after it. A block tile stays put and scanning
	/// resumes past it. An empty cell takes the tile and is checked again so it can still merge. An
	/// equal tile is marked to merge into row[i] and removed from the line. Anything else lands
	/// directly after row[i]. Cells already marked willMerge, or holding a block, are skipped, so
	/// ids [0,0,0,0] end as two merging pairs at indexes 0 and 1.
	/// </summary>
	bool SlideRow(NumberTile[] row){
		bool slid = false;
		for(int i=0;i<tableSize-1;i++){
			if(row[i] == null || (row[i].willMerge == false && row[i].id != BlockTileId)){
				NumberTile current = null;
				var tileForSlidingIndex = -1;
				for (int j = i+1; j < tableSize; j++) {
					if(row[j] != null){
						current = row[j];
						row[j] = null;
						tileForSlidingIndex = j;
						break;
					}
				}
				
				if (current != null && current.id == BlockTileId) { //For block tile
					row[tileForSlidingIndex] = current; 
					i = tileForSlidingIndex;
					continue;
				}
				
				if(current != null){
					if(row[i] == null){
						row[i] = current;
						if(tileForSlidingIndex != i)
							slid = true;
						i--;
					}else if(CanTileMerge(current, row[i])){
						current.willMerge = true;
						row[i].willMerge = true;

						// The sliding tile is dropped from the line and animates toward row[i];
						// the merge itself happens later in TileMerge.
						current.TargetTile = row[i];

						slid = true;
					}else{
						row[i+1] = current;
						if(tileForSlidingIndex != i+1)
							slid = true;
					}
				}
			}
		}
		return slid;
	}

	/// <summary>
	/// Expects tileTable sized to tableSize; each non-empty id spawns a new tile object at its
	/// cell.
	/// </summary>
	void LoadTable(int[,] table){
		for(int i=0;i<tableSize;i++){
			for(int j=0;j<tableSize;j++){
				if(table[i,j] == EmptyTileId){
					tileTable[i,j] = null;
				}else{
					InstantiateTile(table[i,j], i, j);
				}
			}
		}
	}

	void SetTileTargetPos(){
		for(int i=0;i<tableSize;i++){
			for(int j=0;j<tableSize;j++){
				if(tileTable[i,j] != null){
					tileTable[i,j].TargetPos = new Vector3(i, j, 0);
				}
			}
		}
	}

	/// <summary>
	/// Picks an empty cell by taking a random index over the whole board modulo the empty count,
	/// then walking empty cells in i-then-j order. On a 4x4 board with 3 empty cells, a draw of 7
	/// gives 7 % 3 = 1, the second empty cell. A full board sets gameOver without adding a tile.
	/// </summary>
	void GenerateNewTile(int tileId){
		int numberOfEmpty = 0;
		for(int i=0;i<tableSize;i++){
			for(int j=0;j<tableSize;j++){
				if(tileTable[i,j] == null)
					numberOfEmpty++;
			}
		}
		if(numberOfEmpty != 0){
			int pos = Random.Range(0, tableSize*tableSize);
			pos %= numberOfEmpty;
			
			for(int i=0;i<tableSize;i++){
				for(int j=0;j<tableSize;j++){
					if(tileTable[i,j] == null){
						if(pos == 0){
							InstantiateTile(tileId, i, j);
							TestGameOver();
							return;
						}else{
							pos--;
						}
					}
				}
			}

			TestGameOver();
		}else{
			// game over
			gameOver = true;
		}
	}

	/// <summary>
	/// The board is lost only when no cell is empty and no horizontally or vertically adjacent pair
	/// can merge. The empty check comes first, so CanTileMerge never receives null here.
	/// </summary>
	void TestGameOver(){
		for(int i=0;i<tableSize;i++){
			for(int j=0;j<tableSize;j++){
				if(tileTable[i,j] == null)
					return;
			}
		}

		for(int i=0;i<tableSize-1;i++){
			for(int j=0;j<tableSize;j++){
				if(CanTileMerge(tileTable[i,j], tileTable[i+1,j])){
					return;
				}
			}
		}

		for(int i=0;i<tableSize;i++){
			for(int j=0;j<tableSize-1;j++){
				if(CanTileMerge(tileTable[i,j], tileTable[i,j+1])){
					return;
				}
			}
		}

		// game over
		gameOver = true;
	}

	/// <summary>
	/// Stores ids rather than tile references, because Undo destroys every tile object before
	/// rebuilding from this table.
	/// </summary>
	void SaveTable4Undo(){
		for(int i=0;i<tableSize;i++){
			for(int j=0;j<tableSize;j++){
				if(tileTable[i,j] != null){
					undoTableBack[i,j] = tileTable[i,j].id;
				}else{
					undoTableBack[i,j] = EmptyTileId;
				}
			}
		}
	}

	/// <summary>
	/// Finds the first cell still referencing either tile, spawns the merged tile there and adds
	/// the sum of both values to the score before destroying both objects. The loop returns after
	/// that one cell, so each call merges the pair once.
	/// </summary>
	public void TileMerge(NumberTile t1, NumberTile t2){
		for(int i=0;i<tableSize;i++){
			for(int j=0;j<tableSize;j++){
				if(tileTable[i,j] == t1 || tileTable[i,j] == t2){ //This is it
					int newTileId = TileMergeResult(t1, t2);
					InstantiateTile(newTileId, i, j);
					score +=  t1.value + t2.value;
					scoreText.text = score.ToString();
					controller.UpdateBestScore(score);
					DestroyObject(t1.gameObject);
					DestroyObject(t2.gameObject);
					
					if(newTileId == tile2048Id){
						gameWon = true;
						Analytics.CustomEvent("GameWon");
					}
					
					if(newTileId == tileLast44Id){
						Analytics.CustomEvent("LastPosibleTile");
					}
					
					return;
				}
			}
		}
	}

	void InstantiateTile(int tileId, int i, int j){
		GameObject toInstantiate = null;
		
		// Block tiles use their own prefab. Ids outside the prefab array spawn nothing and leave
		// the cell unchanged. Every call refreshes activeTiles, and every numbered spawn can raise
		// bestTileId.
		if (tileId == BlockTileId) {
            toInstantiate = blockTile;
        }
        else if (tileId >= 0 && tileId < tiles.Length) {
            toInstantiate = tiles[tileId];
            bestTileId = bestTileId > tileId ? bestTileId : tileId;
        }
		
		if(toInstantiate != null){
			GameObject go = Instantiate(toInstantiate, new Vector3(i, j, 0), Quaternion.identity) as GameObject;
			go.transform.parent = tileHolder.transform;
			NumberTile nt = go.GetComponent<NumberTile>();
			nt.Game = this;
			tileTable[i,j] = nt;
		}
		PopulateActiveTileList();
	}
	
	/// <summary>
	/// Equal non-negative ids merge into the next id, so two id 3 tiles give id 4. Blocks, with id
	/// -2, never merge, and EmptyTileId means the pair cannot merge.
	/// </summary>
	int TileMergeResult(NumberTile t1, NumberTile t2){
		if(t1.id == t2.id && t1.id >= 0)
			return t1.id+1;
		return EmptyTileId;
	}

	bool CanTileMerge(NumberTile t1, NumberTile t2){
		return TileMergeResult(t1, t2) >= 0;
	}

	public long GetScore(){
		return score;
	}

}
