using UnityEngine;

namespace World
{
    // A map cell painted with a brush: its state follows which of its four neighbours the same brush painted
    public class TileBrush : MonoBehaviour
    {
        // other brushes that join with this one
        public string[] Neighbors;

        public ETileState State { get; private set; }

        // up, left, right, down: the brushes that join with it; the state of each mask
        private static readonly ETileState[] s_states =
        {
            ETileState.HOLE, ETileState.END_UP, ETileState.END_LEFT, ETileState.TURN_UP,
            ETileState.END_RIGHT, ETileState.TURN_RIGHT, ETileState.STRAIGHT_LEFT, ETileState.CROSS_T_UP,
            ETileState.END_DOWN, ETileState.STRAIGHT_UP, ETileState.TURN_LEFT, ETileState.CROSS_T_LEFT,
            ETileState.TURN_DOWN, ETileState.CROSS_T_RIGHT, ETileState.CROSS_T_DOWN, ETileState.CROSS
        };

        // Works the state out again; true when it changed
        public bool UpdateTile(int x, int y, Map map)
        {
            int mask = (map.GetTileBrush(x, y + 1, name) != null ? 1 : 0)
                | (map.GetTileBrush(x - 1, y, name) != null ? 2 : 0)
                | (map.GetTileBrush(x + 1, y, name) != null ? 4 : 0)
                | (map.GetTileBrush(x, y - 1, name) != null ? 8 : 0);
            ETileState state = s_states[mask];
            if (state == State)
                return false;
            State = state;
            return true;
        }
    }

    // A brush with several looks for one state: the one it shows
    public class TileBrushEx : TileBrush
    {
        public int m_iVariantId;
    }
}
