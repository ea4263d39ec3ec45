/*
 * Scene component exposing the window and main-menu UI parents through a static Instance set in
 * Awake; the last Awake to run wins.
 */
namespace ru.albevex.orbix.gui
{
    using UnityEngine;

    public class SharedObjects : MonoBehaviour
    {
        public Transform GuiWindows;

        public Transform GuiMainMenu;

        public static SharedObjects Instance { get; private set; }

        public void Awake()
        {
            Instance = this;
        }
    }
}
