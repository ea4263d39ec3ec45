/*
 * Items source binding that shows a collection through a fixed pool of BufferCount item objects
 * created once in Awake, instead of creating an object per item. Each pool slot records which
 * collection position it shows, or -1 when hidden. The first successful Bind subscribes to the
 * collection and replays its items. Later UpdateBinding calls go through ReBind, which reassigns
 * contexts to slots in place. Insert and remove events move slots between active and inactive and
 * keep positions and indexes in step, and Rename numbers the active objects.
 */
using System;
using System.Collections.Generic;
using EZData;
using UnityEngine;

public class BufferNguiItemsSourceBinding : NguiItemsSourceBinding
{
    Dictionary<int, ItemState> buffer = new Dictionary<int, ItemState>();
    public Action OnClear;
    public int BufferCount = 10;

    /// <summary>
    /// State of one pool slot; once AwakeBuffer has run, Position is -1 whenever the slot is
    /// hidden.
    /// </summary>
    public class ItemState
    {
        public int Position = 0;
        public bool? isActive;
        public NguiItemDataContext NguiItemDataContext;
        public GameObject gameObject;

        private string GetName(GameObject go)
        { 
          return gameObject.transform.parent.transform.parent.transform.parent.name
             + @"\" + gameObject.transform.parent.transform.parent.name
             + @"\" + gameObject.transform.parent.name
             + @"\" + gameObject.name;
        }

        /// <summary>
        /// Does nothing when the object is gone; the GameObject is toggled only when its state
        /// differs, and hiding resets Position to -1 whatever position is passed.
        /// </summary>
        public void SetActive(bool val,int position)
        {
            if (gameObject != null)
            {
                if (val != gameObject.activeSelf)
                    NGUITools.SetActive(gameObject, val);
                isActive = val;
                Position = position;
                if (!val) Position = -1;
            }
        }
    }
    public override void Awake()
    {
        if (isAwake) return;
		_itemTemplate = gameObject.GetComponent<NguiListItemTemplate>();
		if (_itemTemplate == null)
		{
			Debug.LogError("NguiListItemTemplate == null");
			Destroy(this);
		}
		base.Awake();
        AwakeBuffer();
    }

    /// <summary>
    /// Removes any existing children, then creates BufferCount hidden instances keyed 0 to
    /// BufferCount-1, all starting with one shared empty context. Every slot gets isActive set
    /// here, which GetIdFirstInactive relies on.
    /// </summary>
    private void AwakeBuffer()
    {
        for (int k = transform.childCount - 1; k >= 0; k--)
        {
            Destroy(transform.GetChild(k).gameObject);
        }
        EZData.Context itemContext = new EZData.Context();
        for (int i = 0; i < BufferCount; i++)
        {
            GameObject go = _itemTemplate.Instantiate(itemContext, i);
            go.name = string.Format("{0}", i);
            go.transform.parent = gameObject.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.back;
            buffer.Add(i, new ItemState() { gameObject = go , isActive = false, NguiItemDataContext = go.GetComponent<BufferNguiItemDataContext>()});
            buffer[i].SetActive(false,-1);
        }
    }

    bool isFirstBind = true;
    public override void UpdateBinding()
    {
        UpdateMasterPath();
        // Until a collection has been found, isFirstBind stays true, so each update retries the
        // full Unbind and Bind.
        if (isFirstBind)
        {
            Unbind();
            Bind();
        }
        else
        {
            ReBind();
        }
        OnChange();
        _updated = true;
    }

    protected override void Unbind()
    {
        BaseUnbind();
        if (_collection != null)
        {
            _collection.OnItemInsert -= OnItemInsert;
            _collection.OnItemRemove -= OnItemRemove;
            _collection.OnItemsClear -= OnItemsClear;
            _collection.OnSelectionChange -= OnCollectionSelectionChange;
            _collection = null;
            OnItemsClear();
        }
    }

