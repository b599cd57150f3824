/*
 * Asks for 60 frames per second and draws the current frame rate as a GUI label, refreshed every
 * 0.2 seconds by the Start coroutine.
 */
using UnityEngine;
using System.Collections;

public class FrameRateManager : MonoBehaviour
{
    private float fps;

    [Header("OnGUI for frame rate---")]
    public Color textColor = Color.white;//颜色
    public int guiFontSize = 50;//字体大小

    private string label = string.Empty;//显示的字符串
    private GUIStyle style = new GUIStyle();//样式


    void Awake()
    {
        Application.targetFrameRate = 60; // 60fps
    }

    IEnumerator Start()
    {
        while (true)
        {
            // Taken from a single frame, e.g. a 0.02 s frame shows 50.00.
            fps = 1 / Time.deltaTime;
            label = string.Format("{0:N2}", fps);// 格式化

            yield return new WaitForSeconds(0.2f);  // 因为写在Update里面显示的数字会一直变化，带有一定随机性，写在协程里是为了每隔0.2秒更新一次
        }
    }

    void OnGUI()
    {
        style.fontSize = guiFontSize;
        style.normal.textColor = textColor;
        GUI.Label(new Rect(300, 50, 500, 300), label, style);
    }
}
