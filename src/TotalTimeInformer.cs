using UnityEngine;
using ru.albevex.orbix.unils.extensions;

// ReSharper disable once CheckNamespace
public class TotalTimeInformer : MonoBehaviour {

    /// <summary>
    /// Subscribes to the context; the handler is detached again when this object is destroyed.
    /// </summary>
    private void Start() {
        this.GetRootContext().ShopUnits.OnTotalTimeChanged += OnTotalTimeChanged;
    }

    private void OnDestroy() {
        this.GetRootContext().ShopUnits.OnTotalTimeChanged -= OnTotalTimeChanged;
    }

    private void OnTotalTimeChanged(int totalTime) {
        TweenTime.Begin(gameObject.gameObject, totalTime, 0, totalTime, "{0}", null, true);
    }
}
