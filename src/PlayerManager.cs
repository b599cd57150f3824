/*
 * Holds the one player car. It places the car at a start position for the current mode, applies
 * the saved skin, revives it when the UI reports a revive, and spawns a short-lived explosion.
 * Event subscriptions are paired in OnEnable and OnDisable.
 */
using UnityEngine;

public class PlayerManager : SingletonBehaviour<PlayerManager> {

    public PlayerCar player;

    [Header("player explosion---")]
    public GameObject playerExplosionPrefab;

    [Header("player init pos --- ")]
    public Vector3 playerChaseInitPos = Vector3.zero;
    public Vector3 playerLoopInitPos = new Vector3(1, 0, 0);

    private void OnEnable()
    {
        UIMessager.EscClickEvent += OnBackBtnClick;
        UIMessager.SucceedRevivingEvent += RevivePlayer;
    }

    private void OnDisable()
    {
        UIMessager.EscClickEvent -= OnBackBtnClick;
        UIMessager.SucceedRevivingEvent -= RevivePlayer;
    }

    void OnBackBtnClick()
    {
        if (DataController.topPanel==DataController.TopPanel.SubModeStart)
        {
            return;
        }
    }

    public void GeneratePlayer()
    {
        Debug.Log("generate palyer");
        Vector3 initPos = DataController.gameMode == DataController.GameMode.CarVsCops ? playerChaseInitPos : playerLoopInitPos;
        // The second BoxCollider is enabled only in CarVsCops; component order on the prefab
        // matters.
        player.GetComponents<BoxCollider>()[1].enabled = DataController.gameMode == DataController.GameMode.CarVsCops;
        player.HideTrail();
        // Switching the car off and then on forces OnEnable on its scripts. That resets health,
        // fever and Rigidbody velocity even when the car was already active.
        player.gameObject.SetActive(false);
        player.gameObject.SetActive(true);
        player.transform.position = initPos;
        player.transform.rotation = Quaternion.identity;
        // Hidden first and shown again so the trails start after placement; ShowTrail adds a 0.4 s
        // delay.
        player.ShowTrail();

        // The skin index is 1-based and defaults to 1. Meshes wrap every 10, while textures are
        // indexed directly, so index 12 uses mesh 1 with texture 11.
        int index = PlayerPrefs.GetInt("UsingSkinIndex", 1);
        player.GetComponent<MeshFilter>().sharedMesh= SingletonBehaviour<SkinManager>.Instance.carMeshObjs[(index - 1) % 10].GetComponent<MeshFilter>().sharedMesh;
        player.GetComponent<MeshRenderer>().materials[0].mainTexture=SingletonBehaviour<SkinManager>.Instance.carTextures[index - 1];
    }

    void RevivePlayer()
    {
        if (player!=null)
        {
            player.gameObject.SetActive(true);
            player.ResetPlayer();
            // Order matters: ResetPlayer clears isInHurtState, and protection then starts a fresh
            // invulnerability window.
            player.SetInProtectionMode();
        }
    }

    public void GeneratePlayerExplosion()
    {
        GameObject obj = Instantiate(playerExplosionPrefab, player.transform.position, Quaternion.identity);
        // The explosion object is destroyed after 2 s.
        Destroy(obj, 2f);
    }

    public PlayerCar GetPlayer()
    {
        return player;
    }
}
