/*
 * Prepares the world for each mode. Reset either creates a fresh chase-mode ground or shows the
 * loop ground and turns its obstacle center randomly. The created ground is destroyed on game
 * over, or when Esc is pressed on the SubModeStart panel.
 */
using UnityEngine;

public class SceneManager : SingletonBehaviour<SceneManager> {

    public UIManager uiManager;

    [Header("chase mode scene")]
    public GameObject chaseModeGround;
    GameObject ground;

    [Header("loop drive scene")]
    public GameObject driveModeGround;
    public Transform loopCenter;

    [Header("obstacle center --- ")]
    public Transform obstacleCenter;

    public Vector3 chaseModeGroundInitPos = Vector3.zero;
    public Vector3 driveModeGroundInitPos = Vector3.zero;

    private void OnEnable()
    {
        UIMessager.EscClickEvent += OnBackBtnClick;
        GameMessager.GameOverEvent += DestroyScene;
    }

    private void OnDisable()
    {
        UIMessager.EscClickEvent -= OnBackBtnClick;
        GameMessager.GameOverEvent -= DestroyScene;
    }

    void OnBackBtnClick()
    {
        if (DataController.topPanel == DataController.TopPanel.SubModeStart)
        {
            DestroyScene();
        }
    }
    
    public void Reset()
    {
        if (DataController.gameMode==DataController.GameMode.CarVsCops)
        {
            driveModeGround.SetActive(false);
            // GenerateScene destroys the previous ground before creating a new one, so at most one
            // copy is held.
            GenerateScene();
        }
        else if(DataController.gameMode==DataController.GameMode.LoopDrive)
        {
            driveModeGround.SetActive(true);
            RotateObstacleCenterRandomly();
        }
    }

    public void GenerateDriveModeScene()
    {
    }

    public void GenerateScene()
    {
        DestroyScene();
        ground = Instantiate(chaseModeGround, chaseModeGroundInitPos, Quaternion.identity);
    }

    public void DestroyScene()
    {
        Destroy(ground);
    }

    public Transform GetLoopCenterTransform()
    {
        return loopCenter;
    }

    public void RotateObstacleCenterRandomly()
    {
        // The integer Random.Range gives 0..359 degrees, added on top of the current rotation.
        obstacleCenter.Rotate(0, Random.Range(0, 360), 0);
    }


}
