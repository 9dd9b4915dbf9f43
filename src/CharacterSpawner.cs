/*
 * Runs a networked match on the server. Players are queued as they arrive, and once the queue
 * matches the lobby's player count the server spawns players and builds one set of block grids for
 * each game in the level data. For each game and team, lobby members flagged "Attacker" get block
 * players and the rest get action players; CPUs can fill the empty slots. Every spawned player
 * goes into a shared list that pause and resume walk, and its death and victory events decide when
 * the match ends. Rematch and return-to-lobby despawn every object that is not a player's and then
 * change scene.
 */
using Unity.Netcode;
using Unity.Services.Lobbies;
using UnityEngine.UIElements;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using UnityEngine.SceneManagement;

public class CharacterSpawner : NetworkBehaviour
{
    [SerializeField] private LevelDataManager levelManager;
    /// <summary>
    /// Every player registered through InstantiatePlayer or InstantiateCPU, with its game index;
    /// the pause and resume RPCs enable or disable these.
    /// </summary>
    private List<AllocatedPlayers> players = new();
    [SerializeField] private ItemControl itemControl;
    [SerializeField] private CoinControl coinControl;
    [SerializeField] public UIDocument ultimateMeterA;
    [SerializeField] public UIDocument ultimateMeterB;
    [SerializeField] public GameObject ultimateLight;

    [SerializeField] private GameObject actionPlayerPrefab;
    [SerializeField] private GameObject actionCPUPrefab;
    [SerializeField] private GameObject blockPlayerPrefab;
    [SerializeField] private GameObject blockCPUPrefab;
    SceneHandler sceneHandler;

    [SerializeField] private GameObject blockGridPrefab;
    /// <summary>
    /// One list of grids per game, indexed by game index. It starts as an empty array, so the pause
    /// and resume loops do nothing before grids are generated.
    /// </summary>
    private List<BlockGrid>[] blockGrids = new List<BlockGrid>[0];

    /// <summary>
    /// Despite its name, GenerateBlockGridsServerRpc sets this to the index of the game being
    /// built, which GridSetUp reads for placement and storage.
    /// </summary>
    private int gameCount = 0;

    public bool mouseVictor = false;
    /// <summary>
    /// Counts death events; the match is lost when this reaches mouseCount, which rises by one for
    /// each action player spawned, human or CPU.
    /// </summary>
    private int lostMice = 0;
    private int mouseCount = 0;

    //Singleton
    private static CharacterSpawner _instance;
    /// <summary>
    /// Lazily finds an existing spawner in the scene, or creates a new GameObject holding one if
    /// none exists.
    /// </summary>
    public static CharacterSpawner Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<CharacterSpawner>();

