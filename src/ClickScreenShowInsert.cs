/*
 * Counts left mouse presses; on every 35th press the counter goes back to 0 and a debug line is
 * logged.
 */
using UnityEngine;


public class ClickScreenShowInsert : MonoBehaviour
{
    const int MAXCLICKSCREENCOUNT = 35;
    int InsetShowCount;
    
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            InsetShowCount++;
            if (InsetShowCount%MAXCLICKSCREENCOUNT==0)
            {
                InsetShowCount = 0;
                Debug.Log("----ClickScreen----------");
            }
        }
    }
}
