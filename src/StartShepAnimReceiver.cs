/*
 * Switches the effectGo object on whenever OnShowEffect is called.
 */
using UnityEngine;

public class StartShepAnimReceiver : MonoBehaviour
{
    public GameObject effectGo;

    public void OnShowEffect()
    {
        this.effectGo.SetActive(true);
    }
}
