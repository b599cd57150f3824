/*
 * Panel with no behaviour of its own. It uses BasePanel's show, close and empty Escape handler.
 */
using UnityEngine;
using UnityEngine.UI;


public class ShopPnl : BasePanel
{
  
}
