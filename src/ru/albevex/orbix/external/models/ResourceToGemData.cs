/*
 * Holds one integer per resource plus gems and power, and looks up resource amounts by field name.
 */
using System;

namespace ru.albevex.orbix.external.models
{
  

    [Serializable]
    public class ResourceToGemData
    {
        public int Wood;


        public int Fish;

   
        public int Gold;

        public int Stone;

        public int Bread;

        public int Iron;

        public int Meat;
  
        public int Gems;

        public int Power;

        public int GetResByName(String name)
        {
            // Each case is an exact, case-sensitive match against a field name, so "wood" falls
            // through to the default.
            switch (name)
            {
                case "Wood":
                    return Wood;
                case "Fish":
                    return Fish;
                case "Gold":
                    return Gold;
                case "Stone":
                    return Stone;
                case "Bread":
                    return Bread;
                case "Iron":
                    return Iron;
                case "Meat":
                    return Meat;
                // Any unmatched name, including "Gems" and "Power", logs a Unity error and returns
                // -1, so -1 marks a missing resource.
                default:
                    UnityEngine.Debug.LogError("Ресурс " + name + " не найден");
                    return -1;
            }
        }
    }
}
