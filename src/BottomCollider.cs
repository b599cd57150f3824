/*
 * Ends a run when a car enters this trigger during play: its first child is destroyed, its body
 * frozen, game over raised, and a lava effect spawned there.
 */
using UnityEngine;

public class BottomCollider : MonoBehaviour
{
    public GameObject lavaParticleEffect;
	
	private void OnTriggerEnter(Collider col)
	{
		if (DataController.gameState != DataController.GameState.Playing)
		{
			return;
		}

		if (col.gameObject.tag == "Car")
		{
            Destroy(col.transform.GetChild(0).gameObject);
            col.GetComponent<Rigidbody>().isKinematic = true;
            SingletonBehaviour<GameMessager>.Instance.GameToUI_GameOverEvent();
            Instantiate(lavaParticleEffect, col.transform.position, Quaternion.identity);
        }
	}
}
