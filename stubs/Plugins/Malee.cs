// Stands in for Malee's reorderable list (Malee, Malee.List): the scripts only import it.
using System;

namespace Malee
{
    public class ReorderableAttribute : Attribute
    {
    }
}

namespace Malee.List
{
    public class ReorderableList
    {
    }
}
