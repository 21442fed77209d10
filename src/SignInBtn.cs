/*
 * After half a second of real time, shows the button only if at least one full day has passed
 * since the saved sign-in time.
 */
using System.Collections;
using System;
using UnityEngine;

public class SignInBtn : MonoBehaviour
{
    private void OnEnable()
    {
        StartCoroutine(Delay_RefreshSignInBtn());
    }

    private IEnumerator Delay_RefreshSignInBtn()
    {
        yield return new WaitForSecondsRealtime(0.5f);
        // With no saved time the default is now, so the button is hidden. Parsing uses the current
        // culture.
        DateTime lastTime = DateTime.Parse(PlayerPrefs.GetString("CurrentSignInTime", DateTime.Now.ToString()));
        bool canShowSignInBtn = (DateTime.Now - lastTime).Days >= 1;
        Debug.Log(string.Format("sign lastTime:{0},sign nowTime:{1},canShowSignInBtn:{2}", lastTime, DateTime.Now, canShowSignInBtn));
        gameObject.SetActive(canShowSignInBtn);
    }

}
