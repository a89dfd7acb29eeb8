/*
 * Forwards its OnCountDownOver call to the RemoLevelManager singleton's own handler.
 */
using UnityEngine;

public class CountDownStart : MonoBehaviour {

    void OnCountDownOver()
    {
        RemoLevelManager.instance.OnCountDownOver();
    }

}
