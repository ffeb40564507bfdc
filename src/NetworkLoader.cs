/*
 * Adds artwork to the base loader's network screen: a full-screen background drawn under the base
 * GUI and a banner drawn over it. Both rectangles are sized once at Start, and the network
 * overrides just defer to the base class.
 */
using UnityEngine;

public class NetworkLoader : Loader
{
    public Texture2D backgroundTexture;
    public Texture2D bannerTexture;

    Rect backgroundRect;
    Rect bannerRect;

    protected override void Start()
    {   
        backgroundRect = new Rect(0, 0, Screen.width, Screen.height);
        // Anchors the banner to the bottom-left corner: with a 480-pixel-high screen and
        // bannerSizeY 80, the banner starts at y = 400.
        bannerRect = new Rect(0, Screen.height - Interface.bannerSizeY, Interface.bannerSizeX, Interface.bannerSizeY);

        base.Start();
    }
     
    protected override void OnGUI()
    {
        GUI.DrawTexture(backgroundRect, backgroundTexture);

        base.OnGUI();

        // Drawn after the base GUI so the banner stays on top of it.
        GUI.DrawTexture(bannerRect, bannerTexture);
    }

    // Создать сервер.
    protected override void CreateServer()
    {
        base.CreateServer();
    }

    // Присоединиться к серверу.
    protected override void JoinToServer()
    {
        base.JoinToServer();
    }

    // Отключиться с сервера.
    protected override void DisconnectFromServer()
    {
        base.DisconnectFromServer();
    }

    // Подключились к серверу.
    protected override void OnConnectedToServer()
    {
        base.OnConnectedToServer();
    }

    // Отключились от сервера.
    protected override void OnDisconnectedFromServer()
    {
        base.OnDisconnectedFromServer();
    }

    // Начинаем игру. Начнётся геймплей-сцена.
    [RPC]
    protected override void StartGame()
    {
        base.StartGame();
    }
}
