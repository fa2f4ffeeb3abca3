/*
 * Defines the detailed tile states, coarser variant categories, and a serializable pairing of a
 * variant category with a scene Transform.
 */
using UnityEngine;

namespace World
{
    public enum ETileState
    {
        NONE,
        HOLE,
        STRAIGHT_UP,
        STRAIGHT_LEFT,
        CROSS,
        CROSS_T_UP,
        CROSS_T_DOWN,
        CROSS_T_LEFT,
        CROSS_T_RIGHT,
        FILL,
        END_UP,
        END_LEFT,
        END_RIGHT,
        END_DOWN,
        TURN_UP,
        TURN_LEFT,
        TURN_RIGHT,
        TURN_DOWN
    }

    public enum ETileVariantType
    {
        NONE,
        HOLE,
        STRAIGHT,
        CROSS,
        END,
        TURN,
        CROSS_T
    }

    /// <summary>
    /// Serializable lets Unity save VariantTile values held in serialized fields, such as arrays of
    /// them, and edit them in the inspector.
    /// </summary>
    [System.Serializable]
    public struct VariantTile
    {
        public ETileVariantType type;
        public Transform tile;
    }
}
