/*
 * Shows either the clan or the global chat page in an InfiniteScroll, chosen by PageType, with the
 * last message of the collection bound to data id 0 at the top. Start subscribes to the page
 * switch, the static clear and insert events of ChatContext and the static OnUpdate action, and
 * each of these ends in Init, which rebuilds only while the object is active. OnAddMessage inserts
 * a new row in place and pushes the older rows down by its height. Row heights come from
 * ChatMessageInformer parts, not from the row widget.
 */
using UnityEngine;
using System.Collections;
using System;
using ru.albevex.orbix.unils.extensions;
using System.Collections.Generic;

public class ChatScroll:InfiniteScroll {
    
    /// <summary>
    /// Selects the message collection and filters the ChatContext clear and insert events; only
    /// clan rows get ChatMessageInformer anchor updates in Bind.
    /// </summary>
    public ChatPageContext.PageType PageType;
    
    /// <summary>
    /// Static: invoking it rebuilds every ChatScroll that has run Start, because each one adds its
    /// own Init.
    /// </summary>
    public static Action OnUpdate;
    
    public GameObject MsgIndicatorGO;
    
    public ChatScroll() {
    }
    
    /// <summary>
    /// The empty override keeps InfiniteScroll.Awake from running for chat scrolls.
    /// </summary>
    public override void Awake() {
        return;
    }
    
    private void OnChangePageTypeProperty() {
        if (!this.enabled) {
        } else {
            this.Init();
        }
        return;
    }
    
    private void OnEnable() {
        // OnEnable can fire before the chat context exists; Start then does the first build
        // through OnClearItemsMsg.
        if (this.GetRootContext() != null && this.GetRootContext().Chat != null) {
            this.Init();
        }
        return;
    }
    
    private void OnClearItemsMsg(ChatPageContext.PageType type) {
        if (PageType == type && base.gameObject.activeInHierarchy) {
            // Start 0 and end -1 mean no rows are bound, so Init starts over from data id 0.
            StartDataId = 0;
            EndDataId = -1;
            this.Init();
        }
        return;
    }
    
    private void OnItemInsertMsg(ChatPageContext.PageType type) {
        if (PageType == type && base.gameObject.activeInHierarchy) {
            this.OnAddMessage();
        }
        return;
    }
    
    public override void Init() {
        if (!base.gameObject.activeInHierarchy) {
        } else {
            base.Init();
        }
        return;
    }
    
    /// <summary>
    /// These handlers are attached here and removed in OnDestroy.
    /// </summary>
    public override void Start() {
        this.GetRootContext().Chat.CurrentPageEzVariableContext.OnChange += OnChangePageTypeProperty;
        ChatContext.OnClearItemsMsg += OnClearItemsMsg;
        ChatContext.OnItemInsertMsg += OnItemInsertMsg;
        ChatScroll.OnUpdate += Init;
        // A direct call performs the first build with a reset range, even if no clear event ever
        // arrives.
        this.OnClearItemsMsg(PageType);
        return;
    }
    
    private void OnDestroy() {
        ChatContext.OnClearItemsMsg -= OnClearItemsMsg;
        ChatContext.OnItemInsertMsg -= OnItemInsertMsg;
        ChatScroll.OnUpdate -= Init;
        if (this.GetRootContext() != null && this.GetRootContext().Chat != null) {
            this.GetRootContext().Chat.CurrentPageEzVariableContext.OnChange -= OnChangePageTypeProperty;
        }
        return;
    }
    
    public void DISABLE_JOIN_REQUEST(int memberId) {
        // The loop runs backwards so a removal does not shift indices not yet visited; it always
        // uses the clan page, whatever PageType is.
        for (int i = this.GetRootContext().Chat.ClanChatPage.Messages.Count - 1; i >= 0; i--) {
            ChatMessageContext message = this.GetRootContext().Chat.ClanChatPage.Messages.GetItem(i);
            if (message.PublisherId == memberId && message.IsJoinRequest) {
                message.IsActiveJoinRequest = false;
                this.GetRootContext().Chat.ClanChatPage.Messages.Remove(message);
            }
        }
        this.Init();
        return;
    }
    
