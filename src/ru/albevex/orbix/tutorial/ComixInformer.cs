/*
 * Drives the tutorial comic overlay, which has a good and a bad character panel, each with a
 * label, an animator and an optional large background, plus a pointing finger, a swipe finger and
 * a bouncing arrow. Showing one character hides the other and the finger, unblocks the GUI and
 * passes a numeric comic state to that character's animator. The state is also remembered so
 * OnEnable can replay it. The arrow and the swipe finger are cloned from template objects, and
 * each Show call first destroys the previous clone, so the fields track at most one of each.
 */
using System;
using ru.albevex.orbix.input.manager.adapters;
using ru.albevex.orbix.world.model.buildings;
using UnityEngine;
using Random = UnityEngine.Random;

namespace ru.albevex.orbix.tutorial
{
    public class ComixInformer : MonoBehaviour
    {
        public Animator OldMenAnimator;
        public Animator EvilmanAnimator;
        public GameObject GoodCharacter;
        public UILabel GoodCharacterLbl;
        public GameObject BadCharacter;
        public UILabel BadCharacterLbl;
        public GameObject BadCharacterBigBg;
        public GameObject GoodCharacterBigBg;
        public GameObject tweenArrow;
        public GameObject finger;

        protected MainMenuController mmController
        {
            get { return MainMenuController.Instance; }
        }

        public GameObject fingerSwipeOne;
        public GameObject fingerSwipeTwo;
        private ZoomAdapter zoomAdapter;

        /// <summary>
        /// These fields hold the live clones; the Hide methods destroy them but leave the fields
        /// set, and the later null checks depend on Unity treating a destroyed object as null.
        /// </summary>
        GameObject tempArrow;
        GameObject tempFingerSwipeOne;
        bool isSwipeOneInit;

        public void ChackFinger(bool isShow)
        {
            finger.SetActive(isShow);
        }

        /// <summary>
        /// Places the clone relative to the parent's parent, then moves it up one more level;
        /// assigning transform.parent keeps the world position, so the finger stays where it was
        /// placed while its hierarchy changes.
        /// </summary>
        public void ShowCardFingerSwipeOne(Transform parent)
        {
            HideFingerSwipeOne();
            tempFingerSwipeOne = GameObject.Instantiate(fingerSwipeOne);
            tempFingerSwipeOne.transform.parent = parent.parent;
            isSwipeOneInit = true;
            tempFingerSwipeOne.transform.localPosition = new Vector3(-65f, 118f, 0f);
            // Tilts the finger by -30 degrees about the z axis.
            tempFingerSwipeOne.transform.RotateAround(new Vector3(0f, 0f, 1f), -30f);
            tempFingerSwipeOne.transform.localScale = Vector3.one;
            tempFingerSwipeOne.SetActive(true);
            tempFingerSwipeOne.transform.parent = parent.parent.parent;
        }

        public void HideFingerSwipeOne()
        {
            if (tempFingerSwipeOne != null)
            {
                UnityEngine.Object.Destroy(tempFingerSwipeOne);
            }
        }

        /// <summary>
        /// The flags are checked in order, each one overwriting the tween endpoints, while each
        /// Rotate adds to the one before. For example, with isPopupBtn and isLeftMenu both true,
        /// the endpoints come from isLeftMenu and the total tilt is -80 degrees.
        /// </summary>
        public void ShowTweenArrow(GameObject parent, bool isPopupBtn = false, bool isLeftMenu = false, bool isShipbtn = false)
        {
            HideTweenArrow();
            tempArrow = GameObject.Instantiate(tweenArrow);
            tempArrow.transform.parent = parent.transform;
            tempArrow.transform.position = Vector3.zero;
            tempArrow.transform.localScale = Vector3.one;

            var tp = tempArrow.GetComponent<TweenPosition>();
            // Uses a 3D BoxCollider on the parent itself if there is one, and otherwise the first
            // BoxCollider2D among its children; with neither, offset and size stay zero and the
            // arrow moves from (0,0) to (0,50).
            BoxCollider boxCollider = parent.GetComponent<BoxCollider>();
            Vector3 offset = Vector3.zero;
            Vector3 size = Vector3.zero;
            if (boxCollider != null)
            {
                offset = boxCollider.center;
                size = boxCollider.size;
            }
            if (boxCollider == null)
            {
                var boxCollider2D = parent.GetComponentInChildren<BoxCollider2D>();
                if (boxCollider2D != null)
                {
                    offset = boxCollider2D.offset;
                    size = boxCollider2D.size;
                }
            }
            // For example, a collider centred at x 12 with height 40 gives a tween from (12,40) to
            // (12,90), above the collider.
            tp.from = new Vector3(offset.x, size.y); //Use this for collider
            tp.to = new Vector3(offset.x, size.y + 50f);
            tempArrow.transform.rotation = new Quaternion();
            
            if (isPopupBtn)
            {
                tp.from = new Vector3(30f, 30f);
                tp.to = new Vector3(0f, -30f);
                tempArrow.transform.Rotate(new Vector3(0f, 0f, 1f), -40f);
            }

            if (isLeftMenu)
            {
                tp.from = new Vector3(75f, 30f);
                tp.to = new Vector3(45f, -30f);
                tempArrow.transform.Rotate(new Vector3(0f, 0f, 1f), -40f);
            }

            if (isShipbtn)
            {
                tp.from = new Vector3(0f, -30f);
                tp.to = new Vector3(0f, -100f);
                tempArrow.transform.Rotate(new Vector3(0f, 0f, 1f), -180f);
            }
            tempArrow.SetActive(true);
        }