    protected override void Bind()
    {
        BaseBind();
        NguiDataContext dataContext = GetContext(Path);
        if (dataContext == null)
        {
            return;
        }
        _collection = dataContext.FindCollection(Path, this);
        if (_collection == null)
        {
            return;
        }
        _collection.OnItemInsert += OnItemInsert;
        _collection.OnItemRemove += OnItemRemove;
        _collection.OnItemsClear += OnItemsClear;
        _collection.OnSelectionChange += OnCollectionSelectionChange;
        isFirstBind = false;
        // Replays the existing items; with an empty pool item i lands in slot i, since each insert
        // takes the first inactive slot.
        for (int i = 0; i < _collection.ItemsCount; i++)
        {
            OnItemInsert(i, _collection.GetBaseItem(i));
        }
        OnCollectionSelectionChange();
    }

    private void ReBind()
    {
        NguiDataContext dataContext = GetContext(Path);
        if (dataContext == null)
        {
            return;
        }
        var collection = dataContext.FindCollection(Path, this);
        // A different collection instance, including a change to or from null, needs the full
        // Unbind and Bind.
        if (collection != _collection)
        {
            Unbind();
            Bind();
            return;
        }
        if (_collection == null)
        {
            return;
        }
        // Each position keeps the slot that already shows it, or takes the first hidden slot; its
        // context and index are then reset so changed items show their new values. Positions with
        // no free slot are skipped.
        for (int k = 0; k < _collection.ItemsCount; k++)
        {
            int id = GetIdFromPosition(k);
            if (id == -1)
            {
                id = GetIdFirstInactive();
            }
            if (id != -1)
            {
                buffer[id].SetActive(true, k);
                buffer[id].gameObject.GetComponent<NguiItemDataContext>().SetContext(_collection.GetBaseItem(k));
                buffer[id].gameObject.GetComponent<NguiItemDataContext>().SetIndex(k);
            }
        }
        // Hides slots past the new end, walking downward; with BufferCount 10 and 3 items this
        // removes positions 9 down to 3.
        for (int j = BufferCount - 1; j >= _collection.ItemsCount; j--)
        {
            OnItemRemove(j);
        }
        Rename();
        _dirty = true;
    }
    

    protected override void OnItemInsert(int position, Context item)
    {
        // Only positions above BufferCount are rejected here; an insert when every slot is active
        // finds no free slot and shows nothing.
        if (position > BufferCount)
        {
            Debug.LogError(this.gameObject.name + " position > BufferCount");
            return;
        }
        int id = GetIdFirstInactive();
        if (id != -1)
        {
            buffer[id].SetActive(true, position);
            buffer[id].gameObject.GetComponent<NguiItemDataContext>().SetContext(item);
            buffer[id].gameObject.GetComponent<NguiItemDataContext>().SetIndex(position);
            Rename();
        }
        _dirty = true;
    }
    
    protected override void OnItemRemove(int position)
    {
        if (position > BufferCount)
        {
            Debug.LogError("position > BufferCount");
            return;
        }
        int id = GetIdFromPosition(position);
        if (id != -1)
        {
            buffer[id].SetActive(false,-1);
            Rename();
        }
        // Slots after the removed position shift down by one so positions stay contiguous; hidden
        // slots hold -1 and are not shifted.
        foreach (ItemState state in buffer.Values)
        {
            if (state.Position > position)
            {
                state.Position--;
                state.gameObject.GetComponent<NguiItemDataContext>().SetIndex(state.Position);
            }
        }
        _dirty = true;
    }

    protected override void OnItemsClear()
    {
        foreach (ItemState state in buffer.Values)
        {
            state.SetActive(false,-1);
        }
        if(OnClear != null) OnClear();
    }

    /// <summary>
    /// Names active objects 0, 1, 2 in the buffer's enumeration order, which need not match their
    /// collection positions.
    /// </summary>
    private void Rename()
    {
        int goodId = 0;
        foreach (ItemState state in buffer.Values)
        {
            if (state.isActive == true)
            {
                state.gameObject.name = goodId.ToString();
                goodId++;
            }
        }
    }

    private int GetIdFromPosition(int pos)
    {
        foreach (var itemState in buffer)
        {
            if (itemState.Value.Position == pos) return itemState.Key;
        }
        return -1;
    }
    /// <summary>
    /// Reads isActive.Value, so every slot must have isActive set, as AwakeBuffer does; returns -1
    /// when all slots are active.
    /// </summary>
    private int GetIdFirstInactive()
    {
        foreach (var itemState in buffer)
        {
            if (!itemState.Value.isActive.Value)
            {
                return itemState.Key;
            }
        }
        return -1;
    }
    

}
