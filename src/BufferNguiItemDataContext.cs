/*
 * Item data context that refreshes its child bindings at the moment a context is assigned, rather
 * than each frame, since Update is overridden to do nothing. Awake caches the child bindings
 * unless the lists were already assigned. SetContext runs Awake itself first if it has not run, so
 * the lists exist before they are walked.
 */
using EZData;
using UnityEngine;

public class BufferNguiItemDataContext : NguiItemDataContext
{
    
    public NguiBinding[] buffNguiBinding;
    public NguiMultiBinding[] buffNguiMultiBinding;
    private bool IsAwake = false;

    private void Awake()
    {
        IsAwake = true;
        if (buffNguiBinding == null || buffNguiBinding.Length == 0)
            buffNguiBinding = gameObject.GetComponentsInChildren<NguiBinding>();
        if (buffNguiMultiBinding == null || buffNguiMultiBinding.Length == 0)
            buffNguiMultiBinding = gameObject.GetComponentsInChildren<NguiMultiBinding>();
    }


    private void Start()
    {
        if (ItemsSource == null)
        {
            ItemsSource = NguiUtils.GetComponentInParents<NguiItemsSourceBinding>(gameObject);
        }
    }

    /// <summary>
    /// Each binding is woken if needed and updated immediately, so the new item's values appear
    /// without waiting a frame.
    /// </summary>
    public override void SetContext(Context c)
    {
        if (!IsAwake)
        {
            this.Awake();
        }
        _context = c;
        foreach (var nguiBinding in buffNguiBinding)
        {
            if (!nguiBinding.isAwake)
                nguiBinding.Awake();
            nguiBinding.UpdateBinding();
        }
        foreach (var nguiMultiBinding in buffNguiMultiBinding)
        {
            if (!nguiMultiBinding.isAwake)
                nguiMultiBinding.Awake();
            nguiMultiBinding.UpdateBinding();
        }
    }
    protected override void Update() { }
}
