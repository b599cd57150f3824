/*
 * Drives one car slot in a shop carousel, in which slots sit 2 units apart and follow the
 * horizontal scroll of a UI rect tagged "Content": each frame the slot moves by the change in the
 * content's x divided by 200. A slot that drifts past ±5 jumps 10 units to the other end of the
 * row and shows the skin five numbers away, so the slots cycle through skins 1 to 30. OnEnable
 * reads the slot number from the object name and jumps the content and the slot to the skin saved
 * in PlayerPrefs. Update then follows drags and enlarges the slot nearest the centre, reporting
 * its skin to SkinManager and UIManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopScrollItem : MonoBehaviour
{
    private RectTransform content;

    [Header("scroll speed---")]
    public const float scrollSpeed = 200;
    public const float maxRightDistance = 5;
    public const float maxLeftDistance = -5;
    /// <summary>
    /// Set to 10 in OnEnable, which is five spacings of 2: a wrapping slot moves by this much, past
    /// the four other slots.
    /// </summary>
    private float interLength;
    private float indexOffsetX;
    private float currentTargetPosX;
    private float lastTargetPosX;
    private float currentOffsetX;

    [Header("skin index --- ")]
    public Text skinIndexTxt;
    private int skinIndex;

    [Header("mesh and material --- ")]
    private Mesh carMesh;
    private Material carMaterial;
    private int slotIndex;
    private const float lengthBetweenCars = 2;

    private void Awake()
    {
    }

    private void OnEnable()
    {
        carMesh = transform.GetChild(0).GetComponent<MeshFilter>().mesh;
        carMaterial = transform.GetChild(0).GetComponent<MeshRenderer>().materials[0];
        content = GameObject.FindWithTag("Content").GetComponent<RectTransform>();
        content.localPosition = Vector3.zero;
        GetSlotIndexFromName();
        // Slot 0 to 4 start at x = -4, -2, 0, 2 and 4, so slot 2 starts centred.
        indexOffsetX = (slotIndex - 2) * lengthBetweenCars;
        interLength = 10;
        // Slots 0 to 4 start on skins 13 to 17. The wrap checks keep the skin within 1 to 30.
        skinIndex = slotIndex + 13;
        skinIndexTxt.text = skinIndex.ToString();
        // Picks the mesh by (skin - 1) % 10 and the texture by skin - 1. For example, skin 23 uses
        // mesh 2 and texture 22.
        ChangeSkinAndMesh(skinIndex);
        // The content was just reset to 0, so both targets start at 0 and the first Update sees no
        // drag.
        currentTargetPosX = content.localPosition.x / scrollSpeed;
        lastTargetPosX = currentTargetPosX;
        transform.localPosition = Vector3.zero;
        transform.localPosition += new Vector3(indexOffsetX, 0, 0);
        // Back to normal size, so Update selects the car that is centred on this opening.
        transform.localScale = Vector3.one;
        int usingSkinInt = PlayerPrefs.GetInt("UsingSkinIndex", 1);
        // Defaults to skin 1 when nothing is saved.
        FocusToCar(usingSkinInt);
    }

    /// <summary>
    /// 定位到当前使用的车辆
    /// </summary>
    /// <param name="carIndex"></param>
    private void FocusToCar(int carIndex)
    {
        // Skin 15 gives 0 moves and leaves slot 2 centred. Skin 1 gives 14 steps right, after
        // which slot 3 has wrapped three times, from skin 16 to 1, and ends at x = 0.
        int moveTimes = (-carIndex + 15);
        FocusToIndex(moveTimes);
    }

    /// <summary>
    /// 定位到指定的车辆
    /// </summary>
    /// <param name="moveNum"></param>
    private void FocusToIndex(int moveNum)
    {
        if (moveNum > 0)
        {
            for (int i = 0; i < moveNum; i++)
            {
                transform.localPosition += new Vector3(lengthBetweenCars, 0, 0);
                ///越界变换
                if (transform.localPosition.x > maxRightDistance && skinIndex - 5 >= 1)
                {
                    // Applies the same wrap as Update, one step at a time. No wrap happens when
                    // the skin would drop below 1, so that slot keeps moving right.
                    transform.localPosition -= new Vector3(interLength, 0, 0);
                    skinIndex -= 5;
                }
            }
        }
        else
        {
            for (int i = 0; i < -moveNum; i++)
            {
                transform.localPosition -= new Vector3(lengthBetweenCars, 0, 0);
                if (transform.localPosition.x < maxLeftDistance && skinIndex + 5 <= 30)
                {
                    transform.localPosition += new Vector3(interLength, 0, 0);
                    skinIndex += 5;
                }
            }
        }
        skinIndexTxt.text = skinIndex.ToString();
        ChangeSkinAndMesh(skinIndex);
        // Moves the content 400 per step to match the 2-unit slot steps. The two targets are set
        // equal, so Update does not apply this jump again as a drag.
        content.localPosition = new Vector3(400 * moveNum, 0, 0);
        currentTargetPosX = content.localPosition.x / scrollSpeed;
        lastTargetPosX = currentTargetPosX;
    }

    private void Update()
    {
        if (DataController.topPanel != DataController.TopPanel.ShopPnl)
        {
            return;
        }
        // Only the change since the last frame moves the slot, so a drag of 400 content units
        // moves the slot 2 units.
        currentTargetPosX = content.localPosition.x / scrollSpeed;
        ///content的移动位置映射到当前目标的位置
        transform.localPosition += new Vector3(currentTargetPosX - lastTargetPosX, 0, 0);
        ///往右滑动的时候
        if (transform.localPosition.x > maxRightDistance && skinIndex - 5 >= 1)
        {
            Debug.Log(content.localPosition.x);
            transform.localPosition -= new Vector3(interLength, 0, 0);
            skinIndex -= 5;
            skinIndexTxt.text = skinIndex.ToString();
            ChangeSkinAndMesh(skinIndex);
        }
        ///往左滑动的时候
        if (transform.localPosition.x < maxLeftDistance && skinIndex + 5 <= 30)
        {
            transform.localPosition += new Vector3(interLength, 0, 0);
            skinIndex += 5;
            skinIndexTxt.text = skinIndex.ToString();
            ChangeSkinAndMesh(skinIndex);
        }
        lastTargetPosX = currentTargetPosX;
        ///放大缩小当前物体
        if ((transform.localPosition.x > -1 && transform.localPosition.x <= 1) || (skinIndex == 1 && transform.localPosition.x > -1))
        {
            // The scale check makes the selection and UI update run once when the slot enters the
            // centre, not every frame.
            if (transform.localScale.x < 1.1f)
            {
                transform.localScale = Vector3.one * 2;
                SingletonBehaviour<SkinManager>.Instance.currentDisplayingCarIndex = skinIndex;
                SingletonBehaviour<UIManager>.Instance.UpdateBuyOrChooseItBtn(skinIndex);
            }
        }
        else
        {
            transform.localScale = Vector3.one;
        }
        if (Input.GetMouseButton(0))
        {
            return;
        }
    }

    /// <summary>
    /// The slot index from the object name.
    /// </summary>
    private void GetSlotIndexFromName()
    {
        // A name such as "Car (3)" splits into "Car ", "3" and "", giving slot 3. A name without
        // parentheses gives slot 0, and text between them that is not an integer makes int.Parse
        // throw.
        if (gameObject.name.Contains("(") || gameObject.name.Contains(")"))
        {
            string indexStr = gameObject.name.Split('(', ')')[1];
            slotIndex = int.Parse(indexStr);
        }
        else
        {
            slotIndex = 0;
        }
    }

    /// <summary>
    /// 改变皮肤以及对应的mesh
    /// </summary>
    /// <param name="skinIndex"></param>
    public void ChangeSkinAndMesh(int skinIndex)
    {
        // 设置对应车模型外观的mesh
        transform.GetChild(0).GetComponent<MeshFilter>().sharedMesh = SkinManager.Instance.carMeshObjs[(skinIndex - 1) % 10].GetComponent<MeshFilter>().sharedMesh;
        // 设置对应车模型的材质
        transform.GetChild(0).GetComponent<MeshRenderer>().materials[0].mainTexture = SkinManager.Instance.carTextures[skinIndex - 1];
    }
}
