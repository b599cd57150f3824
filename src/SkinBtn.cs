/*
 * Skin shop button. Its index comes from its GameObject name and picks its price from
 * DataController.skinPriceArray. Unlock state is one bit per index in the SkinBtnLockState
 * preference, and the chosen index is kept in SelectedSkinIndex. Clicking a locked skin buys it if
 * the coins suffice: it spends them, sets the skin's bit and selects it. Clicking an unlocked skin
 * just selects it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinBtn : MonoBehaviour
{

    public delegate void CostCoinDelegate(int coinsNum);
    public static event CostCoinDelegate CostCoinEvent;
    private int skinBtnIndex;
    private int skinPrice;
    public Image skinSelectedImg;
    public Image skinLockedImg;

    public Text skinPriceTxt;


    void Start()
    {
        GetBtnIndexFromBtnName();
        skinPrice = DataController.Instance.skinPriceArray[skinBtnIndex];
        if (skinPriceTxt != null)
        {
            skinPriceTxt.text = skinPrice.ToString();
        }
        ShowSkinBtnAccordingThisBtnState();
    }


    public void OnSkinBtnClick()
    {

        // Bit n set means skin n is unlocked, and the default 0b1 opens only skin 0. With state
        // 0b101 and index 1, 5 >> 1 = 2 and 2 % 2 = 0, so the skin counts as locked.
        if (((PlayerPrefs.GetInt("SkinBtnLockState", 0b1) >> skinBtnIndex) % 2) == 0)
        {
            int coinNum = PlayerPrefs.GetInt("CoinsNum");
            // With too few coins the click does nothing.
            if (skinPrice <= coinNum)
            {
                // The coins are saved first, because CostCoin makes CoinsNumTxt read the stored
                // total.
                PlayerPrefs.SetInt("CoinsNum", coinNum - skinPrice);
                UIMessager.Instance.CostCoin();
                //改变这个皮肤的解锁状态
                PlayerPrefs.SetInt("SkinBtnLockState",
                PlayerPrefs.GetInt("SkinBtnLockState", 0b1) | (1 << skinBtnIndex));
                SetThisSkinToBeSelected();
                ShowSkinBtnAccordingThisBtnState();
            }
            else
            {
            }

        }
        else
        {
            SetThisSkinToBeSelected();
        }

    }

    void GetBtnIndexFromBtnName()
    {
        if (gameObject.name.Contains("(") || gameObject.name.Contains(")"))
        {
            string[] numStr = gameObject.name.Split(new char[] { '(', ')' });
            // A name like "Skin (3)" splits into "Skin ", "3" and an empty string, which gives 3.
            // A name without brackets means index 0.
            skinBtnIndex = int.Parse(numStr[1]);
        }
        else
        {
            skinBtnIndex = 0;
        }
    }


    void ShowSkinBtnAccordingThisBtnState()
    {
        if (((PlayerPrefs.GetInt("SkinBtnLockState", 0b1) >> skinBtnIndex) % 2) == 0)
        {
            skinLockedImg.gameObject.SetActive(true);
            skinSelectedImg.gameObject.SetActive(false);
        }

        else
        {
            skinLockedImg.gameObject.SetActive(false);
            // The selected mark appears only on an unlocked skin whose index matches the stored
            // selection.
            if (PlayerPrefs.GetInt("SelectedSkinIndex", 0) == skinBtnIndex)
            {
                skinSelectedImg.gameObject.SetActive(true);
            }
            else
            {
                skinSelectedImg.gameObject.SetActive(false);
            }
        }
    }

    void SetThisSkinToBeSelected()
    {
        int preSelectedIndex = PlayerPrefs.GetInt("SelectedSkinIndex");
        // The old selection is found by sibling index, so the buttons' order under their parent
        // must match their skin indices.
        transform.parent.GetChild(preSelectedIndex).GetComponent<SkinBtn>().skinSelectedImg.gameObject.SetActive(false);
        PlayerPrefs.SetInt("SelectedSkinIndex", skinBtnIndex);
        skinSelectedImg.gameObject.SetActive(true);

    }


}