        public void HideTweenArrow()
        {
            if (tempArrow != null)
            {
                UnityEngine.Object.Destroy(tempArrow);
            }
        }

        /// <summary>
        /// A value of -1 means the character has never been shown, so OnEnable skips it.
        /// </summary>
        int lastOldMenComixState = -1;
        int lastEvilmanComixState = -1;
        /// <summary>
        /// With isShowBg true, the menu returns to its root state and the planet's sector selection
        /// is cleared before the animation starts.
        /// </summary>
        public void ShowGoodCharacter(string text, int comixState, bool isShowBg = false)
        {
            GoodCharacterLbl.text = text;
            BadCharacter.SetActive(false);
            ChackFinger(false);
            GoodCharacter.SetActive(true);
            GoodCharacterBigBg.SetActive(isShowBg);
            mmController.SetBlockGui(false, false);
            if (isShowBg)
            {
                mmController.BackToRoot();
                mmController.Profiles.UserPlanet.SetSelectedSector(null);
            }

            // Stored so OnEnable can restart the same animation when the overlay is enabled again.
            lastOldMenComixState = comixState;
            OldMenAnimator.SetInteger("ComixState", comixState);
            OldMenAnimator.SetTrigger("enable");
            ChackFinger(false);
        }

        /// <summary>
        /// Restarts an animator only for a character that has been shown before and whose object is
        /// active.
        /// </summary>
        void OnEnable()
        {
            if (lastOldMenComixState != -1 && GoodCharacter.activeInHierarchy)
            {
                OldMenAnimator.SetInteger("ComixState", lastOldMenComixState);
                OldMenAnimator.SetTrigger("enable");
            }

            if (lastEvilmanComixState != -1 && BadCharacter.activeInHierarchy)
            {
                EvilmanAnimator.SetInteger("ComixState", lastEvilmanComixState);
                EvilmanAnimator.SetTrigger("enable");
            }
        }

        /// <summary>
        /// Works like ShowGoodCharacter, except that isShowBg only clears the sector selection and
        /// does not return the menu to root.
        /// </summary>
        public void ShowBadCharacter(string text, int comixState, bool isShowBg = false)
        {
            BadCharacterLbl.text = text;
            GoodCharacter.SetActive(false);
            ChackFinger(false);
            BadCharacter.SetActive(true);
            BadCharacterBigBg.SetActive(isShowBg);
            mmController.SetBlockGui(false, false);
            if (isShowBg)
            {
                mmController.Profiles.UserPlanet.SetSelectedSector(null);
            }
            lastEvilmanComixState = comixState;
            EvilmanAnimator.SetInteger("ComixState", comixState);
            // Clears a trigger still pending from an earlier call before setting it, so the
            // animator sees this one.
            EvilmanAnimator.ResetTrigger("enable");
            EvilmanAnimator.SetTrigger("enable");
        }

        /// <summary>
        /// Leaves the tween arrow and the large backgrounds as they are, so HideTweenArrow must be
        /// called separately to remove the arrow.
        /// </summary>
        public void Hide()
        {
            GoodCharacter.SetActive(false);
            BadCharacter.SetActive(false);
            ChackFinger(false);
            HideFingerSwipeOne();
        }
    }
}
