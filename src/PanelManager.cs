/*
 * Forwards open and close requests to a panel's own show and close methods.
 */
using UnityEngine;

public class PanelManager : MonoBehaviour
{

    public void OpenPanel(BasePanel panel)
    {
        panel.OnPanelShowing();
    }

    public void ClosePanel(BasePanel panel)
    {
        panel.OnPanelClosing();

    }
}
