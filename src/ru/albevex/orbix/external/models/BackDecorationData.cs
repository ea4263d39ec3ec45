/*
 * Subclasses decoration data without adding members, so back decorations get a type of their own.
 */
using System;

namespace ru.albevex.orbix.external.models
{

    [Serializable]
    public class BackDecorationData : DecorationData
    {

    }
}