    private void OnAddMessage() {
        if (!this.enabled) {
            return;
        }
        // StartDataId 0 means the newest row is in view, so the message is inserted in place;
        // otherwise only the range shifts and the indicator flashes.
        if (StartDataId == 0) {
            // This is read before any row moves; below -1, the table is shifted by the new row's
            // height and the indicator flashes.
            bool keepScrollPosition = GetDistToTop() < -1f;
            // When the pool has room, a new row is bound to data id 0, the older rows are pushed
            // down by its height, and the range end grows by one.
            if (itemsGo.Count < maxVisibleCount) {
                GameObject newGo = this.AddChild();
                this.Bind(0, newGo);
                this.SetPositionItems(newGo);
                itemsGo.Add(newGo);
                SortItemsGo();
                EndDataId++;
                this.TweenAlphaItem(newGo);
                this.SetPosItem(newGo);
                if (keepScrollPosition) {
                    float size = this.GetItemSize(newGo);
                    UpdateTable(new Vector2(0f, size));
                    this.ShowMsgIndicator();
                }
                IsLockScroll = GetDistToBottom() >= 0f && GetDistToTop() >= 0f;
            } else {
                // When the pool is full, both range ends advance by one and MovedToStart
                // rearranges the rows; the last row is dimmed to 0.1 alpha first, and itemsGo[0]
                // then fades back in.
                StartDataId++;
                EndDataId++;
                UIWidget lastWidget = itemsGo[itemsGo.Count - 1].GetComponent<UIWidget>();
                lastWidget.alpha = 0.1f;
                MovedToStart();
                this.TweenAlphaItem(itemsGo[0]);
                this.SetPositionItems(itemsGo[0]);
                if (keepScrollPosition) {
                    float size = this.GetItemSize(itemsGo[0]);
                    UpdateTable(new Vector2(0f, size));
                    this.ShowMsgIndicator();
                }
            }
        } else {
            // A new message raises every data id by one, so shifting both ends keeps the same
            // messages on screen.
            this.ShowMsgIndicator();
            StartDataId++;
            EndDataId++;
        }
    }
    
    private void ShowMsgIndicator() {
        // Flashes MsgIndicatorGO from opaque to transparent over one second.
        TweenAlpha tween = TweenAlpha.Begin(MsgIndicatorGO, 1F, 1F, 0F);
        tween.from = 1F;
        tween.to = 0F;
        tween.duration = 1F;
    }
    
    /// <summary>
    /// Moves every row already in itemsGo down by newGo's height and renames them from 1 upward. On
    /// the add path newGo is not in itemsGo yet, so only the older rows move.
    /// </summary>
    private void SetPositionItems(GameObject newGo) {
        float newSize = this.GetItemSize(newGo);
        int index = 1;
        foreach (GameObject item in itemsGo) {
            Vector3 position = item.transform.localPosition;
            item.transform.localPosition = new Vector3(position.x, position.y - newSize, position.z);
            item.name = index.ToString();
            index++;
        }
        return;
    }
    
    private void TweenAlphaItem(GameObject newGo) {
        TweenAlpha tween = TweenAlpha.Begin(newGo, 1F, 1F, 0F);
        tween.from = 0.1F;
        tween.to = 1F;
    }
    
    /// <summary>
    /// Sets x to half the widget width: a row 600 wide gets x 300.
    /// </summary>
    private void SetPosItem(GameObject newGo) {
        UIWidget widget = newGo.GetComponent<UIWidget>();
        Vector3 position = newGo.transform.localPosition;
        newGo.transform.localPosition = new Vector3(widget.localSize.x / 2F, position.y, position.z);
    }
    
    private IEnumerator CoroutineReposition() {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        this.Reposition();
    }
    
    /// <summary>
    /// A shown row that matches the context fades after the delay and is removed when the fade
    /// ends. When no row matches, the message is removed from the clan list at once and the list is
    /// rebuilt.
    /// </summary>
    public void SmoothRemoving(ChatMessageContext context, float delay) {
        bool removingStarted = false;
        foreach (GameObject item in itemsGo) {
            BufferNguiItemDataContext dataContext = item.GetComponent<BufferNguiItemDataContext>();
            // The comparison is by reference, so only that exact context instance matches.
            if ((object)dataContext.PublicContext == (object)context) {
                if (base.gameObject.activeInHierarchy) {
                    removingStarted = true;
                    base.StartCoroutine(this.SmoothRemovingCoroutine(dataContext.gameObject, context, delay));
                } else {
                    this.GetRootContext().Chat.ClanChatPage.Messages.Remove(context);
                    this.Init();
                }
            }
        }
        if (!removingStarted) {
            this.GetRootContext().Chat.ClanChatPage.Messages.Remove(context);
            this.Init();
        }
        return;
    }
    
