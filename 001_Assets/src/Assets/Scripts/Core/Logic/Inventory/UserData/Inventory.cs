/*
 * Declares an empty Inventory class with no fields or methods.
 */
using UnityEngine;
using MMO.Common;

namespace Core
{
    public class Inventory
    {

    }
}
