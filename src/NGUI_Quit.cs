/*
 * Opens or closes the exit panel on each Escape press. On Android, it shows an interstitial when
 * the panel opens.
 */
using UnityEngine;
using System.Collections;

public class NGUI_Quit : MonoBehaviour
{
    int escapeTimes = 1;

    public GameObject m_panelExit;

    void Update () {

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The count starts at 1 and is reset to 1 one second later, so every press passes the
            // check below.
            ++escapeTimes;

            StartCoroutine("resetTimes");

            if (escapeTimes > 1)
            {
				m_panelExit.SetActive(!m_panelExit.activeSelf);
                if (m_panelExit.activeSelf && Application.platform == RuntimePlatform.Android)
                {
                    UseAndroidMethod.myuse.DisplayInterstitial();
                }
            }
        }
    }


    IEnumerator resetTimes()
    {
        yield return new WaitForSeconds(1);

        escapeTimes = 1;
    }
}
