/*
 * Pickup coin that pays one coin, advances the coin mission and plays a sound when the player's
 * car touches it. In Car Vs Cops a collected coin is sunk below ground and, like every coin, wraps
 * around the player in a grid of gridLength cells, coming back at ground height. In Loop Drive the
 * shared loop coin is moved instead, and Esc or the game-over panel hides it.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
    private CoinManager coinManager;
    private PlayerCar player;

    private void OnEnable()
    {
        coinManager = SingletonBehaviour<CoinManager>.Instance;
        player = SingletonBehaviour<PlayerManager>.Instance.GetPlayer();
        // Subscribing on enable and unsubscribing on disable keeps inactive pooled coins out of
        // the Esc handler.
        UIMessager.EscClickEvent += ClearCoin;
    }

    private void OnDisable()
    {
        UIMessager.EscClickEvent -= ClearCoin;
    }

    void ClearCoin()
    {
        if (DataController.topPanel == DataController.TopPanel.InGame && DataController.gameMode == DataController.GameMode.LoopDrive)
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }
    }

    void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "PlayerCar")
		{
            if (DataController.gameMode == DataController.GameMode.CarVsCops)
            {
                // The coin stays active but below ground; the next grid wrap in Update sets y back
                // to 0, reusing it.
                transform.position = new Vector3(transform.position.x, -10f, transform.position.z);
            }
            else
            {
                // Loop Drive uses one shared coin, so a pickup moves that coin instead of hiding
                // this one.
                coinManager.ChangeLoopModeCoinPos();
            }
            SingletonBehaviour<GameMessager>.Instance.GameToUI_GetCoinEvent(1);
            SingletonBehaviour<MissionManager>.Instance.UpdateMission(MissionManager.MissionType.GetOneCoin, 1);
            SingletonBehaviour<AudioController>.Instance.PlayGetCoinSoundEffect();
		}
	}

    void Update()
    {
        // This runs before the mode checks, so the game-over panel hides coins in every mode.
        if (DataController.topPanel == DataController.TopPanel.GameOver)
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }

        if (DataController.topPanel != DataController.TopPanel.InGame || player == null || DataController.gameMode != DataController.GameMode.CarVsCops)
        {
            return;
        }

        // With gridLength 7, a coin 15 units behind the player (below -14) moves 21 forward, to 6
        // ahead, at y 0.
        if (transform.position.z - player.transform.position.z < coinManager.gridLength * (-2))
        {
            transform.position += Vector3.forward * coinManager.gridLength * 3f;
            transform.position = new Vector3(transform.position.x, 0f, transform.position.z);
        }
        else if (transform.position.z - player.transform.position.z > coinManager.gridLength * 2)
        {
            transform.position -= Vector3.forward * coinManager.gridLength * 3f;
            transform.position = new Vector3(transform.position.x, 0f, transform.position.z);
        }

        if (transform.position.x - player.transform.position.x < coinManager.gridLength * (-2))
        {
            transform.position += Vector3.right * coinManager.gridLength * 3f;
            transform.position = new Vector3(transform.position.x, 0f, transform.position.z);
        }
        else if (transform.position.x - player.transform.position.x > coinManager.gridLength * 2)
        {
            transform.position -= Vector3.right * coinManager.gridLength * 3f;
            transform.position = new Vector3(transform.position.x, 0f, transform.position.z);
        }
    }
}
