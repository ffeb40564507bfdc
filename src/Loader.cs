/*
 * Lobby screen for legacy Unity networking. One OnGUI decides which view to draw from
 * Network.isServer, Network.isClient and the local isWaitForServerClient flag: the idle menu, the
 * host view with a players table and Start, the connected-client view, or the IP entry view. The
 * network callbacks change descriptionTop and that flag to move between views. Start Game sends an
 * RPC to every peer, including the host, and each one loads nextSceneID. All layout rects come
 * from screen fractions and are computed once in Start.
 */
using UnityEngine;

public class Loader : MonoBehaviour
{
    public int nextSceneID;
    public GUIStyle textStyle;
    public GUIStyle smallTextStyle;
    private GUIStyle buttonStyle;

    public Texture2D rightCreateButtonPart;
    public Texture2D rightJoinButtonPart;
    public Texture2D leftButtonPart;
    public Texture2D middleButtonPart;
    public Texture2D rightButtonPart;

    private Rect[] createServerRect;
    private Rect[] joinToServerRect;
    private Rect descriptionTopRect;
    private Rect ipAdressRect;
    private Rect[] connectButtonRect;
    private Rect playersInfoRect;
    private Rect statusDescriptionRect;
    private Rect statusRect;
    private Rect[] backButtonRect;
    private Rect[] StartButtonRect;

    private string descriptionTop;
    private string ipAdress;
    private bool isWaitForServerClient;

    virtual protected void Start()
    {
        // A copy of textStyle with black text, so the button captions can differ without changing
        // the label style.
        buttonStyle = new GUIStyle(textStyle);
        buttonStyle.normal.textColor = Color.black;

        descriptionTop = string.Empty;
        ipAdress = "192.168.9.175";

        float width = Screen.width * 0.4f;
        float height = Screen.height * 0.15f;

        // Multi-part buttons get four rects each, as GetTrippleButtonRect returns them. Create and
        // join use the wider right slice for their own right textures.
        createServerRect = GetTrippleButtonRect(0.5f, 0.3f, width, height, false);
        joinToServerRect = GetTrippleButtonRect(0.5f, 0.55f, width, height, false);
        descriptionTopRect = GetRect(0.5f, 0.4f, width, height);
        ipAdressRect = GetRect(0.5f, 0.35f, width, height / 2f);
        connectButtonRect = GetTrippleButtonRect(0.5f, 0.6f, width, height, true);

        statusDescriptionRect = GetLeftRect(0.05f, 0.7f, "Connection status", smallTextStyle);
        statusRect = GetLeftRect(0.05f, 0.75f, width, height / 2f);
        playersInfoRect = GetRect(0.5f, 0.6f, Screen.width * 0.5f, Screen.height * 0.3f);
        backButtonRect = GetTrippleButtonRect(0.9f, 0.1f, width / 2f, height / 2f, true);
        StartButtonRect = GetTrippleButtonRect(0.5f, 0.7f, width, height, true);
    }

