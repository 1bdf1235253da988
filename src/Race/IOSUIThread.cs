/*
 * Declares an empty class with only a parameterless constructor and no state.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Race {
    public class IOSUIThread
    {
        public IOSUIThread()
        {
        }
    }
}
