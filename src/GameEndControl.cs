/*
 * Connects the end-game UI's buttons to the spawner. Return and rematch pass straight through,
 * while Next first increments the shared level ID and then requests a rematch.
 */
using Unity.Netcode;
using UnityEngine;

public class GameEndControl : NetworkBehaviour
{
    [SerializeField] private GameEndUI endUI;

    void Awake()
    {
        RegisterEvents();
    }

    void OnEnable()
    {
        
    }

    void RegisterEvents()
    {
        endUI.ReturnToLobby.AddListener(Return);
        endUI.Rematch.AddListener(Rematch);
        endUI.Next.AddListener(Next);
    }

    void Return()
    {
        CharacterSpawner.Instance.Return();
    }

    void Rematch()
    {
        CharacterSpawner.Instance.Rematch();
    }

    void Next()
    {
        (NetworkManager.Singleton as PersistentInfo).levelID.Value++;
        this.Rematch();
    }
}