    virtual protected void OnGUI()
    {
        // This writes to the shared GUI skin, so every later control that uses it gets these sizes
        // too.
        GUI.skin.button.fontSize = 30;
        GUI.skin.textField.fontSize = 30;

        // The branch order matters. Server and client are checked before the local waiting flag,
        // so a live connection always chooses the view.
        if (!Network.isServer && !isWaitForServerClient && !Network.isClient)
        {
            if (DrawTrippleButton(createServerRect, leftButtonPart, middleButtonPart, rightCreateButtonPart, "Create Server", buttonStyle))
            {
                CreateServer();
                descriptionTop = "Provide IP adress to your friends";
                // The rect is refit to the new text's size, centred at 20% of the screen height.
                descriptionTopRect = GetRect(0.5f, 0.2f, descriptionTop, textStyle);
            }

            if (DrawTrippleButton(joinToServerRect, leftButtonPart, middleButtonPart, rightJoinButtonPart, "Join to Server", buttonStyle))
            {
                descriptionTop = "Put server IP adress here";
                descriptionTopRect = GetRect(0.5f, 0.2f, descriptionTop, textStyle);
                isWaitForServerClient = true;
            }

            if (DrawTrippleButton(backButtonRect, leftButtonPart, middleButtonPart, rightButtonPart, "Back", buttonStyle))
            {
                Application.LoadLevel(0);
            }
        }
        else if (Network.isServer)
        {
            GUI.Label(descriptionTopRect, descriptionTop, textStyle);
            GUI.Label(ipAdressRect, Network.player.ipAddress, textStyle);
            DisplayConnectionStatus();
            DisplayConnectedPlayersTable();

            if (DrawTrippleButton(StartButtonRect, leftButtonPart, middleButtonPart, rightButtonPart, "Start Game", buttonStyle))
            {
                // RPCMode.All includes the sender, so the host runs StartGame and loads the scene
                // along with the clients.
                networkView.RPC("StartGame", RPCMode.All);
            }

            if (DrawTrippleButton(backButtonRect, leftButtonPart, middleButtonPart, rightButtonPart, "Back", buttonStyle))
            {
                DisconnectFromServer();
            }
        }
        else if (Network.isClient)
        {
            GUI.Label(descriptionTopRect, descriptionTop, textStyle);

            if (DrawTrippleButton(connectButtonRect, leftButtonPart, middleButtonPart, rightButtonPart, "Disconnect", buttonStyle))
            {
                DisconnectFromServer();
            }

            DisplayConnectionStatus();

            // Back button;
            if (DrawTrippleButton(backButtonRect, leftButtonPart, middleButtonPart, rightButtonPart, "Back", buttonStyle))
            {
                DisconnectFromServer();
                isWaitForServerClient = false;
            }
        }
        else if (isWaitForServerClient)
        {
            GUI.Label(descriptionTopRect, descriptionTop, textStyle);
            // TextField returns the edited text each frame, and JoinToServer uses whatever it
            // holds when Connect is pressed.
            ipAdress = GUI.TextField(ipAdressRect, ipAdress);

            if (DrawTrippleButton(connectButtonRect, leftButtonPart, middleButtonPart, rightButtonPart, "Connect to Server", buttonStyle))
            {
                JoinToServer();
            }

            DisplayConnectionStatus();

            // Back button;
            if (DrawTrippleButton(backButtonRect, leftButtonPart, middleButtonPart, rightButtonPart, "Back", buttonStyle))
            {
                isWaitForServerClient = false;
            }

        }
    }

    /// <summary>
    /// Clearing the waiting flag here only matters once the peer is no longer a client. While
    /// connected, the isClient branch of OnGUI already takes priority.
    /// </summary>
    virtual protected void OnConnectedToServer() 
    {
        descriptionTop = "Wait while server starting the game";
        descriptionTopRect = GetRect(0.5f, 0.2f, descriptionTop, textStyle);
        isWaitForServerClient = false;
    }

    /// <summary>
    /// On a client, losing the connection returns the view to the IP entry screen with its prompt
    /// rebuilt. On the host, it only clears the flag.
    /// </summary>
    virtual protected void OnDisconnectedFromServer()
    {
        if (Network.isServer)
        {
            isWaitForServerClient = false;
        }
        else
        {
            isWaitForServerClient = true; 
            descriptionTop = "Put server IP adress here";
            descriptionTopRect = GetRect(0.5f, 0.2f, descriptionTop, textStyle);
        }
    }

    virtual protected void CreateServer()
    {
        // Allows up to 10 connections on port 25000 without NAT punchthrough. JoinToServer must
        // use the same port.
        Network.InitializeServer(10, 25000, false);
    }

    virtual protected void JoinToServer()
    {
        Network.Connect(ipAdress, 25000);
    }

    [RPC]
    virtual protected void StartGame()
    {
        Application.LoadLevel(nextSceneID);
    }

    virtual protected void DisconnectFromServer()
    {
        Network.Disconnect();
    }

