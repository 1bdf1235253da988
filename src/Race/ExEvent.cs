/*
 * Declares a handler delegate that receives an ExEventBase argument.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Race
{
    public delegate void ExEventHandler(ExEventBase ex);
}
