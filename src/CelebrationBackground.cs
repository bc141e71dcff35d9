/*
 * Shows the tap-to-continue prompt in the chosen spot: Left or Center activates that object, and
 * Hidden turns both off.
 */
using UnityEngine;

public class CelebrationBackground : MonoBehaviour
{
    public enum TabToContinueState
    {
        Hidden,
        Center,
        Left,
    }

    public GameObject tabToContinueLeft;
    public GameObject tabToContinueCenter;

    public void UpdateUI(TabToContinueState tabToContinueState)
    {
        tabToContinueLeft.SetActive(tabToContinueState == TabToContinueState.Left);
        tabToContinueCenter.SetActive(tabToContinueState == TabToContinueState.Center);

        if (tabToContinueState == TabToContinueState.Left)
        {
        }
    }
}
