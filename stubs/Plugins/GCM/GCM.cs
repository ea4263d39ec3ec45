// Stand-in for the GCM push-notification plug-in: initialises, but no registration token is ever delivered.
using System;

namespace Assets.Common.Utils
{
    public static class GCM
    {
        public static bool isInited { get; private set; }

        public static Action<string> OnGetRegistrationId { get; set; }

        public static void Init(UnityEngine.MonoBehaviour owner)
        {
            isInited = true;
        }
    }
}
