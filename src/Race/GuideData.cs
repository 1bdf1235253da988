/*
 * Holds one tutorial step: its type, the names of UI objects to highlight, to take clicks from and
 * to make unclickable, and the layout of the pointer, tip, dialogue, portrait and animation.
 * GuideProcess reads these fields when it shows the step. Where two lists pair up, such as
 * _isRepeat with _highLight, they are matched by index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Race
{
    public class GuideData
    {
        public int _id { get; set; }
        public GuideType _type;
        public List<string> _btn { get; set; }
        public List<string> _highLight { get; set; }
        public List<string> _unenble { get; set; }
        public List<int> _isRepeat { get; set; }
        public string _offsetPos { get; set; }
        public Vector2 _offset;
        public float _scale { get; set; }
        public string _info { get; set; }
        public string _infoOffsetPos { get; set; }
        public Vector2 _infoOffset;
        public bool _isPoint { get; set; }
        public bool _isHasGray { get; set; }
        public int _viewID { get; set; }
        public bool _isHasDialogue { get; set; }
        public Vector2 _dialoguePos { get; set; }
        public float _dialogueSca { get; set; }
        public Vector2 _textPos { get; set; }
        public Vector2 _presonPos { get; set; }
        public float _presonSca { get; set; }
        public Vector3 _presonRotation { get; set; }
        public bool _isHasText { get; set; }
        /// <summary>
        /// This is the count a CONDITION step waits for before it ends on its own.
        /// </summary>
        public int _number { get; set; }
        public string _ani { get; set; }
        public Vector2 _aniPos { get; set; }
    }



}
