/*
 * Subclasses decoration data without new members, so front decorations get a distinct serializable
 * type.
 */
using System;

namespace ru.albevex.orbix.external.models
{

    [Serializable]
    public class FrontDecorationData : DecorationData 
    {

    }
}
