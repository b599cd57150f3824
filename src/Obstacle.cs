/*
 * When the player car enters the trigger, flattens the object to 2.2×0.2×2.2, then after 1.5 s
 * tweens it to uniform scale 1.5.
 */
using DG.Tweening;
using UnityEngine;
public class Obstacle : MonoBehaviour
{
    Tweener tw ;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "PlayerCar")
        {
            tw.Kill();
            transform.localScale = new Vector3(2.2f, 0.2f, 2.2f);
            Invoke("ExpandBack", 1.5f);
        }              
        
    }

    void ExpandBack()
    {
        tw = transform.DOScale(1.5f, 1);
    }
}
