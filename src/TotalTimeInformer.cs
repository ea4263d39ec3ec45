using UnityEngine;
using ru.albevex.orbix.unils.extensions;

// ReSharper disable once CheckNamespace
public class TotalTimeInformer : MonoBehaviour {

    /// <summary>
    /// Subscribes without unsubscribing, so this handler stays attached to the context beyond this
    /// object's lifetime.
    /// </summary>
    private void Start() {
        this.GetRootContext().ShopUnits.OnTotalTimeChanged += OnTotalTimeChanged;
    }

    private void OnTotalTimeChanged(int totalTime) {
        TweenTime.Begin(gameObject.gameObject, totalTime, 0, totalTime, "{0}", null, true);
    }
}
