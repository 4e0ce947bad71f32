/*
 * Lists value kinds from Null at 0 to Boolean at 6, plus Invalid at -1.
 */
using System;
using System.Collections.Generic;

namespace TALVORA.Common.Json
{
    public enum Type
    {
        Invalid = -1,
        Null = 0,
        Dictionary = 1,
        Array = 2,
        String = 3,
        Floating = 4,
        Integer = 5,
        Boolean = 6
    }
}