    /// <summary>
    /// Built with GUILayout inside playersInfoRect. A header row comes first, then a row for the
    /// local host from Network.player, then one row per entry in Network.connections. FlexibleSpace
    /// pushes the ID, IP and ping columns apart.
    /// </summary>
    private void DisplayConnectedPlayersTable()
    {
        NetworkPlayer[] players = Network.connections;

        GUILayout.BeginArea(playersInfoRect, smallTextStyle);
        GUILayout.BeginHorizontal();
        GUILayout.Label("Player ID", smallTextStyle);
        GUILayout.FlexibleSpace();
        GUILayout.Label("Player IP adress", smallTextStyle);
        GUILayout.FlexibleSpace();
        GUILayout.Label("Ping", smallTextStyle);
        GUILayout.EndHorizontal();

        // Server have a separate row
        GUILayout.BeginHorizontal();
        NetworkPlayer server = Network.player;
        GUILayout.Label(server.ToString(), smallTextStyle);
        GUILayout.FlexibleSpace();
        GUILayout.Label(Network.player.ipAddress, smallTextStyle);
        GUILayout.FlexibleSpace();
        int serverPing = Network.GetLastPing(Network.player);
        GUILayout.Label(serverPing.ToString(), smallTextStyle);
        GUILayout.EndHorizontal();

        // And other players have other rows
        GUILayout.BeginVertical();
        for (int i = 0; i < players.Length; i++)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label(players[i].ToString(), smallTextStyle);
            GUILayout.FlexibleSpace();
            GUILayout.Label(players[i].ipAddress, smallTextStyle);
            GUILayout.FlexibleSpace();
            GUILayout.Label(Network.GetLastPing(players[i]).ToString(), smallTextStyle);
            GUILayout.EndHorizontal();
        }
        GUILayout.EndVertical();
        GUILayout.EndArea();
    }

    private void DisplayConnectionStatus()
    {
        GUI.Label(statusDescriptionRect, "Connection status", smallTextStyle);
        // peerType shows the current state as its enum name, such as Disconnected, Server or
        // Client.
        GUI.Label(statusRect, Network.peerType.ToString(), smallTextStyle);
    }

    /// <summary>
    /// left and top are screen fractions that mark the rect's centre. On a 1000x800 screen,
    /// GetRect(0.5, 0.3, 400, 120) gives x = 500 - 200 = 300 and y = 240 - 60 = 180.
    /// </summary>
    protected Rect GetRect(float left, float top, float width, float height)
    {
        return new Rect(Screen.width * left - width / 2f, Screen.height * top - height / 2f, width, height);
    }

    protected Rect GetRect(float left, float top, string contentString, GUIStyle style)
    {
        Vector2 size = style.CalcSize(new GUIContent(contentString));
        return new Rect(Screen.width * left - size.x / 2f, Screen.height * top - size.y / 2f, size.x, size.y);
    }

    protected Rect GetRect(float left, float top, GUIContent content, GUIStyle style)
    {
        Vector2 size = style.CalcSize(content);
        return new Rect(Screen.width * left - size.x / 2f, Screen.height * top - size.y / 2f, size.x, size.y);
    }

    /// <summary>
    /// The left edge sits at the screen fraction instead of being centred. Only the vertical
    /// position is centred.
    /// </summary>
    protected Rect GetLeftRect(float left, float top, float width, float height)
    {
        return new Rect(Screen.width * left, Screen.height * top - height / 2f, width, height);
    }

    protected Rect GetLeftRect(float left, float top, string contentString, GUIStyle style)
    {
        Vector2 size = style.CalcSize(new GUIContent(contentString));
        return new Rect(Screen.width * left, Screen.height * top - size.y / 2f, size.x, size.y);
    }

    /// <summary>
    /// Index 0 is the whole clickable area. Indices 1 to 3 are the left cap, the middle and the
    /// right part. Simple buttons split the width 10/80/10, and the others split it 10/60/30, so a
    /// width of 400 gives 40, 320, 40 or 40, 240, 120.
    /// </summary>
    protected Rect[] GetTrippleButtonRect(float left, float top, float width, float height, bool isSimpleButton)
    {
        Rect[] rects = new Rect[4];
        rects[0] = GetRect(left, top, width, height);

        if (isSimpleButton)
        {
            rects[1] = new Rect(Screen.width * left - width / 2f, Screen.height * top - height / 2f, width * 0.1f, height);
            rects[2] = new Rect(Screen.width * left - width / 2f + width * 0.1f, Screen.height * top - height / 2f, width * 0.8f, height);
            rects[3] = new Rect(Screen.width * left - width / 2f + width * 0.9f, Screen.height * top - height / 2f, width * 0.1f, height);
        }
        else
        {
            rects[1] = new Rect(Screen.width * left - width / 2f, Screen.height * top - height / 2f, width * 0.1f, height);
            rects[2] = new Rect(Screen.width * left - width / 2f + width * 0.1f, Screen.height * top - height / 2f, width * 0.6f, height);
            rects[3] = new Rect(Screen.width * left - width / 2f + width * 0.7f, Screen.height * top - height / 2f, width * 0.3f, height);
        }
        
        return rects;
    }

    /// <summary>
    /// Draws the three textures and the caption over the middle part, then places a button with
    /// empty text over the whole area. It returns true only on the frame of a click.
    /// </summary>
    protected bool DrawTrippleButton(Rect[] rects, Texture2D leftTexture, Texture2D centerTexture, Texture2D rightTexture, string text, GUIStyle style)
    {
        GUI.DrawTexture(rects[1], leftTexture);
        GUI.DrawTexture(rects[2], centerTexture);
        GUI.DrawTexture(rects[3], rightTexture);
        GUI.Label(rects[2], text, style);

        if (GUI.Button(rects[0], string.Empty, style))
        {
            return true;
        }

        return false;
    }
}
