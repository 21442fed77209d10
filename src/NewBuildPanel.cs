/*
 * Opens function panel 0 when shown and activates the new-build diary panel when hidden.
 */
using UnityEngine;

public class NewBuildPanel : MonoBehaviour
{
    //赋值组件
    [SerializeField] private GameObject m_NewBuildDiaryPanelObject = null;

    private void OnEnable()
    {
        FunctionMenu.Instance.OpenFunctionPanel(0);
    }

    private void OnDisable()
    {
        m_NewBuildDiaryPanelObject.SetActive(true);
    }
}
