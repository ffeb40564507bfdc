/*
 * Sets up a two-team network match. The local player's numeric ID picks the team, that team's
 * plane is spawned through Network.Instantiate, and the follow camera is attached to it. Every
 * frame it checks both teams' building lists and sets UserInterface.Instance.Mode to Win or Loose
 * from the local team's side.
 */
using UnityEngine;

public class NetworkGameController : MonoBehaviour
{
    public Transform spawnRedTeam;
    public Transform spawnBlueTeam;
    public SmoothFollow sf;
    public GameObject WarplanePrefab;
    public Transform player;
    bool isRedTeam;
    public Transform[] RedTeamBuildings;
    public Transform[] BlueTeamBuildings;
    #region Core Methods

    void Awake()
    {
        // When the scene starts with no connection, a one-slot server is opened so
        // Network.Instantiate still works for a single player.
        if (Network.peerType == NetworkPeerType.Disconnected)
        {
            Network.InitializeServer(1, 25000, false);
        }
    }

    // Use this for initialization
	void Start ()
    {
        // The ID string parses as a number. Even IDs join red and odd IDs join blue, so 0 is red,
        // 1 is blue and 2 is red.
        int playerID = int.Parse(Network.player.ToString());
        if (playerID % 2 == 0)
        {
            isRedTeam = true;
        }
        else
        {
            isRedTeam = false;
        }

        Transform spawnPosition;
        if (isRedTeam)
        {
            spawnPosition = spawnRedTeam;
        }
        else
        {
            spawnPosition = spawnBlueTeam;
        }

        GameObject player = (GameObject)Network.Instantiate
        (WarplanePrefab, spawnPosition.position, spawnPosition.rotation, 0);

        // The camera is placed on the plane before the follow target is set, so following starts
        // from the spawn point.
        Camera.main.transform.position = player.transform.position;
        Camera.main.transform.rotation = player.transform.rotation;

        this.player = player.transform;


        player.GetComponent<NetworkPlayerWarplane>().spawn = spawnPosition;
        sf.target = player.transform;
    }
    #endregion
    void Update()
    {
        bool win = true;
        bool loose = true;

        // Destroyed Unity objects compare equal to null, so win stays true only if every red
        // building is gone. An empty array counts as all gone.
        for (int i = 0; i < RedTeamBuildings.Length; i++)
        {
            if (RedTeamBuildings[i] != null)
            {
                win = false;
            }
        }

        for (int i = 0; i < BlueTeamBuildings.Length; i++)
        {
            if (BlueTeamBuildings[i] != null)
            {
                loose = false;
            }
        }

        // All red buildings gone means red lost. That check runs first, so if both sides are wiped
        // out in the same frame, red loses.
        if (win)
        {
            if (isRedTeam)
            {
                UserInterface.Instance.Mode = InterfaceMode.Loose;
            }
            else
            {
                UserInterface.Instance.Mode = InterfaceMode.Win;
            }
        }
        else if (loose)
        {
            if (isRedTeam)
            {
                UserInterface.Instance.Mode = InterfaceMode.Win;
            }
            else
            {
                UserInterface.Instance.Mode = InterfaceMode.Loose;
            }
        }
    }
}
