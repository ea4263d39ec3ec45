/*
 * Shows a long list that scrolls along one axis by reusing a small pool of NGUI item objects. Init
 * measures Bg, sizes the pool, binds data 0 onward and lays items out with a UIGrid or UITable.
 * Drag events reach OnDrag through InfiniteScrollItem and move the container. UpdateTable then
 * carries items that left view at one end to the other end and rebinds them. After release, Update
 * turns leftover drag into decaying momentum, and OnPress(false) tweens an overscrolled end back.
 * Subclasses supply GetDataCount and Bind.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InfiniteScroll : MonoBehaviour
{
    /// <summary>
    /// Awake tops the table's children up to this count; with 2 existing children and the default
    /// 5, it adds 3.
    /// </summary>
    public int AwakeBuffer = 5;
    public UIWidget Bg;
    /// <summary>
    /// Selects the axis, x for horizontal and y for vertical, used by drag, layout, recycling and
    /// edge distances.
    /// </summary>
    public InfiniteScroll.Aligment aligment = InfiniteScroll.Aligment.horizontal;
    /// <summary>
    /// Size of Bg's widget bounds, measured in Init and measured again on each GetDistToBottom
    /// call; GetDistToRight reads its x.
    /// </summary>
    private Vector3 boundsBgSize = Vector3.zero;
    /// <summary>
    /// Optional transform that scrolling moves; when null, ContainerTransform falls back to the
    /// grid or table itself.
    /// </summary>
    public UnityEngine.Transform container;
    /// <summary>
    /// Extra pool items beyond those that fit the background. Init raises it to at least 2, and
    /// GetBufferSize turns half of it into item lengths of recycling slack.
    /// </summary>
    public int deltaBuffer = 1;
    /// <summary>
    /// EndDataId and StartDataId are the inclusive data indexes bound to the last and first entries
    /// of itemsGo; MovedToEnd and MovedToStart shift both together.
    /// </summary>
    public int EndDataId;
    public int StartDataId;
    /// <summary>
    /// Init divides by this plus offsetGrid and logs an error when it is zero, so it has to be set.
    /// </summary>
    public Vector2 itemSize = Vector2.zero;
    /// <summary>
    /// Pooled items kept in on-screen order, left to right or top to bottom: SortItemsGo restores
    /// the order after layout, and MovedToEnd/MovedToStart rotate the list.
    /// </summary>
    public List<GameObject> itemsGo = new List<GameObject>();
    public UIGrid grid;
    public UIAnchor gridAncher;
    /// <summary>
    /// While true, OnDrag, UpdateTable and TweenDown do nothing; Init sets it when all data fits
    /// without scrolling.
    /// </summary>
    protected bool IsLockScroll;
    /// <summary>
    /// Gap added to each item length; it is used for the grid cell size and as the recycling step.
    /// </summary>
    public float offsetGrid = 3f;
    public bool EnableWheel = true;
    public float WheelSensetive = 50f;
    public GameObject prefub;
    public InfiniteScroll.ScrollType scrollType;
    public UITable table;
    public Camera UICamera;
    private UIRoot UIRoot;
    /// <summary>
    /// Velocity built from mScroll after release and damped each frame in Update.
    /// </summary>
    private Vector3 mMomentum;
    private bool mPressed;
    private float _mScroll;
    /// <summary>
    /// Number of items the pool holds. For example, a bg height of 500 with itemSize.y 97 and
    /// offset 3 gives ceil(500/100)=5, plus a deltaBuffer of 2, so 7.
    /// </summary>
    protected float maxVisibleCount;
    /// <summary>
    /// Tween started by TweenDown. A new drag or press disables it, so direct input takes over from
    /// the bounce-back.
    /// </summary>
    private TweenPosition tp;

    public enum Aligment
    {
        vertical,
        horizontal
    }

    public enum ScrollType
    {
        grid,
        table
    }

    /// <summary>
    /// Clones prefub under the table and makes sure the clone has an InfiniteScrollItem that points
    /// back here, so its drag and press events reach this scroll.
    /// </summary>
    public virtual GameObject AddChild()
    {
        GameObject child = NGUITools.AddChild(TableTransform.gameObject, prefub);
        InfiniteScrollItem component = child.GetComponent<InfiniteScrollItem>();
        if (component == null)
        {
            component = child.AddComponent<InfiniteScrollItem>();
        }
        component.scroll = this;
        return child;
    }

    /// <summary>
    /// Gets the table ready before Init binds it: adds children up to AwakeBuffer, then gives every
    /// child the item and data-context components. Init clears itemsGo and rebuilds it from the
    /// children, so the entries added here do not carry over.
    /// </summary>
    public virtual void Awake()
    {
        int childCount = TableTransform.childCount;
        if (childCount < AwakeBuffer)
        {
            for (int i = childCount; i < AwakeBuffer; i++)
            {
                GameObject item = AddChild();
                itemsGo.Add(item);
            }
        }
        // Covers children placed in the scene as well as the ones just added.
        for (int j = 0; j < TableTransform.childCount; j++)
        {
            InfiniteScrollItem component = TableTransform.GetChild(j).GetComponent<InfiniteScrollItem>();
            if (component == null)
            {
                component = TableTransform.GetChild(j).gameObject.AddComponent<InfiniteScrollItem>();
            }
            component.scroll = this;
            BufferNguiItemDataContext component2 = TableTransform.GetChild(j).GetComponent<BufferNguiItemDataContext>();
            if (component2 == null)
            {
                component2 = TableTransform.GetChild(j).gameObject.AddComponent<BufferNguiItemDataContext>();
            }
        }
    }

    /// <summary>
    /// Subclasses show data item dataId on go here; it is called on the initial fill and each time
    /// an item is recycled.
    /// </summary>
    public virtual void Bind(int dataId, GameObject go)
    {
    }

    /// <summary>
    /// A count of 0 makes Init destroy every child.
    /// </summary>
    public virtual int GetDataCount()
    {
        return 0;
    }

    /// <summary>
    /// Recycling slack of half deltaBuffer item lengths; with deltaBuffer 2 and a step of 100 it is
    /// 100.
    /// </summary>
    private float GetBufferSize()
    {
        return deltaBuffer / 2f * GetItemSize();
    }

    /// <summary>
    /// Adds the drag along the scroll axis to mScroll, scaled by the UIRoot pixel adjustment. While
    /// pressed, it applies the amount at once through UpdateTable and resets it.
    /// </summary>
    public virtual void OnDrag(Vector2 delta)
    {
        if (this.tp != null)
        {
            this.tp.enabled = false;
        }
        // The camera and root are looked up once, from the parents, on the first drag.
        if (this.UICamera == null)
        {
            this.UICamera = NguiUtils.GetComponentInParents<Camera>(base.gameObject);
        }
        if (this.UIRoot == null)
        {
            this.UIRoot = NguiUtils.GetComponentInParents<UIRoot>(base.gameObject);
        }
        if (IsLockScroll)
        {
            return;
        }
        if (aligment == Aligment.horizontal)
        {
            this.mScroll += delta.x * UIRoot.GetPixelSizeAdjustment(base.gameObject);
        }
        else
        {
            this.mScroll += delta.y * UIRoot.GetPixelSizeAdjustment(base.gameObject);
        }
        // Saved before mScroll is cleared below, so Update can restore it as the release velocity.
        oldScroll = mScroll;
        if (this.mPressed)
        {
            if (aligment == Aligment.horizontal)
            {
                UpdateTable(new Vector2(this.mScroll, 0f));
            }
            else
            {
                UpdateTable(new Vector2(0f, this.mScroll));
            }
            this.mScroll = 0f;
        }
    }

    /// <summary>
    /// On release, works out how far the list has been pulled past its bounds and hands that shift
    /// to TweenDown. For example, horizontally with StartDataId 0 and GetDistToLeft 40, it requests
    /// -40.
    /// </summary>
    public virtual void OnPress(bool isDown)
    {
        if (isDown && (this.tp != null))
        {
            this.tp.enabled = false;
        }
        this.mPressed = isDown;
        if (!isDown)
        {
            Vector2 zero = Vector2.zero;
            if (aligment == InfiniteScroll.Aligment.horizontal)
            {
                if (StartDataId == 0)
                {
                    float distToLeft = GetDistToLeft();
                    if (distToLeft > 0f)
                    {
                        zero = new Vector2(-distToLeft, 0f);
                    }
                }
                // Checked after the start case, so when both ends are exposed the end correction
                // replaces the start one.
                if (EndDataId == (GetDataCount() - 1))
                {
                    float distToRight = GetDistToRight();
                    if (distToRight > 0f)
                    {
                        zero = new Vector2(distToRight, 0.5f);
                    }
                }
            }
            else
            {
                if (StartDataId == 0)
                {
                    float distToTop = GetDistToTop();
                    if (distToTop > 0f)
                    {
                        zero = new Vector2(0f, distToTop);
                    }
                }
                if (EndDataId == (GetDataCount() - 1))
                {
                    float distToBottom = GetDistToBottom();
                    if (distToBottom > 0f)
                    {
                        zero = new Vector2(0f, -distToBottom);
                    }
                }
            }
            // Also called with a zero vector; TweenDown ignores shifts of 0.1 or less.
            TweenDown(zero);
        }
    }

    public virtual void Reposition()
    {
        if (scrollType == InfiniteScroll.ScrollType.grid)
        {
            this.grid.Reposition();
        }
        else
        {
            this.table.Reposition();
        }
    }

    /// <summary>
    /// Lays out the items, then sorts itemsGo so index 0 is the first item on screen. A grid is
    /// updated and sorted right away; a table is sorted and laid out again at end of frame by
    /// CoroutineSortItemsGo.
    /// </summary>
    public virtual void TableReposition()
    {
        Reposition();
        if (scrollType == InfiniteScroll.ScrollType.grid)
        {
            this.grid.Update();
            SortItemsGo();
        }
        else
        {
            StartCoroutine(CoroutineSortItemsGo());
        }
    }

    private IEnumerator CoroutineSortItemsGo()
    {
        yield return new WaitForEndOfFrame();
        SortItemsGo();
        Reposition();
        yield break;
    }

    /// <summary>
    /// For a grid, sets the cell step along the scroll axis to itemSize plus offsetGrid and picks
    /// the matching arrangement. A horizontal table only logs an error.
    /// </summary>
    public virtual void TableSetCellSize()
    {
        if (scrollType == InfiniteScroll.ScrollType.grid)
        {
            if (aligment == InfiniteScroll.Aligment.horizontal)
            {
                grid.cellWidth = itemSize.x + offsetGrid;
                grid.arrangement = UIGrid.Arrangement.Horizontal;
            }
            else
            {
                grid.cellHeight = itemSize.y + offsetGrid;
                grid.arrangement = UIGrid.Arrangement.Vertical;
            }
        }
        else if (aligment == InfiniteScroll.Aligment.horizontal)
        {
            UnityEngine.Debug.LogError("таблица только для вертикальной прокрутки");
        }
    }

    /// <summary>
    /// Orders by ascending x, so the leftmost item comes first.
    /// </summary>
    public static int SortHorizontal(GameObject a, GameObject b)
    {
        Vector3 localPosition = a.transform.localPosition;
        return localPosition.x.CompareTo(b.transform.localPosition.x);
    }

    /// <summary>
    /// Orders by descending y, so the topmost item comes first.
    /// </summary>
    public static int SortVertical(GameObject a, GameObject b)
    {
        Vector3 localPosition = b.transform.localPosition;
        return localPosition.y.CompareTo(a.transform.localPosition.y);
    }

    protected void SortItemsGo()
    {
        if (aligment == InfiniteScroll.Aligment.horizontal)
        {
            itemsGo.Sort(new Comparison<GameObject>(InfiniteScroll.SortHorizontal));
        }
        else
        {
            itemsGo.Sort(new Comparison<GameObject>(InfiniteScroll.SortVertical));
        }
    }

    /// <summary>
    /// itemId is an index into itemsGo, not a data index. A grid returns the fixed step; a table
    /// refreshes the item's child widget anchors and measures its bounds, so items of different
    /// lengths stack by their real size.
    /// </summary>
    virtual protected float GetSize(int itemId)
    {
        if (scrollType == ScrollType.grid)
        {
            if (aligment == Aligment.horizontal)
            {
                return itemSize.x + offsetGrid;
            }
            else
            {
                return itemSize.y + offsetGrid;
            }
        }
        else
        {
            UIWidget[] DynamicLabels = itemsGo[itemId].GetComponentsInChildren<UIWidget>();
            foreach (var DynamicLabel in DynamicLabels)
                DynamicLabel.UpdateAnchors();
            Bounds Bount = NGUIMath.CalculateRelativeWidgetBounds(itemsGo[itemId].transform, true);
            if (aligment == Aligment.horizontal)
            {
                return Bount.size.x;
            }
            else
            {
                return Bount.size.y;
            }
        }
    }
    virtual public void Start() { Init(); }
    /// <summary>
    /// Rebuilds the list from scratch. It resets motion, measures Bg after refreshing its anchors
    /// and stretch, sizes the pool, decides the lock, trims surplus children, binds data 0 onward
    /// to existing and then new children, and lays them out. Subclasses call it again whenever
    /// their data changes.
    /// </summary>
    virtual public void Init()
    {
        if (tp != null)
            tp.enabled = false;
        mScroll = 0;
        mMomentum = Vector3.zero;
        // Guarantees that GetBufferSize yields at least one full item length.
        if (deltaBuffer < 2) deltaBuffer = 2;
        gridAncher.enabled = true;

        Bg.UpdateAnchors();
        var stretch = Bg.GetComponent<UIStretch>();
        if (stretch != null)
        {
            stretch.enabled = true;
            stretch.Update();
        }

        gridAncher.enabled = true;
        gridAncher.Update();
        // Only logs; Init continues with the zero size.
        if (itemSize.Equals(Vector2.zero))
        {
            Debug.LogError("itemSize == " + itemSize);
        }
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(Bg.transform);
        boundsBgSize = bounds.size;
        if (aligment == Aligment.horizontal)
        {
            maxVisibleCount = UnityEngine.Mathf.Ceil(bounds.size.x / (itemSize.x + offsetGrid)) + deltaBuffer;
            TableSetCellSize();
        }
        else
        {
            maxVisibleCount = UnityEngine.Mathf.Ceil(bounds.size.y / (itemSize.y + offsetGrid)) + deltaBuffer;
            TableSetCellSize();
        }

        // For example, maxVisibleCount 7 with deltaBuffer 2 leaves 5 slots, so 4 data items lock
        // the list and the pool shrinks to 4. With a separate container, the table's vertical
        // offset counted in item heights is added to the data count.
        if (scrollType == InfiniteScroll.ScrollType.grid)
        {
            if (container == null)
            {
                IsLockScroll = (maxVisibleCount - deltaBuffer) > GetDataCount();
            }
            else
            {
                IsLockScroll = (maxVisibleCount - deltaBuffer) > (GetDataCount() + Mathf.Abs(TableTransform.localPosition.y / itemSize.y));
            }
            maxVisibleCount = IsLockScroll ? GetDataCount() : maxVisibleCount;
        }

        ContainerTransform.localPosition = Vector3.zero;
        itemsGo.Clear();
        int childCount = TableTransform.childCount;
        int deltaChild = 0;
        // Destroys surplus children from the end. Destroy is deferred to the end of the frame, so
        // childCount is reduced by deltaChild rather than read again.
        if (childCount > GetDataCount())
        {
            for (int i = childCount - 1; i >= GetDataCount(); i--)
            {
                Destroy(TableTransform.GetChild(i).gameObject);
                deltaChild++;
            }
        }
        childCount -= deltaChild;
        // Existing children take data indexes 0 onward in child order, even beyond
        // maxVisibleCount, because only children above GetDataCount are trimmed.
        for (int j = 0; j < childCount; j++)
        {
            itemsGo.Add(TableTransform.GetChild(j).gameObject);
            Bind(j, itemsGo[j].gameObject);
            EndDataId = j;
        }
        // Adds new items until the pool reaches maxVisibleCount or the data runs out.
        for (int j = childCount; ((j < maxVisibleCount) && (j < GetDataCount())); j++)
        {
            GameObject item = AddChild();
            Bind(j, item);
            itemsGo.Add(item);
            EndDataId = j;
        }
        StartDataId = 0;
        TableReposition();
        // A table's lock is decided later by CoroutineIsLockScroll from the measured layout.
        if (scrollType == ScrollType.table)
            StartCoroutine(CoroutineIsLockScroll());
        StartCoroutine(CoroutineHack());
    }

    /// <summary>
    /// Deactivates the grid object and reactivates it at end of frame.
    /// </summary>
    IEnumerator CoroutineHack()
    {
        if (this.grid != null)
        {
            this.grid.gameObject.SetActive(false);
        }
        yield return new WaitForEndOfFrame();
        if (this.grid != null)
        {
            this.grid.gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// Holds the lock for three frames. After that it stays locked only if GetDistToBottom is
    /// positive, the same test OnPress and Update use for the list ending short of the bottom.
    /// </summary>
    IEnumerator CoroutineIsLockScroll()
    {
        IsLockScroll = true;
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        if (scrollType == ScrollType.table)
        {

            IsLockScroll = GetDistToBottom() > (0);
        }

    }
    /// <summary>
    /// Moves the shown range one index later. The first item is placed one item length after the
    /// current last item and bound to the new EndDataId; for example, range 0..6 becomes 1..7 and
    /// the item that showed 0 now shows 7. Past the data end, both ids are restored and false is
    /// returned with nothing moved.
    /// </summary>
    protected bool MovedToEnd()
    {
        StartDataId++;
        EndDataId++;
        if (EndDataId < GetDataCount())
        {
            //перемещаем крайний игрпорт к концу и рендерим его
            GameObject go = itemsGo[0];
            itemsGo.Add(go);
            itemsGo.RemoveAt(0);
            // The former last item, now second to last, gives the anchor position and the length
            // to step by.
            Vector3 lastPos = itemsGo[itemsGo.Count - 2].transform.localPosition;
            if (aligment == Aligment.horizontal)
            {
                itemsGo[itemsGo.Count - 1].transform.localPosition = new Vector3(lastPos.x + GetSize(itemsGo.Count - 2), lastPos.y, lastPos.z);
            }
            else
            {
                itemsGo[itemsGo.Count - 1].transform.localPosition = new Vector3(lastPos.x, lastPos.y - GetSize(itemsGo.Count - 2), lastPos.z);
            }
            Bind(EndDataId, itemsGo[itemsGo.Count - 1]);
            return true;
        }
        else
        {
            StartDataId--;
            EndDataId--;
            return false;
        }
    }

    /// <summary>
    /// Mirror of MovedToEnd. It binds before positioning, so in table mode GetSize(0) measures the
    /// newly bound content. It fails with the ids restored when StartDataId would drop below 0.
    /// </summary>
    protected bool MovedToStart()
    {
        StartDataId--;
        EndDataId--;
        if (StartDataId >= 0)
        {
            //перемещаем крайний игрофк к началу и рендерим его
            GameObject go = itemsGo[itemsGo.Count - 1];
            itemsGo.Insert(0, go);
            itemsGo.RemoveAt(itemsGo.Count - 1);
            Vector3 firstPos = itemsGo[1].transform.localPosition;
            Bind(StartDataId, itemsGo[0]);
            if (aligment == Aligment.horizontal)
            {
                itemsGo[0].transform.localPosition = new Vector3(firstPos.x - GetSize(0), firstPos.y, firstPos.z);
            }
            else
            {
                itemsGo[0].transform.localPosition = new Vector3(firstPos.x, firstPos.y + GetSize(0), firstPos.z);
            }
            return true;
        }
        else
        {
            StartDataId++;
            EndDataId++;
            return false;
        }
    }

    /// <summary>
    /// Moves the container by delta, then recycles as many items as the exposed gap plus slack
    /// covers in whole item lengths. At the data ends MovedToEnd/MovedToStart return false, so the
    /// remaining iterations leave the range unchanged.
    /// </summary>
    protected void UpdateTable(Vector2 delta)
    {
        if (delta.Equals(Vector2.zero))
        {
            return;
        }
        if (IsLockScroll)
        {
            return;
        }


        if (TableTransform != null)
        {

            if (aligment == Aligment.horizontal)
            {
                ContainerTransform.localPosition = new Vector3(ContainerTransform.localPosition.x + delta.x, ContainerTransform.localPosition.y, ContainerTransform.localPosition.z);
                if (delta.x < 0)
                {
                    //влево
                    float distToLeft = GetBufferSize() + GetDistToRight();
                    // Example: slack 100, step 100; a GetDistToRight of -50 gives 0.5, so no move,
                    // while 30 gives 1.3, so one item moves to the end.
                    float deltaItem = distToLeft / GetItemSize();
                    for (int i = 0; i < (int)deltaItem; i++)
                    {
                        MovedToEnd();
                    }
                }
                else
                {
                    //вправо
                    float distToRight = GetBufferSize() + GetDistToLeft();
                    float deltaItem = distToRight / GetItemSize();
                    for (int i = 0; i < (int)deltaItem; i++)
                    {
                        MovedToStart();
                    }
                }
            }
            else
            {
                ContainerTransform.localPosition = new Vector3(ContainerTransform.localPosition.x, ContainerTransform.localPosition.y + delta.y, ContainerTransform.localPosition.z);
                // A negative delta.y exposes space at the top, so items come back to the start; a
                // positive one exposes the bottom.
                if (delta.y < 0)
                {
                    //вверх
                    float distToL = GetBufferSize() + GetDistToTop();
                    float deltaItem = distToL / GetItemSize();
                    for (int i = 0; i < (int)deltaItem; i++)
                    {
                        MovedToStart();
                    }
                }
                else
                {
                    //вниз
                    float distToR = GetBufferSize() + GetDistToBottom();
                    float deltaItem = distToR / GetItemSize();
                    for (int i = 0; i < (int)deltaItem; i++)
                    {
                        MovedToEnd();
                    }
                }
            }
        }
    }

    /// <summary>
    /// After release, turns leftover drag into momentum, damps it with NGUI springs each frame and
    /// feeds each step into UpdateTable. At an exposed end it zeroes the motion and lets
    /// OnPress(false) tween the list back.
    /// </summary>
    protected virtual void Update()
    {
        if (this.itemsGo.Count == 0)
            return;
        float deltaTime = RealTime.deltaTime;
        if (!this.mPressed)
        {
            // Restores the drag amount OnDrag recorded, once, so the release starts with that
            // velocity.
            if (oldScroll != 0)
            {
                mScroll = oldScroll;
                oldScroll = 0;
            }
            if (aligment == Aligment.horizontal)
            {
                if (((GetDistToLeft() > 0f) && (StartDataId == 0)) || ((GetDistToRight() > 0f) && (EndDataId == (GetDataCount() - 1))))
                {
                    this.mScroll = 0f;
                    this.mMomentum = Vector3.zero;
                    this.OnPress(false);
                }
                // Momentum is built opposite to mScroll at half strength. Its damped step is
                // negated before UpdateTable, so the list keeps moving in the drag direction.
                this.mMomentum -= new Vector3(this.mScroll * 0.5f, 0f, 0f);
            }
            else if (aligment == Aligment.vertical)
            {
                if (((GetDistToTop() > 0f) && (StartDataId == 0)) || ((GetDistToBottom() > 0f) && (EndDataId == (GetDataCount() - 1))))
                {
                    this.mScroll = 0f;
                    this.mMomentum = Vector3.zero;
                    this.OnPress(false);
                }
                this.mMomentum -= new Vector3(0f, this.mScroll * 0.5f, 0f);
            }
            if (this.mMomentum.magnitude > 0.0001f)
            {
                this.mScroll = NGUIMath.SpringLerp(this.mScroll, 0f, 20f, deltaTime);
                Vector3 zero = NGUIMath.SpringDampen(ref this.mMomentum, 9f, deltaTime);
                this.UpdateTable((Vector2)(-zero));
                // When the motion dies out, the release logic runs again to correct any
                // overscroll.
                if (this.mMomentum.magnitude < 0.0001f)
                {
                    this.OnPress(false);
                }
                return;
            }
            this.mScroll = 0f;
            this.mMomentum = Vector3.zero;
            NGUIMath.SpringDampen(ref this.mMomentum, 9f, deltaTime);
        }
    }
    float oldScroll;
    private float mScroll
    {
        get { return _mScroll; }
        set
        {
            _mScroll = value;
        }
    }
    /// <summary>
    /// Main menu singleton, which subclasses use to close popups while dragging.
    /// </summary>
    protected MainMenuController mmController
    {
        get
        {
            return MainMenuController.Instance;
        }
    }


    /// <summary>
    /// Positive when the first item's origin lies to the right of zero, meaning a gap has opened at
    /// the start.
    /// </summary>
    protected float GetDistToLeft()
    {
        if (itemsGo.Count == 0)
            return 0;
        float dist = ((ContainerTransform.localPosition.x + itemsGo[0].transform.localPosition.x));
        return dist;

    }

    /// <summary>
    /// Positive when the last item's far edge falls short of the background width. Example: width
    /// 500, container x -300, last item x 600, step 100 gives -(-500+300+100) = 100.
    /// </summary>
    protected float GetDistToRight()
    {
        if (itemsGo.Count == 0)
            return 0;
        float dist = -(-boundsBgSize.x + (ContainerTransform.localPosition.x + itemsGo[itemsGo.Count - 1].transform.localPosition.x) + (itemSize.x + offsetGrid));
        return dist;
    }

    /// <summary>
    /// Positive when the first item sits below the origin; for example, container y -30 and first
    /// item y 0 give 30.
    /// </summary>
    virtual protected float GetDistToTop()
    {
        if (itemsGo.Count == 0)
            return 0;
        float dist = -((ContainerTransform.localPosition.y + itemsGo[0].transform.localPosition.y));
        return dist;
    }

    /// <summary>
    /// Positive when the last item's lower edge lies above the background's bottom. Example: height
    /// 500, container y 100, last y -400, size 100 gives 500-300-100 = 100.
    /// </summary>
    virtual protected float GetDistToBottom()
    {
        if (itemsGo.Count == 0)
            return 0;

        Bounds bound = NGUIMath.CalculateRelativeWidgetBounds(Bg.transform);
        boundsBgSize = bound.size;

        float dist = (boundsBgSize.y + (ContainerTransform.localPosition.y + itemsGo[itemsGo.Count - 1].transform.localPosition.y) - (GetSize(itemsGo.Count - 1)));
        return dist;
    }
    private float GetItemSize()
    {
        if (aligment == Aligment.horizontal)
        {
            return itemSize.x + offsetGrid;
        }
        else
        {
            return itemSize.y + offsetGrid;
        }
    }

    /// <summary>
    /// Tweens the container by ret over 0.1 s unless the list is locked, the shift is 0.1 or less,
    /// or a tween is already running. Any shift over 0.1 also clears drag and momentum, so Update
    /// does not push against the correction.
    /// </summary>
    private void TweenDown(Vector2 ret)
    {
        //возвращаем контейнер, если его вынесло за пределы
        if (IsLockScroll)
        {
            return;
        }
        if (ret.magnitude > 0.1f)
        {
            Vector3 toPos = Vector3.zero;
            if (aligment == Aligment.horizontal)
            {
                // The target's other axes are set to 0, not kept.
                toPos = new Vector3(ContainerTransform.localPosition.x + ret.x, 0, 0);
            }
            else
            {
                toPos = new Vector3(0, ContainerTransform.localPosition.y + ret.y, 0);
            }
            if ((this.tp == null) || !this.tp.enabled)
            {
                this.tp = TweenPosition.Begin(ContainerTransform.gameObject, 0.1f, toPos);
                this.tp.worldSpace = false;
                this.tp.enabled = true;
            }
            this.mScroll = 0f;
            this.mMomentum = Vector3.zero;
        }
    }


    public Transform ContainerTransform
    {
        get
        {
            if (this.container != null)
            {
                return container;
            }
            else
            {

                return TableTransform;
            }

        }
    }
    /// <summary>
    /// Chooses the grid or the table by scrollType; only the chosen reference is read.
    /// </summary>
    public Transform TableTransform
    {
        get
        {
            if (scrollType == ScrollType.grid)
            {
                return this.grid.transform;
            }
            else
                return this.table.transform;
        }
    }
}
