/*
 * Shows or hides loadingUI, which must be assigned before either call.
 */
using UnityEngine;

namespace SgLib
{
    public class UIManager : MonoBehaviour
    {
        public GameObject loadingUI;

        public void ShowLoadingUI()
        {
            loadingUI.SetActive(true);
        }

        public void HideLoadingUI()
        {
            loadingUI.SetActive(false);
        }
    }
}
