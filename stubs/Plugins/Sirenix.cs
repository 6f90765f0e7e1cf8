// Stands in for Odin Inspector (Sirenix.OdinInspector): the scripts only import it.
using System;

namespace Sirenix.OdinInspector
{
    public class ShowInInspectorAttribute : Attribute
    {
    }
}
