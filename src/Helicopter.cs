/*
 * Steers a pooled helicopter toward the player: FixedUpdate turns it with the same cross-product
 * rule as EnemyCar.ChaseMove and zeroes its velocity, while Update moves it forward and reports
 * its position to the player. It hides itself when Esc is clicked and when the game over panel
 * shows.
 */
using UnityEngine;

public class Helicopter : MonoBehaviour
{
    private Rigidbody rb;
    private PlayerCar player;

    [Header("Move Speed---")]
    public float moveSpeed = 1.0f;

    [Header("rotateSpeed---")]
    public float rotateSpeed = 1.0f;

    private void OnEnable()
    {
        UIMessager.EscClickEvent += OnBackBtnClick;

        ResetEnemy();
    }

    private void OnDisable()
    {
        UIMessager.EscClickEvent -= OnBackBtnClick;
    }

    private void OnBackBtnClick()
    {
        // 如果逃跑的话，应该把出现的敌人隐藏一下
        gameObject.SetActive(false);
    }

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        player = PlayerManager.Instance.GetPlayer();

    }

    private void ResetEnemy()
    {

    }

    void Update()
    {
        if(DataController.topPanel == DataController.TopPanel.GameOver && gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }

        // Moves even before the steering starts, as FixedUpdate only turns the body and clears its
        // velocity.
        transform.Translate(Vector3.forward * moveSpeed * Time.deltaTime);

        player.ContributeToNearbyEnemyNum(transform.position);      // 告诉玩家附近有多少警车
    }

    private void FixedUpdate()
    {
        if (player == null)
            return;

        Vector3 targetDir = player.transform.position - rb.position;
        targetDir.Normalize();
        float rotateAmount = Vector3.Cross(targetDir, transform.forward).y;

        rb.velocity = Vector3.zero;
        rb.angularVelocity = new Vector3(0, -rotateAmount * rotateSpeed, 0);
    }
}