                if (_instance == null)
                {
                    _instance = new GameObject("CharacterSpawner").AddComponent<CharacterSpawner>();
                }
            }
            return _instance;
        }
    }

    public void Rematch()
    {
        RematchServerRpc();
    }

    [ServerRpc]
    public void RematchServerRpc()
    {
        // Does nothing unless networking is running and not shutting down.
        if (NetworkManager == null || !NetworkManager.IsListening)
        {
            return;
        }

        if (NetworkManager.ShutdownInProgress) return;

        // Only server-owned objects that are not a connected client's player object are removed,
        // so player objects carry over into the reloaded scene.
        NetworkObject[] allNetworkObjects = FindObjectsOfType<NetworkObject>();

        // Iterate through each NetworkObject
        foreach (NetworkObject netObj in allNetworkObjects)
        {
            // Check if the NetworkObject is owned by the server
            if (netObj.OwnerClientId == NetworkManager.ServerClientId)
            {
                // Despawn the NetworkObject
                if (!NetworkManager.ConnectedClients.Values.Any((client) => client.PlayerObject == netObj))
                {
                    netObj.Despawn(true);
                    Destroy(netObj.gameObject);
                }
            }
        }

        // Reloads the current scene for the rematch.
        sceneHandler.SwitchScene(SceneManager.GetActiveScene().name);
    }

    public void Return()
    {
        ReturnToLobbyServerRpc();
    }

    [ServerRpc]
    public void ReturnToLobbyServerRpc()
    {
        if (NetworkManager == null || !NetworkManager.IsListening)
        {
            return;
        }

        if (NetworkManager.ShutdownInProgress) return;

        // Unlike a rematch, this ignores ownership and removes every object that is not a
        // connected client's player object.
        NetworkObject[] allNetworkObjects = FindObjectsOfType<NetworkObject>();

        // Iterate through each NetworkObject
        foreach (NetworkObject netObj in allNetworkObjects)
        {
            // Check if the NetworkObject is not a connected client's player object
            if (!NetworkManager.ConnectedClients.Values.Any((client) => client.PlayerObject == netObj))
            {
                // Despawn the NetworkObject
                netObj.Despawn(true);
                Destroy(netObj.gameObject);
            }
        }

        // Shuts networking down and loads the lobby scene.
        sceneHandler.ShutDownAndLoadScene(sceneHandler.lobbySceneName);
    }


    private void Awake()
    {
        // Found by scene search, so the serialized levelManager value is replaced at startup.
        sceneHandler = FindFirstObjectByType<SceneHandler>();
        levelManager = FindFirstObjectByType<LevelDataManager>();
    }
    void Start()
    {
        // Only the server waits for players and spawns them.
        if (IsServer)
        {
            StartCoroutine("WaitTillLoader");
        }
    }

    IEnumerator WaitTillLoader()
    {
        // Polls once per frame until the queued count equals the lobby's player count; with 4
        // lobby players and 3 queued, it keeps waiting.
        Unity.Services.Lobbies.Models.Lobby lobby = NetworkingControl.LobbyInstance.currentLobby;

        while(lobby.Players.Count != playerQueue.Count)
        {
            yield return null;
        }
        // SpawnPlayers is async and reads blockGrids after its lobby fetch, so it depends on the
        // grids built by the next call being in place by then.
        SpawnPlayers();
        GenerateBlockGridsServerRpc();
    }

    public bool PlayersLoaded(int playerCount)
    {
        if (playerQueue.Count != playerCount)
        {
            return false;
        }
        return true;
    }

    public int GetGameCount()
    {
        return LvlData().games.Length;
    }
    public int GetPlayerCount(int gameIndex, PlayerType playerType)
    {
        // Counts only client-controlled guide entries of the given player type.
        return LvlData().games[gameIndex].playersGuide.players.Count(p => p.playerType == playerType && p.controlType == PlayerPrefs.PlayerControlType.Client);
    }

    public int[] GetPlayerIDs()
    {
        // IDs come out in queue order; QueueNewPlayer numbers them from 1.
        int[] ids = new int[playerQueue.Count];

        for (int i = 0; i < playerQueue.Count; i++)
        {
            ids[i] = playerQueue[i].playerID;
        }

        return ids;
    }

    public LevelData LvlData()
    {
        return levelManager.GetLevelData();
    }

    public int GetTeamCount(int gameIndex)
    {
        return LvlData().games[gameIndex].playersGuide.teamCount;
    }

    public Color[] GetTeamColors()
    {
        return LvlData().teamColors.colors;
    }

    /// <summary>
    /// Returns one count per team. With teamCount 2 you get two entries, each counting the guide
    /// entries of that type and team whose required flag matches.
    /// </summary>
    public int[] GetPlayerCountByTeams(int gameIndex, PlayerType playerType, bool required = true)
    {
        int teamCount = GetTeamCount(gameIndex);
        int[] intList = new int[teamCount];

        for (int i = 0; i < teamCount; i++)
        {
            intList[i] = LvlData().games[gameIndex].playersGuide.players.Count(p => p.playerType == playerType && p.teamIndex == i && p.required == required);
        }

        return intList;
    }

    [ServerRpc]
    public void GenerateBlockGridsServerRpc()
    {
        int gameCount = LvlData().games.Length;
        this.gameCount = gameCount - 1;
        // Allocates one empty list per game before any grid is placed.
        blockGrids = new List<BlockGrid>[gameCount];

        for (int i = 0; i < blockGrids.Length; i++)
        {
            blockGrids[i] = new List<BlockGrid>();
        }

        for (int i = 0; i < gameCount; i++)
        {
            // GridSetUp uses this index both to offset positions and to choose which list the
            // grids go into.
            this.gameCount = i;
            Game game = LvlData().games[i];
            if (game == null)
            {
                // Throws if a game entry is missing or its grid layout has not been loaded.
                throw new Exception("No Game Found");
            }
            if (game.gameBoard.localBlockGridLayout == null)
            {
                throw new Exception("Load through JSON");
            }

            GridSetUp(game.gameBoard.localBlockGridLayout);
        }
    }

    private void GridSetUp(GridLayout blockGridLayout)
    {
        Unity.Mathematics.int3 worldPos = blockGridLayout.spawnPos;

        foreach (BlockGridData bg in blockGridLayout.BlockGridData)
        {
            // Games are placed side by side along x. With 2 games, game index 1, spawn x 0 and
            // grid x 3, x = (-8 + 19) * 1 + 0 + 3 = 14; game index 0 gives -8 + 3 = -5. With a
            // single game the factor (Length-1) is 0, so only the spawn and grid offsets remain.
            int x = (-8 + (19 * this.gameCount)) * (LvlData().games.Length-1) + worldPos.x + bg.gridPosition.x;
            int y = worldPos.y + bg.gridPosition.y;

            GameObject go = Instantiate(blockGridPrefab, new Vector3(x, y, 0), Quaternion.identity);
            NetworkObject networkObject = go.GetComponent<NetworkObject>();

            // Ensure the object is spawned on the network
            if (networkObject != null)
            {
                // The grid is spawned on the network before GenerateGrid fills it.
                networkObject.Spawn();
            }
            else
            {
                Debug.LogError("Failed to spawn network object: NetworkObject component missing");
            }

            BlockGrid blockGrid = go.GetComponent<BlockGrid>();
            Vector2[] escapeBlocks = new Vector2[bg.escapeBlocks.Length];

            for(int i = 0; i < bg.escapeBlocks.Length; i++)
            {
                escapeBlocks[i] = new Vector2(bg.escapeBlocks[i].x, bg.escapeBlocks[i].y);
            }

            // The grid size comes from the two dimensions of the layout array.
            blockGrid.GenerateGrid(new Vector2(bg.blockGridLayout.GetLength(0), bg.blockGridLayout.GetLength(1)), bg.blockGridLayout, escapeBlocks);
            blockGrids[this.gameCount].Add(blockGrid);
        }
        
    }

    public int GetGameCountForPlayerType(PlayerType playerType)
    {
        return LvlData().games.Length;

    }

    /// <summary>
    /// Every registered player's death lands here, whatever its kind. With mouseCount 3, the third
    /// death sets a loss and ends the game.
    /// </summary>
    public void OnActionplayerDeath(Player controller)
    {
        lostMice++;
        if(lostMice >= mouseCount)
        {
            mouseVictor = false;
            EndGame();
        }
    }
    public void OnActionplayerVictory(Player controller)
    {
        // One victory is enough to end the game with the action players winning.
        mouseVictor = true;
        EndGame();
    }
    public void EndGame()
    {
        // Shows the end UI on clients, then freezes grids and players.
        EndGameClientRpc();
        PauseGameClientRpc();
    }
    [ClientRpc]
    void EndGameClientRpc()
    {
        if (NetworkManager == null || !NetworkManager.IsListening)
        {
            return;
        }

        sceneHandler.OverlayUI("Game End UI");
    }
    /// <summary>
    /// Freezes the game for 3 seconds at the start, then resumes.
    /// </summary>
    public IEnumerator PlayIntro()
    {
        PauseGameClientRpc();
        yield return new WaitForSeconds(3);
        ResumeGameClientRpc();
    }

    [ClientRpc]
    void PauseGameClientRpc(int GameIndex = 0)
    {
        if (NetworkManager == null || !NetworkManager.IsListening)
        {
            return;
        }

        // Only the owner disables grids. GameIndex picks a grid position inside each game's list,
        // not a game, so the default 0 affects the first grid of every game.
        if (IsOwner)
        {
            foreach (List<BlockGrid> blockGrid in blockGrids)
            {
                blockGrid[GameIndex].SetEnabled(false);
            }
        }
        foreach (var player in players)
        {
            player.player.SetEnabled(false);
            // Animated action players are also told about the pause so their own handling can
            // stop.
            if (player.player.TryGetComponent(out ActionPlayerAnimated action))
            {
                action.OnPause(true);
            }
        }
    }

    [ClientRpc]
    void ResumeGameClientRpc(int GameIndex = 0)
    {
        if (NetworkManager == null || !NetworkManager.IsListening)
        {
            return;
        }

        // Unlike pausing, every client re-enables grids, whoever owns this object.
        foreach (List<BlockGrid> blockGrid in blockGrids)
        {
            blockGrid[GameIndex].SetEnabled(true);
        }
        foreach (var player in players)
        {
            player.player.SetEnabled(true);
            if (player.player.TryGetComponent(out ActionPlayerAnimated action))
            {
                action.OnPause(false);
            }
        }
    }

    public async void SpawnPlayers() 
    {
            PersistentInfo customNetworkManager = NetworkManager as PersistentInfo;
            // Fetches a fresh copy of the lobby so the team and attacker data are current.
            List < Unity.Services.Lobbies.Models.Player>  clients = (await LobbyService.Instance.GetLobbyAsync(NetworkingControl.LobbyInstance.currentLobby.Id)).Players;


            for (int i = 0; i < LvlData().games.Length; i++)
            {
                for(int j = 0; j < LvlData().games[i].playersGuide.teamCount; j++)
                { 
                    bool control = false;
                    int instances = 0;

                    foreach (Unity.Services.Lobbies.Models.Player client in clients)
                    {
                        // Lobby members are matched to the team by comparing their "Team" value
                        // with the team index as a string.
                        if (client.Data["Team"].Value == j.ToString())
                        {
                            SessionPlayerData? playerData = SessionManager<SessionPlayerData>.Instance.GetPlayerData(client.Id);
                            if (playerData is null)
                            {
                                Debug.LogError("Failed to obtain sessionPlayerData");
                                // Missing session data aborts the whole spawn, so the intro never
                                // starts.
                                return;
                            }
                            // Links the lobby member to the queued transform through the client ID
                            // stored in the session.
                            var player = playerQueue.Find(queued => queued.clientId == playerData.Value.ClientID);


                            if (player != null)
                            {
                                // bool.ToString() gives "True", which is what the stored value
                                // must equal for a block player.
                                if (client.Data["Attacker"].Value == true.ToString())
                                {
                                    control = true;
                                    InstantiateBlockPlayer(player.transform, i, false, playerData.Value.ClientID, j);
                                }
                                else
                                {
                                    InstantiateActionPlayer(player.transform, i, false, playerData.Value.ClientID);
                                    mouseCount++;
                                }
                                // Counts the humans in this team, so CPUs only fill the remaining
                                // slots.
                                instances++;
                            }
                            else
                            {
                                Debug.LogError("Failed to obtain player from PlayerQueue");
                            }

                        }
                    }

                    // CPUs fill slots from instances up to maxPlayers. With maxPlayers 4 and one
                    // human action player, k runs 1..3: the first CPU becomes the block player,
                    // since no human took control, and the other two become action players.
                    if (customNetworkManager.includeCPUs.Value == 1)
                    {
                        for (int k = instances; k < customNetworkManager.maxPlayers.Value; k++)
                        {
                            // A new empty object serves as the CPU's parent transform.
                            GameObject emptyGameObject = new GameObject();
                            if (!control)
                            {
                                control = true;
                                InstantiateBlockPlayer(emptyGameObject.transform, i, true, 0, j);
                            }
                            else
                            {
                                InstantiateActionPlayer(emptyGameObject.transform, i, true, 0);
                                mouseCount++;
                            }
                        }
                    }
                }
            }

        // Starts the paused intro once spawning is done.
        StartCoroutine("PlayIntro");

    }

    /// <summary>
    /// A player that has arrived but is not yet spawned: its transform, its client ID and its
    /// sequential player ID.
    /// </summary>
    private class PlayerQueue
    {
        public Transform transform;
        public int playerID;
        public ulong clientId;

        public PlayerQueue(Transform transform, ulong clientId, int playerID)
        {
            this.transform = transform;
            this.clientId = clientId;
            this.playerID = playerID;
        }
    }

    private List<PlayerQueue> playerQueue = new List<PlayerQueue>();

    /// <summary>
    /// The next ID to hand out; it starts at 1 and rises by one for each queued player.
    /// </summary>
    private int lastPlayerID = 1;

    //Spawning players and databinding
    public void QueueNewPlayer(Transform transform, ulong clientId)
    {
        PlayerQueue playerQueue = new PlayerQueue(transform, clientId, lastPlayerID);
        lastPlayerID++;

        this.playerQueue.Add(playerQueue);
    }

    public void InstantiateActionPlayer(Transform transform, int gameIndex, bool isCpu, ulong clientId)
    {

        if (actionPlayerPrefab == null)
        {
            return;
        }

        // Action players start one unit right of and above the game's first grid; a grid at (11,
        // 2) gives (12, 3).
        Vector3 spawnpoint = blockGrids[gameIndex][0].transform.position;
        spawnpoint.x += 1;
        spawnpoint.y += 1;

        // The instance is parented to the given transform, either the queued player's or a fresh
        // empty object for a CPU.
        GameObject instance = isCpu ? Instantiate(actionCPUPrefab, transform) : Instantiate(actionPlayerPrefab, transform);
        instance.transform.position = spawnpoint;

        ActionPlayerController action = instance.GetComponent<ActionPlayerController>();

        if (!isCpu)
        {
            InstantiatePlayer(action, gameIndex);
        }
        else
        {
            InstantiateCPU(action, gameIndex);
        }
        NetworkSpawn(clientId, isCpu, instance);

    }

    public void InstantiateBlockPlayer(Transform transform, int gameIndex, bool isCpu, ulong clientId, int team)
    {
        if (blockPlayerPrefab == null)
        {
            return;
        }

        GameObject instance = isCpu ? Instantiate(blockCPUPrefab, transform) : Instantiate(blockPlayerPrefab, transform);
        
        BlockPlayer blockPlayer = instance.GetComponent<BlockPlayer>();
        // Each block player acts on the first grid of its game.
        blockPlayer.blockGrid = blockGrids[gameIndex][0];
        if (!isCpu)
        {
            InstantiatePlayer(blockPlayer, gameIndex);
        }
        else
        {
            InstantiateCPU(blockPlayer, gameIndex);
        }

        NetworkSpawn(clientId, isCpu, instance);
    }

    private void NetworkSpawn(ulong clientId, bool isCpu, GameObject instance)
    {
        NetworkObject networkObject = instance.GetComponent<NetworkObject>();

        // Ensure the object is spawned on the network
        if (networkObject != null)
        {
            // A human's object is owned by its client and destroyed with the scene; a CPU's object
            // stays owned by the server.
            if (!isCpu)
            {
                networkObject.SpawnWithOwnership(clientId, true);
            }
            else
            {
                networkObject.Spawn();
            }
        }
        else
        {
            Debug.LogError("Failed to spawn network object: NetworkObject component missing");
        }
    }

    /// <summary>
    /// Registers the player for pause and resume and routes its death and victory into the
    /// end-of-game logic; InstantiatePlayer does the same for humans.
    /// </summary>
    private void InstantiateCPU(Player player, int gameIndex)
    {
        AllocatedPlayers newPlayer = new()
        {
            player = player,
            gameIndex = gameIndex
        };
        players.Add(newPlayer);
        player.OnDeathEvent += OnActionplayerDeath;
        player.OnVictoryEvent += OnActionplayerVictory;
    }
    private void InstantiatePlayer(Player player, int gameIndex)
    {
        AllocatedPlayers newPlayer = new()
        {
            player = player,
            gameIndex = gameIndex
        };
        players.Add(newPlayer);
        player.OnDeathEvent += OnActionplayerDeath;
        player.OnVictoryEvent += OnActionplayerVictory;
    }

    /// <summary>
    /// Pairs a spawned player with the index of the game it belongs to.
    /// </summary>
    public struct AllocatedPlayers
    {
        public Player player;
        public int gameIndex;
    }
}
