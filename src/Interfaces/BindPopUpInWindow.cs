/*
 * Moves a pop-up to a widget's position and gives it a data context through a
 * BufferNguiItemDataContext on the same object, adding that component on first use. BindUnits
 * finds the chat row above the widget and builds a send-troops context from that row's message
 * with the injected factory. It then initialises the context before binding it.
 */
using IoC;
using UnityEngine;

namespace src.Interfaces
{
    /// <summary>
    /// The pop-up shown inside a window next to a widget: Bind gives it a PopUpContext, BindUnits a send-troops context for the chat row the widget belongs to.
    /// </summary>
    public class BindPopUpInWindow : MonoBehaviour
    {
        [Inject]
        public INdataContextFactory NDataContextFactory { private get; set; }

        public void Bind(PopUpContext context, UIWidget parent)
        {
            SetContext(context, parent);
        }

        public void BindUnits(UIWidget parent)
        {
            // The widget can sit anywhere below the row, so the search climbs its parents. A
            // widget outside any row, or a row with no message bound yet, returns early and leaves
            // the pop-up as it was.
            ChatMessageInformer row = NguiUtils.GetComponentInParents<ChatMessageInformer>(parent.gameObject);
            ChatMessageContext message = row != null ? row.Message : null;
            if (message == null)
            {
                return;
            }
            PopUpSendTroopsContext context = NDataContextFactory.Build(() => new PopUpSendTroopsContext
            {
                parentMessage = message,
                publisherId = message.PublisherId,
                donatedTroops = message.DonatedTroops
            });
            context.Init();
            SetContext(context, parent);
        }

        private void SetContext(EZData.Context context, UIWidget parent)
        {
            BufferNguiItemDataContext dataContext = GetComponent<BufferNguiItemDataContext>();
            if (dataContext == null)
            {
                dataContext = gameObject.AddComponent<BufferNguiItemDataContext>();
            }
            dataContext.SetContext(context);
            transform.position = parent.transform.position;
        }
    }
}
