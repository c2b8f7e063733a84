/*
 * Toggles a hero list panel on each button press: its first TweenTransform plays forward to show
 * the list and plays in reverse, then rewinds, to hide it.
 */
using UnityEngine;

public class ButtonInfoToggle : MonoBehaviour {

    public GameObject heroList;
    TweenTransform heroListShowAnim; 
    TweenTransform heroListHideAnim; 
    bool heroListActive;


    public void Awake() {
        heroListShowAnim = heroList.GetComponents<TweenTransform>()[0];
        heroListHideAnim = heroList.GetComponents<TweenTransform>()[1];
    }

    /// <summary>
    /// heroListActive starts false, so the first press shows the list.
    /// </summary>
    public void OnButtonPress() {
        if(heroListActive) {
            heroListShowAnim.PlayReverse();
            heroListShowAnim.ResetToBeginning();
            heroListActive = false;
        }
        else {
            heroListShowAnim.PlayForward();
            heroListActive = true;
        }
    }

}
