/*
 * Adds rocket firing to the player plane: after the inherited input handling, Space spawns
 * rocketPrefab at the plane's position and facing, but only in the editor and the Windows player.
 */
using UnityEngine;

public class PlayerRocketWarplane : PlayerWarplane
{
    public GameObject rocketPrefab;

    protected override void Update()
    {
        base.Update();
        if (Application.isEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                ShotRocket();
            }
            
        }
    }

    private void ShotRocket()
    {
        Instantiate(rocketPrefab, tform.position, tform.rotation);
    }
}
