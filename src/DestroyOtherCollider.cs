/*
 * Raises game over when an object tagged Car collides with this one, in any game state.
 */
using UnityEngine;

public class DestroyOtherCollider : MonoBehaviour
{
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Car") 
        {
            SingletonBehaviour<GameMessager>.Instance.GameToUI_GameOverEvent();
        }
    }
}