    private IEnumerator SmoothRemovingCoroutine(GameObject go, ChatMessageContext context, float delay) {
        yield return new WaitForSeconds(delay);
        // The finish handler removes the message, restores alpha to 1 for the reused row, and
        // rebuilds.
        TweenAlpha tween = TweenAlpha.Begin(go, 2F, 1F, 0F);
        tween.from = 1F;
        tween.to = 0.1F;
        tween.onFinished.Add(new EventDelegate(() => {
            this.GetRootContext().Chat.ClanChatPage.Messages.Remove(context);
            go.GetComponent<UIWidget>().alpha = 1F;
            this.Init();
        }));
    }
    
    public override void Bind(int dataId, GameObject go) {
        BufferNguiItemDataContext dataContext = go.GetComponent<BufferNguiItemDataContext>();
        if (dataContext == null) {
            dataContext = go.AddComponent<BufferNguiItemDataContext>();
        }
        EZData.Collection<ChatMessageContext> messages;
        ChatMessageContext message = null;
        if (PageType == ChatPageContext.PageType.clan) {
            messages = this.GetRootContext().Chat.ClanChatPage.Messages;
            // Reverse index: with 10 messages, data id 0 reads item 9 and data id 9 reads item 0.
            message = messages.GetItem(this.GetDataCount() - dataId - 1);
        } else {
            messages = this.GetRootContext().Chat.GlobalChatPage.Messages;
            message = messages.GetItem(this.GetDataCount() - dataId - 1);
        }
        if (message != null) {
            dataContext.SetContext(message);
            go.name = dataId.ToString();
            if (PageType == ChatPageContext.PageType.clan) {
                ChatMessageInformer informer = go.GetComponent<ChatMessageInformer>();
                informer.UpdateAnchers(message);
            }
        } else {
            // The row keeps its previous context; only a warning is logged.
            Debug.LogWarning("(context != null) == " + (message != null).ToString());
        }
        AnchorContainer anchorContainer = go.GetComponent<AnchorContainer>();
        if (anchorContainer != null) {
            anchorContainer.UpdateAnchors();
        }
        return;
    }
    
    public override int GetDataCount() {
        EZData.Collection<ChatMessageContext> messages;
        if (PageType == ChatPageContext.PageType.clan) {
            messages = this.GetRootContext().Chat.ClanChatPage.Messages;
        } else {
            messages = this.GetRootContext().Chat.GlobalChatPage.Messages;
        }
        if (messages != null) {
            return messages.Count;
        }
        return 0;
    }
    
    public override GameObject AddChild() {
        GameObject child = base.AddChild();
        BufferNguiItemDataContext dataContext = child.GetComponent<BufferNguiItemDataContext>();
        if (dataContext == null) {
            dataContext = child.AddComponent<BufferNguiItemDataContext>();
        }
        return child;
    }
    
    protected override float GetSize(int itemId) {
        return this.GetItemSize(itemsGo[itemId]);
    }
    
    /// <summary>
    /// Height is the flag height plus twice the name height, plus either the body height or a fixed
    /// 114 for troop and join-request rows. For example, flag 40, name 20 and body 60 give 140.
    /// </summary>
    private float GetItemSize(GameObject go) {
        ChatMessageInformer informer = go.GetComponent<ChatMessageInformer>();
        Vector2 size = informer.flag.localSize + 2F * informer.name.localSize;
        if (!informer.IsSendTroops && !informer.IsJoinRequest) {
            size += informer.OtherMessage.localSize;
        } else {
            size += new Vector2(114F, 114F);
        }
        return size.y;
    }
    
    /// <summary>
    /// Resets the table to the origin, then stacks rows downward in itemsGo order: heights of 140
    /// and 80 put rows at y 0 and -140.
    /// </summary>
    public override void Reposition() {
        TableTransform.localPosition = Vector3.zero;
        float offset = 0F;
        foreach (GameObject item in itemsGo) {
            Vector3 position = item.transform.localPosition;
            item.transform.localPosition = new Vector3(position.x, -offset, position.z);
            this.SetPosItem(item);
            offset += this.GetItemSize(item);
        }
        return;
    }
    
    /// <summary>
    /// A drag closes the popup in the window and clears the remembered popup id.
    /// </summary>
    public override void OnDrag(Vector2 delta) {
        base.OnDrag(delta);
        mmController.HidePopUpInWindow();
        mmController.LastBindPopUpInWindowID = null;
        return;
    }
}
