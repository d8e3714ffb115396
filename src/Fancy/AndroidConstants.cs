/*
 * Mirrors Android's layout-parameter sizes, RelativeLayout rule ids and View visibility flags, so
 * C# code driving Android views through JNI can use them by name.
 */
using UnityEngine;

namespace Fancy {
    public class AndroidConstants {
        public const int MATCH_PARENT = -1;
        public const int WRAP_CONTENT = -2;
        public const int ALIGN_PARENT_BOTTOM = 12;
        public const int CENTER_IN_PARENT = 13;
        public const int CENTER_HORIZONTAL = 14;
        public const int CENTER_VERTICAL = 15;
        public const int VIEW_VISIBLE = 0x00000000;
        public const int VIEW_INVISIBLE = 0x00000004;
        public const int VIEW_GONE = 0x00000008;
    }
}
