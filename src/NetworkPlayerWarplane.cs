using UnityEngine;

public class NetworkPlayerWarplane : PlayerWarplane
{
    private Vector3 extraPosition;
    private Quaternion extraRotation;
    private NetworkView nView;
    private float extraSpeed;

    Rect shotRocketButtonRect;

    // Текстура для кнопки стрельбы.
    public Texture2D shotRocketTexture;

    public float rocketDelay = 1f;

    // Это таймер задержки.
    private float timer;

    // Заново появиться через resetTime.
    public float resetTime = 5f;

    // Интервал задержки.
    private float resetTimer;

    // Префаб, который нужно создать при нажатии на кнопку.
    public GameObject rocketPrefab;

    // Позиция для создания префаба.
    public Transform spawn;

    protected override void Start()
    {
        nView = networkView;

        // Устанавливаем координаты кнопок.
        shotRocketButtonRect = new Rect(Screen.width * 0.85f, Screen.height * 0.25f, Screen.height * 0.2f, Screen.height * 0.2f);

        base.Start();
    }

    // Этот метод синхранизирует информацию о самолёте с помощью сетевых пакетов.
    private void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo message)
    {
        if (stream.isWriting)     
        {
            extraPosition = tform.position;
            extraRotation = tform.rotation;
            extraSpeed = speed;

            stream.Serialize(ref extraPosition);
            stream.Serialize(ref extraRotation);
            stream.Serialize(ref extraSpeed);
        }
        else
        {
            stream.Serialize(ref extraPosition);
            stream.Serialize(ref extraRotation);
            stream.Serialize(ref extraSpeed);
        }
    }

    protected override void Update()
    {
        if (nView.isMine)
        {
            base.Update();

            if (Application.isEditor || Application.platform == RuntimePlatform.WindowsPlayer)
            {
                // Выстрелить по пробелу при наличии оружия.
                if (Input.GetKeyDown(KeyCode.Space) && timer >= rocketDelay)
                {
                    timer = 0;

                    nView.RPC("ShotRocket", RPCMode.All, tform.position, tform.rotation);
                }
            }

            if (SoundPlayer.Enabled && !audio.isPlaying)
               audio.Play();

            // Увеличиваем таймер задержки для стрельбы.
            if (timer < rocketDelay)
            {
                timer += Time.deltaTime;
            }

            // Если самолёт разбился, то делаем для него reset появление.
            if (isCrashed)
            {
                if (resetTimer < resetTime)
                {
                    resetTimer += Time.deltaTime;
                }
                else
                {
                    nView.RPC("Reset", RPCMode.All, spawn.position, spawn.rotation);
                }
            }
        }
    }

    // Проверить разбился ли самолёт.
    public void CheckCrash()
    {
        if (nView.isMine && speed > 400 && !noCrash)
        {
            nView.RPC("Crash", RPCMode.All);
        }
    }

    // Самолёт разбился.
    [RPC]
    void Crash()
    {
        explosion.enabled = true;
        explosion.emit = true;
		isCrashed = true;
        rbody.useGravity = true;

        // Звук взрыва.
		if (crash != null && audio != null)
			audio.PlayOneShot(crash);
    }

    protected override void OnGUI()
    {
        base.OnGUI();

        if (GUI.Button(shotRocketButtonRect, shotRocketTexture, style))
        {
            // Оружие перезаряжается.
            if (timer >= rocketDelay)
            {
                timer = 0;

                nView.RPC("ShotRocket", RPCMode.All, tform.position, tform.rotation);
            }
        }
    }

    [RPC]
    void Reset(Vector3 position, Quaternion rotation)
    {
        // Ставим самолёт в позицию spawn.
        tform.position = position;
        tform.rotation = rotation;

        // Делаем перегрузки false.
        rbody.useGravity = false;
        explosion.emit = false;
		isCrashed = false;
        resetTimer = 0;
        speed = 0;
    }

    [RPC]
    void ShotRocket(Vector3 position, Quaternion rotation)
    {
        // Создаём снаряд и устанавливаем чей это снаряд.
        GameObject rocket = (GameObject)Instantiate(rocketPrefab, position, rotation);
        rocket.GetComponent<Rocket>().isMine = nView.isMine;
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        // Если не локальный, то сделать его копируемым.
        if (!nView.isMine)
        {
            speed = extraSpeed;
            tform.position = Vector3.Lerp(tform.position, extraPosition, Time.deltaTime);
            tform.rotation = Quaternion.Lerp(tform.rotation, extraRotation, Time.deltaTime);
        }
    }
}
