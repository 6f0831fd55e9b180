/*
 * Runs one race session. Awake loads the level data, spawns the player car from the saved choice,
 * sets up the GUI and helicopter for the game mode, and fills the tile, AI-car and coin pools.
 * Update drives a state machine from Starting through Playing, Paused and End to ScoreScreen.
 * While playing, it streams road tiles, AI cars and coins in and out around the main camera by
 * squared distance, and counts the clock down. Tiles, cars and coins are reused from pools rather
 * than destroyed. RestartGame returns everything to the pools and rewinds the session.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class LevelController : MonoBehaviour {
	public int levelToLoad = 1, numberOfCarsToCreate = 100;
	public float carDistanceLimit = 100f, tileDistanceLimit = 100f, coinDistanceLimit = 100f, cameraRange = 100f;
	[HideInInspector]
	public float carHealth = 100f;
	[HideInInspector]
	public Level level;
	public SmoothFollow cameraFollow;
	public GameObject zeroCar, flarePrefab, softCrashEffectPrefab, mediumCrashEffectPrefab, hardCrashEffectPrefab;
	public GameObject coinPrefab;
	public GameObject helicopter;
	[HideInInspector]
	public float aiFollowAmount = 40f;
	public GameObject[] cars;
	public GUIController guiController;
	[HideInInspector]
	public float earnedMoney = 0f;
	[HideInInspector]
	public float collectedCoins = 0f;
	[HideInInspector]
	public float mileage = 0f;
	public SoundController soundController;
	[HideInInspector]
	public GameMode gameMode;
	[HideInInspector]
	public static Transform staticCam;
	/// <summary>
	/// Holds a fixed 750 slots, and AwakeCars fills every one of them. Each slot keeps a spawn
	/// plan, plus a live GameObject only while the car is active.
	/// </summary>
	AICar[] aiCars = new AICar[750];
	List<Vector3> coinsInLine = new List<Vector3>();
	List<GameObject> coinsOnScene = new List<GameObject>();
	List<GameObject> coinPool = new List<GameObject>();
	List<GameObject> coinPoolCopy = new List<GameObject>();
	/// <summary>
	/// Keyed by index into aiCarPrefabs. GetCarFromPool creates the list the first time a type is
	/// spawned, so DestroyCar can always add to it.
	/// </summary>
	Dictionary<int, List<GameObject>> carPool = new Dictionary<int, List<GameObject>>();
	Dictionary<int, List<GameObject>> tilePool = new Dictionary<int, List<GameObject>>();
	
	[HideInInspector]
	public CarController carController;
	
	GameObject[] tilePrefabs;
	GameObject[] aiCarPrefabs;
	
	public GameState gameState;

	int numOfPlay = 1;
	
	/// <summary>
	/// Values in seconds. RestartGame sets all three back to these same values.
	/// </summary>
	float gameTimer = 180f, countDownTimer = 4f, endCountDownTimer = 4f;
	
	float checkTimer;
	
	void Awake() 
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// Caps rendering at 45 frames per second for the whole session.
		Application.targetFrameRate = 45;
		
		staticCam = Camera.main.transform;
		
		AdsManager.SetListener(this);
		
		tilePrefabs = Resources.LoadAll<GameObject>("Tiles");
		aiCarPrefabs = Resources.LoadAll<GameObject>("Cars");
		
		level = Level.Load(levelToLoad);		
		
		// Named "__PlayerCar" because HelicopterFollow finds the car by that exact name.
		car = Instantiate(cars[PlayerPrefs.GetInt("selectedCar")], Vector3.zero, Quaternion.identity) as GameObject;
		car.name = "__PlayerCar";
		carController = car.GetComponent<CarController>();
		carController.AssignParticles(flarePrefab, softCrashEffectPrefab, mediumCrashEffectPrefab, hardCrashEffectPrefab);
		cameraFollow.target = car.transform;
		cameraFollow.SetPosition();

		gameMode = (GameMode) PlayerPrefs.GetInt("selectedMode");

		// Crash mode hides the health bar and drops the helicopter. LongRun hides the clock and
		// drops the helicopter. HotPursuit keeps the helicopter and only hides the clock.
		switch(gameMode) {
		case GameMode.Crash:
			guiController.HideHealthBar();
			helicopter.SetActive(false);
			break;
		case GameMode.HotPursuit:
			guiController.HideClock();
			break;
		case GameMode.LongRun:
			guiController.HideClock();
			helicopter.SetActive(false);
			break;
		}

		// The coin total persists across sessions, so the 10000-coin achievement counts over every
		// game.
		if (!PlayerPrefs.HasKey("numberOfCollectedCoins")) {
			PlayerPrefs.SetInt("numberOfCollectedCoins", numberOfCollectedCoins);
		} else {
			numberOfCollectedCoins = PlayerPrefs.GetInt("numberOfCollectedCoins");
		}
		
		// Order matters: AwakeRoads takes tiles out of the pool built here, and AwakeCars consumes
		// the level's waypoint spawn distances.
		GenerateTilePool();
		AwakeRoads();
		AwakeCars();
		AwakeCoins();

		guiController.ResetAll();
		
		AdsManager.HideBanner();
	}
	
	Waypoint w;
	
	GameObject coin, car;
	
	public HelicopterFollow heli;

	void Start () 
	{
		// Hides every parked tile. GenerateTilePool also moved that pool's parent 1000 units up.
		inactiveTilePool.SetActive(false);
		
		gameState = GameState.Starting;
		
		Time.timeScale = 1f;
		soundController.PlayMusic(Music.Game);
		googlePlayServices = MultiplayerManager.GetOrCreateInstance(this);

		GoogleAnalyticsV3.instance.LogEvent ("Game Play", "Play " + gameMode.ToString (), "# Playing", numOfPlay);
	}
	
	void Update () {
		switch(gameState) {
		case GameState.Starting:
			CountDownToStart();
			CheckTileDistances();
			break;
		case GameState.Playing:
			checkTimer += Time.deltaTime;
			if(checkTimer >= 1f) 
			{
				checkTimer = 0f;
			}
			CheckCarDistances();
			CheckCoinDistances();
			CheckTileDistances();
			KeepTrackOfTime();
			// Starts at 40 and drops by 0.2 per second until it reaches 15, which takes 125
			// seconds of play.
			aiFollowAmount = Mathf.Max(aiFollowAmount - Time.deltaTime * 0.2f, 15f);
			break;
		case GameState.Paused:
			AudioListener.pause = true;
			break;
		case GameState.End:
			CheckTileDistances();
			CountDownToScoreScreen();
			break;
		case GameState.ScoreScreen:
			break;
		}
	}

	#region Roads
	
	Tile[] tilesInLine;
	GameObject tile, activeTilePool, inactiveTilePool;
	
	Vector3 tileStart, tileEnd, tileCenter;
	float distanceToStart, distanceToEnd, distanceToCenter;
	
	void AwakeRoads() 
	{
		// Assumes TileArraySize equals the total tile count across all road groups, since the
		// loops below write one slot per tile.
		tilesInLine = new Tile[level.TileArraySize];
		
		int counter = 0;
		
		for(int i = 0; i < level.RoadGroups.Count; i++) 
		{
			for(int j = 0; j < level.RoadGroups[i].Roads.Count; j++) 
			{
				for(int k = 0; k < level.RoadGroups[i].Roads[j].Tiles.Count; k++) 
				{
					if(CanTileAppear(level.RoadGroups[i].Roads[j].Tiles[k])) 
					{
						tile = GetTileFromPool(level.RoadGroups[i].Roads[j].Tiles[k].PrefabIndex, level.RoadGroups[i].Roads[j].Tiles[k].Position, level.RoadGroups[i].Roads[j].Tiles[k].Rotation);
						level.RoadGroups[i].Roads[j].Tiles[k].TileObject = tile;
						level.RoadGroups[i].Roads[j].Tiles[k].IsOnTheScene = true;
					} else 
					{
						level.RoadGroups[i].Roads[j].Tiles[k].IsOnTheScene = false;
					}
					
					tilesInLine[counter] = level.RoadGroups[i].Roads[j].Tiles[k];
					counter++;
				}
			}
		}
	}
	
	void CheckTileDistances() 
	{
		for(int i = 0; i < tilesInLine.Length; i++) 
		{
			if(CanTileAppear(tilesInLine[i]) && !tilesInLine[i].IsOnTheScene) 
			{
				tile = GetTileFromPool(tilesInLine[i].PrefabIndex, tilesInLine[i].Position, tilesInLine[i].Rotation);
				tilesInLine[i].TileObject = tile;
				tilesInLine[i].IsOnTheScene = true;
			} else if(!CanTileAppear(tilesInLine[i]) && tilesInLine[i].IsOnTheScene) 
			{
				DestroyTile(i);
			}
		}
	}
	
	/// <summary>
	/// Uses squared horizontal distance to the camera, ignoring height, at the tile's start, end
	/// and middle. Example: with a limit of 100, a point 60 units off in x and 80 in z gives 3600 +
	/// 6400 = 10000, which is not below 10000, so it does not count.
	/// </summary>
	bool CanTileAppear(Tile tile) 
	{
		tileStart = tile.StartPoint - staticCam.position;
		tileEnd = tile.EndPoint - staticCam.position;
		tileCenter = tile.MidPoint - staticCam.position;
		
		distanceToStart = tileStart.x * tileStart.x + tileStart.z * tileStart.z;
		distanceToEnd = tileEnd.x * tileEnd.x + tileEnd.z * tileEnd.z;
		distanceToCenter = tileCenter.x * tileCenter.x + tileCenter.z * tileCenter.z;
		
		return Mathf.Min(distanceToStart, distanceToEnd, distanceToCenter) < tileDistanceLimit * tileDistanceLimit;
	}
	#endregion
	
	#region Cars
	int startingSegmentId, spawnWaypointIndex, spawnDistanceIndex;
	
	GameObject carContainer;
	
	float defaultSpeed, startDistance;
	
	Vector3 startPosition;
	
	AICar aiCar;
	
	/// <summary>
	/// Each spawn distance is used once and then removed. A waypoint leaves WaypointsCopy when its
	/// last distance is taken, so later picks draw only from waypoints that still have spots.
	/// </summary>
	void AwakeCars()
	{
		carContainer = new GameObject();
		carContainer.name = "Cars";
		
		for(int i = 0; i < aiCars.Length; i++) 
		{
			spawnWaypointIndex = UnityEngine.Random.Range(0, level.WaypointsCopy.Count);
			startingSegmentId = level.WaypointsCopy[spawnWaypointIndex].Id;
			// Single throws unless exactly one waypoint in the copy has this Id.
			w = level.WaypointsCopy.Single(wp => wp.Id == startingSegmentId);
			if(w.aiCarSpawnDistances.Count == 1) 
				level.WaypointsCopy.Remove(w);
			spawnDistanceIndex = UnityEngine.Random.Range(0, w.aiCarSpawnDistances.Count);
			
			startPosition = w.GetPositionOnWaypoint(w.aiCarSpawnDistances[spawnDistanceIndex]).position;
			// Stored as a fraction of the path length, for example 50 units on a 200-unit path
			// gives 0.25.
			startDistance = w.aiCarSpawnDistances[spawnDistanceIndex] / w.TotalPathLength;
			
			w.aiCarSpawnDistances.RemoveAt(spawnDistanceIndex);
			
			defaultSpeed = UnityEngine.Random.Range(18f, 30f);
			
			aiCar = new AICar(UnityEngine.Random.Range(0, aiCarPrefabs.Length), startPosition, startingSegmentId, defaultSpeed, startDistance, level, false);
			
			aiCars[i] = aiCar;
		}
	}
	
	/// <summary>
	/// Inactive cars are measured from their spawn point, and active ones from where they are now.
	/// A car spawns only inside the ring between cameraRange and carDistanceLimit, and only when no
	/// collider on layer 9 (mask 512) lies within 15 units of its spawn point.
	/// </summary>
	void CheckCarDistances() 
	{
		Vector3 camPos = staticCam.position;
		
		for(int i = 0; i < aiCars.Length; i++) 
		{
			aiCar = aiCars[i];
			
			Vector3 vector;
			if(!aiCar.Car) {
				vector = (camPos - aiCar.StartPosition);
			} else {
				vector = (camPos - aiCar.Car.transform.position);
			}
			
			float distanceSqr = vector.x * vector.x + vector.z * vector.z;
			
			if(!aiCar.IsActive && distanceSqr < carDistanceLimit * carDistanceLimit && distanceSqr > cameraRange * cameraRange && (Physics.OverlapSphere(aiCars[i].StartPosition, 15f, 512).Length == 0)) 
				InstantiateCar(i);
			
			if(aiCar.IsActive && distanceSqr > carDistanceLimit * carDistanceLimit) 
				DestroyCar(i);
		}
	}
	
	void InstantiateCar(int index) 
	{
		GameObject car = GetCarFromPool(aiCars[index].CarType, aiCars[index].StartPosition);
		AICarController controller = car.GetComponent<AICarController>();
		controller.AssignWaypoint(aiCars[index].StartingSegmentId, aiCars[index].DefaultSpeed, aiCars[index].StartDistance, level);
		controller.StartCar();
		aiCars[index].IsActive = true;
		aiCars[index].Car = car;
	}
	
	/// <summary>
	/// Deactivates the car and returns it to the pool of its prefab type. The slot keeps its spawn
	/// plan, so the same car can respawn at its start point later.
	/// </summary>
	void DestroyCar(int index) 
	{
		aiCars[index].IsActive = false;
		aiCars[index].Car.SetActive(false);
		carPool[aiCars[index].CarType].Add(aiCars[index].Car);
		
		aiCars[index].Car = null;
	}
	
	/// <summary>
	/// Reuses the oldest pooled car of this type, resetting its rotation. Otherwise it creates a
	/// new one and makes sure a pool list exists for when that car is returned.
	/// </summary>
	GameObject GetCarFromPool(int type, Vector3 position) 
	{
		GameObject car;
		if(carPool.ContainsKey(type) && carPool[type].Count > 0) 
		{
			car = carPool[type][0];
			carPool[type].RemoveAt(0);
		
			car.transform.position = position;
			car.transform.rotation = Quaternion.identity;
			car.SetActive(true);
			return car;
		}
		
		car = Instantiate(aiCarPrefabs[type], position, Quaternion.identity) as GameObject;
		car.transform.parent = carContainer.transform;
		car.name = aiCarPrefabs[type].name;
		if(!carPool.ContainsKey(type)) 
		{
			carPool.Add(type, new List<GameObject>());
		}
		
		return car;
	}
	#endregion
	
	#region Tiles
	
	/// <summary>
	/// Parks two copies of every tile prefab, keyed by prefab index, under a holder that Start
	/// deactivates.
	/// </summary>
	void GenerateTilePool() 
	{
		inactiveTilePool = new GameObject();
		inactiveTilePool.name = "Inactive Tile Pool";
		
		activeTilePool = new GameObject();
		activeTilePool.name = "Active Tile Pool";
		
		for(int i = 0; i < tilePrefabs.Length; i++) 
		{
			List<GameObject> tiles = new List<GameObject>();
			for(int j = 0; j < 2; j++) 
			{
				tile = Instantiate(tilePrefabs[i], Vector3.zero, Quaternion.identity) as GameObject;
				tile.transform.parent = inactiveTilePool.transform;
				tiles.Add(tile);
			}
			
			tilePool.Add(i, tiles);
		}
		
		inactiveTilePool.transform.position = new Vector3(0f, 1000f, 0f);
	}
	
	/// <summary>
	/// Grows the pool by one when it is empty, then takes the last entry. A UnityException is only
	/// logged, and the tile may then come back null.
	/// </summary>
	GameObject GetTileFromPool(int tileIndex, Vector3 position, Quaternion rotation) 
	{
		GameObject tile = null;
		try {
		if(tilePool[tileIndex].Count == 0) 
		{
			tile = Instantiate(tilePrefabs[tileIndex], inactiveTilePool.transform.position, Quaternion.identity) as GameObject;
			StaticBatchingUtility.Combine(tile);
			tile.transform.parent = inactiveTilePool.transform;
			tilePool[tileIndex].Add(tile);
		}
		
		int index = tilePool[tileIndex].Count - 1;
		
		tile = tilePool[tileIndex][index];
		tilePool[tileIndex].RemoveAt(index);

		tile.transform.position = position;
		tile.transform.rotation = rotation;
		tile.transform.parent = activeTilePool.transform;
		} catch (UnityException e) {
			Debug.Log(e.Message);
		}
		
		return tile;
	}
	
	/// <summary>
	/// Parks the tile back at the inactive holder and hands it to the pool for its PrefabIndex.
	/// TileObject still points at the parked object until the tile reappears.
	/// </summary>
	void DestroyTile(int onSceneIndex) 
	{
		tilesInLine[onSceneIndex].TileObject.transform.position = inactiveTilePool.transform.position;
		tilesInLine[onSceneIndex].TileObject.transform.rotation = Quaternion.identity;
		tilesInLine[onSceneIndex].TileObject.transform.parent = inactiveTilePool.transform;
		tilesInLine[onSceneIndex].IsOnTheScene = false;
	
		tilePool[tilesInLine[onSceneIndex].PrefabIndex].Add(tilesInLine[onSceneIndex].TileObject);
	}

	/// <summary>
	/// Expects pool keys 0 to Count - 1 to be contiguous, which GenerateTilePool produces.
	/// </summary>
	void DebugTilePool() 
	{
		string s = string.Empty;
		for(int i = 0; i < tilePool.Count; i++) 
		{
			s += "Tile " + i + ": " + tilePool[i].Count + "\n";
		}
		
		Debug.Log(s);
	}
	#endregion
	
	#region Coins
	GameObject coinContainer;
	
	/// <summary>
	/// Creates 20 inactive coins. coinPoolCopy keeps all 20 so ResetCoins can rebuild the pool
	/// whatever state it is in.
	/// </summary>
	void AwakeCoins() 
	{
		coinContainer = new GameObject();
		coinContainer.name = "CoinContainer";
		
		coinsInLine = level.Coins.ToList();
		
		for(int i = 0; i < 20; i++) 
		{
			coin = Instantiate(coinPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			coin.SetActive(false);
			coin.transform.parent = coinContainer.transform;
			coinPool.Add(coin);
		}
		
		coinPoolCopy = coinPool.ToList();
	}
	
	/// <summary>
	/// Unlike tiles, this uses full 3D distance, height included.
	/// </summary>
	bool CanCoinAppear(Vector3 coinPosition) 
	{
		return (staticCam.position - coinPosition).sqrMagnitude <= coinDistanceLimit * coinDistanceLimit;
	}
	
	/// <summary>
	/// Both loops run backwards so RemoveAt does not skip the next entry. A coin that leaves range
	/// is returned to the pool but not put back in coinsInLine, so it does not reappear before
	/// ResetCoins.
	/// </summary>
	void CheckCoinDistances() 
	{
		for(int i = coinsInLine.Count - 1; i >= 0; i--) 
		{
			if(CanCoinAppear(coinsInLine[i])) 
			{
				coin = GetCoinFromPool();
				coin.transform.position = coinsInLine[i];
				coinsOnScene.Add(coin);
				coinsInLine.RemoveAt(i);
			}
		}
		
		for(int i = coinsOnScene.Count - 1; i >= 0; i--) 
		{
			if(!CanCoinAppear(coinsOnScene[i].transform.position)) 
			{
				DestroyCoin(coinsOnScene[i]);
				coinsOnScene.RemoveAt(i);
			}
		}
	}
	
	GameObject GetCoinFromPool() 
	{
		GameObject coin = coinPool[coinPool.Count - 1];
		coinPool.RemoveAt(coinPool.Count - 1);
		coin.SetActive(true);
		return coin;
	}
	
	void DestroyCoin(GameObject c) 
	{
		coinPool.Add(c);
		c.SetActive(false);
	}
	
	/// <summary>
	/// Reloads every coin position from the level and deactivates all 20 pooled objects, including
	/// those still on screen.
	/// </summary>
	public void ResetCoins() 
	{
		coinsInLine = level.Coins.ToList();
		
		coinsOnScene.Clear();
		coinPool = coinPoolCopy.ToList();
		
		for(int i = 0; i < coinPool.Count; i++) 
		{
			coinPool[i].SetActive(false);
		}
	}
	
	#endregion

	/// <summary>
	/// Has no effect outside Playing and Paused.
	/// </summary>
	public void TogglePause() 
	{
		if(gameState == GameState.Playing) 
		{
			PauseGame();
		} else if (gameState == GameState.Paused) 
		{
			ResumeGame();
		}
	}
	
	public void PauseGame() 
	{
		gameState = GameState.Paused;
		
		guiController.TogglePause(true);

		soundController.PauseMusic(Music.Game);
		soundController.PauseAll();
	}

	public void ResumeGame() 
	{
		gameState = GameState.Playing;
		guiController.TogglePause(false);
		
		soundController.PlayMusic(Music.Game);
		soundController.ContinueAll();
	}
	
	public void EndGame() 
	{
		gameState = GameState.End;
		
		car.GetComponent<GhostRace>().StopRecordOrPlay();
		
		if(gameMode == GameMode.HotPursuit) 
		{
			soundController.PlaySFX(SoundFX.RadioEnd, 1f, false, false);
		}
	}
	
	void ShowScores() 
	{
		gameState = GameState.ScoreScreen;
		guiController.ToggleCurtain(true, false);
		guiController.ToggleScoresScreen(true);
	}
	
	void Play() 
	{
		gameState = GameState.Playing;
		guiController.ToggleCountDown(false);
	}
	
	/// <summary>
	/// Example: 125.4 seconds left shows 2 minutes and 5 seconds. Crash mode ends on the first
	/// frame the timer falls below 1 second.
	/// </summary>
	void KeepTrackOfTime() {
		gameTimer -= Time.deltaTime;
		guiController.SetTime(Mathf.FloorToInt(gameTimer / 60), Mathf.FloorToInt(gameTimer) % 60);
		if(gameMode == GameMode.Crash && Mathf.FloorToInt(gameTimer/60) == 0 && Mathf.FloorToInt(gameTimer) % 60 == 0) EndGame();
	}
	
	/// <summary>
	/// Starting at 4, it shows 3, 2 and 1, and calls Play once the timer falls below 1, about 3
	/// seconds in.
	/// </summary>
	void CountDownToStart() {
		countDownTimer -= Time.deltaTime;
		guiController.SetCountDown(Mathf.FloorToInt(countDownTimer) % 60);
		if(Mathf.FloorToInt(countDownTimer) % 60 == 0) Play();
	}
	
	void CountDownToScoreScreen() 
	{
		endCountDownTimer -= Time.deltaTime;
		if(endCountDownTimer <= 0f) 
		{
			ShowScores();
		}
	}

	/// <summary>
	/// Health is clamped at 0. Only LongRun and HotPursuit end the run at 0; Crash mode keeps going
	/// with the health bar hidden.
	/// </summary>
	public void DamageCar(float percentage) {
		carHealth = Mathf.Max(carHealth - percentage, 0f);
		guiController.GiveDamage(percentage);

		if (gameMode == GameMode.LongRun || gameMode == GameMode.HotPursuit) {
			if (carHealth == 0f) {
				carController.ProjectileCar ();
				EndGame ();
			}
		}
	}
	
	/// <summary>
	/// Each unit of distance is worth 100 money.
	/// </summary>
	public void UpdateMileage(float distance) 
	{
		mileage += distance;
		earnedMoney += distance * 100f;
		guiController.SetMoney(-1f);
	}
	
	public void UpdateMoney(float amount)
	{
		earnedMoney += amount;
		guiController.SetMoney(-1f);
	}
	
	public void UpdateCoin(int amount) 
	{
		collectedCoins += amount;
		guiController.SetCoins(-1);
	}
	
	/// <summary>
	/// A dot product of 0 or more counts as in front, so a car directly beside the player also
	/// returns true.
	/// </summary>
	bool IsInFrontOfCar(GameObject otherCar) 
	{
		if(Vector3.Dot(otherCar.transform.position - car.transform.position, car.transform.forward) >= 0f)
			return true;
		return false;
	}
	
	GameObject go;
	
	#region Analytics
	int numberOfCrashedCars = 0;
	int numberOfCollectedCoins = 0;
	
	/// <summary>
	/// The crash count resets on each restart, so the 50 crashes must happen within one run.
	/// </summary>
	public void CheckNumberOfCarCrashes() 
	{
		numberOfCrashedCars++;
		if(numberOfCrashedCars >= 50) 
		{
			googlePlayServices.CompleteAchievement("ACHIEVEMENT_ID_CRASHED_CARS");
		}
	}
	
	public void CheckCollectedCoins() 
	{
		numberOfCollectedCoins++;
		PlayerPrefs.SetInt("numberOfCollectedCoins", numberOfCollectedCoins);
		if(numberOfCollectedCoins >= 10000) 
		{
			googlePlayServices.CompleteAchievement("ACHIEVEMENT_ID_COLLECTED_COINS");
		}
	}
	
	MultiplayerManager googlePlayServices;
	
	public void CheckReachLevelEnd() 
	{
		googlePlayServices.CompleteAchievement("ACHIEVEMENT_ID_LEVEL_END");
		
		GoogleAnalyticsV3.instance.LogEvent ("Game Play", "Finish " + gameMode.ToString (), "Game Completed", 1);
	}
	#endregion

	public void ChangeCamera() {
		cameraFollow.ChangeCamera (-1);
	}


	/// <summary>
	/// Pauses only from Playing, and shows the pause GUI one yield later, after the sound is
	/// paused.
	/// </summary>
	IEnumerator OnApplicationPause(bool pause) 
	{
		if (pause && gameState == GameState.Playing) {
			gameState = GameState.Paused;
			soundController.PauseMusic (Music.Game);
			soundController.PauseAll ();
			yield return null;
			guiController.TogglePause (true);
		}
	}

	IEnumerator OnApplicationFocus(bool focusStatus) {
		if (gameState == GameState.Paused) {
			soundController.PauseMusic (Music.Game);
			soundController.PauseAll ();
			yield return null;
		}
	}

	/// <summary>
	/// Keeps the banner only on the score screen or while paused.
	/// </summary>
	void BannerAdLoaded() {
		if (gameState != GameState.ScoreScreen && gameState != GameState.Paused)
			AdsManager.HideBanner ();
	}

	/// <summary>
	/// Returns every active car and on-screen tile to its pool and resets money, health and timers.
	/// ResumeGame restores the GUI and sound, and the state is then set to Starting so the
	/// countdown runs again. The helicopter is only active in HotPursuit, so only that mode resets
	/// it.
	/// </summary>
	public void RestartGame() {
		for(int i = 0; i < aiCars.Length; i++) 
		{
			if(aiCars[i].IsActive) DestroyCar(i);
		}
		
		for(int i = 0; i < tilesInLine.Length; i++) 
		{
			if(tilesInLine[i].IsOnTheScene) DestroyTile(i);
		}
		
		ResetCoins();
		
		aiFollowAmount = 40f;
		carHealth = 100f;
		mileage = 0f;
		earnedMoney = 0f;
		collectedCoins = 0f;
		numberOfCrashedCars = 0;
		
		gameTimer = 180f;
		
		soundController.StopAllSFX();
		
		soundController.StopMusic();
		soundController.PlayMusic(Music.Game);
		soundController.PlaySFX(SoundFX.Engine, 1f, false, false);
		ResumeGame ();
		
		guiController.ResetAll();
		
		countDownTimer = 4f;
		endCountDownTimer = 4f;
		
		gameState = GameState.Starting;
		
		carController.ResetCar();
		cameraFollow.Reset();
		if(gameMode == GameMode.HotPursuit) heli.Reset();
		
		AdsManager.HideBanner();
		AdsManager.RequestInterstitialAd();

		numOfPlay++;
		GoogleAnalyticsV3.instance.LogEvent ("Game Play", "Play " + gameMode.ToString (), "# Playing", numOfPlay);
	}
}
